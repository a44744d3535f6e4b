using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
	/// <summary>
	/// The "+N" notice of an item just put in the inventory: its icon and amount fly from the
	/// middle of the screen to the given button and fade out there.
	/// </summary>
	public class GettingResourceView : MonoBehaviour
	{
		public UISprite Icon;
		public UILabel AmountLabel;
		public float FlyTime = 0.7f;

		private Vector3 _startPosition;

		private void Awake()
		{
			_startPosition = transform.position;
			gameObject.SetActive(false);
		}

		public void ShowItem(GameObject anchor, string spriteName, int amount)
		{
			Icon.spriteName = spriteName;
			AmountLabel.text = "+" + amount;
			transform.position = _startPosition;
			gameObject.SetActive(true);
			StopAllCoroutines();
			StartCoroutine(Fly(anchor.transform.position));
		}

		private IEnumerator Fly(Vector3 target)
		{
			var widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.alpha = 1f;
			var time = 0f;
			while (time < FlyTime)
			{
				time += Time.deltaTime;
				transform.position = Vector3.Lerp(_startPosition, target, time / FlyTime);
				if (widget != null)
					widget.alpha = 1f - time / FlyTime;
				yield return null;
			}
			gameObject.SetActive(false);
		}
	}
}
