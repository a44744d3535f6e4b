using System.Collections;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	/// <summary>
	/// The fishing rod in the player's hands. Cast at water within reach, it catches one fish
	/// after a while and puts it in the inventory.
	/// </summary>
	public class FishrodController : MonoBehaviour
	{
		public PlayerViewController Player;
		public Animation RodAnimation;
		public float CastDistance = 15f;
		public Vector2 BiteTime = new Vector2(3f, 8f);

		public bool IsFishing { get; private set; }

		public void Use()
		{
			if (IsFishing)
				return;
			if (Player == null)
				Player = GetComponentInParent<PlayerViewController>();

			var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
			RaycastHit hit;
			if (!Physics.Raycast(ray, out hit, CastDistance) || hit.collider.gameObject.tag != "Water")
				return;

			if (RodAnimation != null)
				RodAnimation.Play();
			StartCoroutine(Fish());
		}

		private IEnumerator Fish()
		{
			IsFishing = true;
			yield return new WaitForSeconds(Random.Range(BiteTime.x, BiteTime.y));
			IsFishing = false;

			var fish = FactoryManager.ItemHolderFactory.GetItem("Fish", 1);
			if (Player.Inventory.Add(fish))
				Player.MainHud.ShowAddToInventoryItem(fish.Item.IconSprite, fish.Amount);
			else
				Player.MainHud.InfoLog.ShowText(Localization.Get("no_place_in_inventory"), -1f, InfoLogTextColor.Red);
		}

		private void OnDisable()
		{
			// Putting the rod away ends the fishing.
			StopAllCoroutines();
			IsFishing = false;
		}
	}
}
