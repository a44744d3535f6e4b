/*
 * Acts as a drop target that turns an item dragged from an inventory slot, quick slot or equipment
 * slot into an item in the world at the player's drop spawn point, then empties the source. Init
 * must run first because spawning goes through the stored GameManager.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class DropPlaceController : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Receives the dragged GameObject when NGUI reports a drop on this object.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            DropObject(go);
        }

        /// <summary>
        /// Each of the three slot kinds is checked in turn: a regular slot's item is removed from
        /// its inventory, while quick and equipment slots are cleared by setting Item to null and
        /// redrawn. The holder is read before clearing so the world item is built from it.
        /// </summary>
        private void DropObject(GameObject go)
        {
            var slot = go.GetComponent<InventorySlotController>();
            if (slot != null && slot.Item != null)
            {
                var item = slot.Item;

                slot.Inventory.Remove(item);
                CreateWorldObject(item);
            }

            var quickSlot = go.GetComponent<QuickSlotController>();
            if (quickSlot != null && quickSlot.Item != null)
            {
                CreateWorldObject(quickSlot.Item);

                quickSlot.Item = null;
                quickSlot.UpdateView();
            }

            var equipmentSlot = go.GetComponent<EquipmentSlotController>();
            if (equipmentSlot != null && equipmentSlot.Item != null)
            {
                CreateWorldObject(equipmentSlot.Item);

                equipmentSlot.Item = null;
                equipmentSlot.UpdateView();
            }
        }

        public void CreateWorldObject(ItemHolder item)
        {
            _gameManager.WorldObjectsCreator.CreateWorldItem(
                item,
                _gameManager.Player.DropObjectSpawnPlace.transform.position,
                Vector3.zero,
                -1);
        }
    }
}
