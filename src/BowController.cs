/*
 * Drives a bow. Attack spawns an arrow at ArrowPlacer and plays the tension animation. Shoot aims
 * at the screen centre, applies the item's damage to any animal or hunter it hits, launches the
 * arrow, uses up one arrow from the inventory and plays a sound. Attack must run before Shoot,
 * because Shoot launches the arrow that Attack created.
 */
using UnityEngine;

public class BowController : MonoBehaviour
{
	public Animation AttackAnimation;
	public GameObject ArrowPlacer;
	public GameObject ArrowPrefab;
	public Assets.Scripts.Models.Items.ItemBase Item;
	private GameObject _arrow;
	private GameObject _player;
	private Camera _playerCamera;
	private Assets.Scripts.Models.PlayerViewController _playerController;

	// Use this for initialization
	void Start()
	{
		_player = GameObject.Find("Player");
		_playerCamera = _player.GetComponent<FpsControls>().CameraPivot.gameObject.GetComponent<Camera>();
		_playerController = _player.GetComponent<Assets.Scripts.Models.PlayerViewController>();
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void Attack()
	{
		AttackAnimation.Play("Tension");
		_arrow = Instantiate(ArrowPrefab);
		_arrow.transform.parent = ArrowPlacer.transform;
		_arrow.transform.localRotation = Quaternion.identity;
		_arrow.transform.localScale = ArrowPrefab.transform.localScale;
		_arrow.transform.localPosition = Vector3.zero;
	}

	public void Shoot()
	{
		Ray ray = _playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));

		RaycastHit hit;
		// The value 1 << 4 selects layer 4, and inverting it lets the ray hit every layer except
		// that one.
		int layerMask = 1 << 4;
		layerMask = ~layerMask;
		if (Physics.Raycast(ray, out hit, 500, layerMask))
		{
			// The direction runs from the arrow's spawn point to the hit point, so the arrow flies
			// to where the camera aims.
			Vector3 direction = (hit.point - ArrowPlacer.transform.position).normalized;
			var animalLink = hit.collider.gameObject.GetComponent<Assets.Scripts.Controllers.World.AnimalColliderLink>();
			if(animalLink != null){
				if(animalLink.IsHunter){
					animalLink.Hunter.Hit(Item.DamagePoints, hit.point);
				} else {
					animalLink.Animal.Hit(Item.DamagePoints, hit.point);
				}
			}

			_arrow.GetComponent<ArrowController>().Shoot(direction);
		} else {
			// If nothing is hit within 500 units, the arrow follows the camera ray instead.
			_arrow.GetComponent <ArrowController>().Shoot(ray.direction);
		}

		var arrow = _player.GetComponent<Assets.Scripts.Models.PlayerViewController>().Inventory.GetItemHolder(typeof(Assets.Scripts.Models.Items.Weapon.Arrow), 1);
		if (arrow != null) {
			_playerController.UseEquipmentItem (arrow);
			_playerController.QuickslotsPanel.Refresh ();
		}

		_playerController.GameManager.SoundManager.PlaySound("arrow", null, 1f);
	}

	public void AttackIsPlayed()
	{	
		_playerController.AttackPlayed = false;
	}
}
