/*
 * Runs a container panel whose button moves every item it can into the player's inventory. Unlike
 * the base panel, it leaves the centre side free and marks the right side single. It also hides
 * the HUD's right buttons for as long as it is open.
 */
namespace Assets.Scripts.UI.InventoryControllers
{
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Models.Items;
    using UnityEngine;

    public class InventoryBoxPanel : InventoryPanel
    {
        public GameObject GetAllButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            CenterSideSingle = false;
            RightSideSingle = true;
            if (GetAllButton != null)
            {
                UIEventListener.Get(GetAllButton).onClick += OnGetAllButtonClick;
            }
        }

        private void OnGetAllButtonClick(GameObject go)
        {
            foreach (var slot in Slots)
            {
                if (slot.Item != null && slot.Item.Item != null)
                {
                    // When AddCraftItem returns false, the item stays in its slot. Only accepted
                    // items are removed from this inventory and cleared from the slot.
                    if (!GameManager.Player.Inventory.AddCraftItem(slot.Item.Item, slot.Item.Amount, GameManager.Player.EquipmentPanel))
                    {
                        continue;
                    }
                    slot.Inventory.Remove(slot.Item);
                    slot.Item = null;
                }
            }
        }

        public override bool Show()
        {
            GameManager.Player.MainHud.SetActiveRightButtons(false);

            base.Show();
            return true;
        }

        public override void Hide()
        {
            GameManager.Player.MainHud.SetActiveRightButtons(true);
            base.Hide();
        }
    }
}
