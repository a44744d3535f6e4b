/*
 * An enemy built on AIPath whose heavier hits spawn a short-lived blood splat.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Models.Enemies
{
	public class Hunter : AIPath
	{
		public string VisibleNameLocalization { get; protected set; }

		public GameObject BloodSplatPrefab;

		public virtual void Hit(float damage, Vector3? hitPosition = null)
		{
			// Only hits above 5 damage splat; the splat appears at hitPosition, or at the hunter
			// when it is null, and is destroyed after 0.5 s.
			if (BloodSplatPrefab != null && damage > 5f)
			{
				StartCoroutine(BloodSplat(hitPosition));
			}
		}

		private IEnumerator BloodSplat(Vector3? hitPosition)
		{
			var splat = Instantiate(BloodSplatPrefab);
			splat.transform.position = hitPosition == null ? transform.position : hitPosition.Value;
			yield return new WaitForSeconds(0.5f);
			Destroy(splat);
		}
	}
}
