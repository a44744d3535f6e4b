/*
 * Fires the small crossbow held by the player. Attack plays the animation and casts a ray from the
 * centre of the player camera. It damages whatever creature an AnimalColliderLink on the hit
 * collider points to, uses one SmallBolt from the inventory, plays the arrow sound and reloads if
 * bolts remain. Reload raises Reloading for 0.9 seconds around the reload animation. Start must
 * run first, because Attack uses the player and camera found there.
 */
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections;
using UnityEngine;

public class SmallCrossbowController : MonoBehaviour {
    public ItemBase Item { get; set; }

    public Animation CrossbowAnimation;

    public GameObject Arrow;

    private GameObject _player;

    private Camera _playerCamera;

    private PlayerViewController _playerController;

    public bool Reloading { get; private set; }

    // Use this for initialization
    void Start () {
        _player = GameObject.Find("Player");
        _playerCamera = _player.GetComponent<FpsControls>().CameraPivot.gameObject.GetComponent<Camera>();
        _playerController = _player.GetComponent<PlayerViewController>();
        Arrow.SetActive(false);
    }

    public void Attack() {
        CrossbowAnimation.Play("Attack");
        
        Ray ray = _playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        var hit = new RaycastHit();

        // Bit 4 is layer 4, Unity's built-in Water layer by default; inverting the mask casts
        // against every other layer.
        int layerMask = 1 << 4;

        layerMask = ~layerMask;

        if (Physics.Raycast(ray, out hit, 500f, layerMask)) {
            var direction = (hit.point - transform.position).normalized;
            var hitLink = hit.collider.gameObject.GetComponent<AnimalColliderLink>();
            if (hitLink != null) {
                if (hitLink.IsHunter) {
                    // Damage comes from Item, so Item must be set before Attack.
                    hitLink.Hunter.Hit(Item.DamagePoints, hit.point);
                } else {
                    hitLink.Animal.Hit(Item.DamagePoints, hit.point);
                }
            }
        }

        // The shot and its damage happen whether or not a bolt is found here.
        ItemHolder arrow = _player.GetComponent<PlayerViewController>().Inventory.GetItemHolder(typeof(SmallBolt), 1);
        if (arrow != null) {
            _playerController.UseEquipmentItem(arrow);
            _playerController.QuickslotsPanel.Refresh();
        }
        _playerController.GameManager.SoundManager.PlaySound("arrow");

        // Counted after the bolt is used, so with one bolt left no reload follows.
        var arrowsAmount = _playerController.Inventory.GetAmountResource(typeof(SmallBolt));
        if (arrowsAmount > 0) {
            Reload();
        }
    }

    public void Reload() {
        Reloading = true;
        StartCoroutine(DelayReload());
    }

    /// <summary>
    /// Reloading stays true for 0.3 seconds before the animation and 0.6 seconds after it, 0.9
    /// seconds in all.
    /// </summary>
    IEnumerator DelayReload() {
        yield return new WaitForSeconds(0.3f);
        CrossbowAnimation.Play("Reload");
        yield return new WaitForSeconds(0.6f);
        Reloading = false;
    }
}
