/*
 * Shows the player's four clothing slots and a shield bar for their combined damage resistance.
 * Each slot is bound to the player's inventory in Init and reports every redraw through
 * OnUpdateViewAction, which recomputes the bar, so any slot change keeps the bar current.
 * ChangeDurability wears all four slots by one point and then redraws everything. The panel
 * destroys itself if the player dies while it is showing.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Effects;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class EquipmentPanel : UIView
    {
        public DropPlaceController DropPlace;

        public EquipmentSlotController HatSlot;
        public EquipmentSlotController VestSlot;
        public EquipmentSlotController PantsSlot;
        public EquipmentSlotController BootsSlot;

        public UISprite ProgressSpite;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            CenterSideSingle = false;
            LeftSideSingle = true;
            Hideable = true;

            // Initialised here so items dragged out of these slots can be spawned into the world.
            DropPlace.Init(gameManager);

            // Each slot gets its inventory before anything reads Item, because Item looks up the
            // inventory by SlotType; the final UpdateView draws the slot and, through the
            // subscription, refreshes the bar.
            HatSlot.Init(gameManager, gameManager.Player.Inventory, this);
            HatSlot.SlotName = "Helmet";
            HatSlot.SlotType = EquipmentSlotType.Hat;
            HatSlot.OnUpdateViewAction += UpdateShieldProgress;
            HatSlot.UpdateView();

            VestSlot.Init(gameManager, gameManager.Player.Inventory, this);
            VestSlot.SlotName = "Vest";
            VestSlot.SlotType = EquipmentSlotType.Vest;
            VestSlot.OnUpdateViewAction += UpdateShieldProgress;
            VestSlot.UpdateView();

            PantsSlot.Init(gameManager, gameManager.Player.Inventory, this);
            PantsSlot.SlotName = "Pants";
            PantsSlot.SlotType = EquipmentSlotType.Pants;
            PantsSlot.OnUpdateViewAction += UpdateShieldProgress;
            PantsSlot.UpdateView();

            BootsSlot.Init(gameManager, gameManager.Player.Inventory, this);
            BootsSlot.SlotName = "Boots";
            BootsSlot.SlotType = EquipmentSlotType.Boots;
            BootsSlot.OnUpdateViewAction += UpdateShieldProgress;
            BootsSlot.UpdateView();
        }

        /// <summary>
        /// The slot argument is ignored; the default lets this match OnUpdateViewAction and also be
        /// called directly. Only items whose effect type is exactly "Damage Res." count; their
        /// points are summed, capped at 100, and the fill is the sum over 100. Example: 30 + 25 +
        /// 20 + 40 = 115, capped to 100, fill 1.0; a 30 hat and a 20 vest alone give 0.5.
        /// </summary>
        public void UpdateShieldProgress(EquipmentSlotController slot = null)
        {
            float resultProtectionPoints = 0;
            if (HatSlot != null && HatSlot.Inventory != null && HatSlot.Item != null && HatSlot.Item.Item != null &&
                HatSlot.Item.Item.ItemEffect != null && HatSlot.Item.Item.ItemEffect.EffectType == "Damage Res.")
            {
                resultProtectionPoints += HatSlot.Item.Item.ItemEffect.EffectPoints;
            }

			if (VestSlot != null && VestSlot.Inventory != null && VestSlot.Item != null && VestSlot.Item.Item != null &&
                VestSlot.Item.Item.ItemEffect != null && VestSlot.Item.Item.ItemEffect.EffectType == "Damage Res.")
            {
				resultProtectionPoints += VestSlot.Item.Item.ItemEffect.EffectPoints;
            }

			if (PantsSlot != null && PantsSlot.Inventory != null && PantsSlot.Item != null && PantsSlot.Item.Item != null &&
                PantsSlot.Item.Item.ItemEffect != null && PantsSlot.Item.Item.ItemEffect.EffectType == "Damage Res.")
            {
				resultProtectionPoints += PantsSlot.Item.Item.ItemEffect.EffectPoints;
            }

			if (BootsSlot != null && BootsSlot.Inventory != null && BootsSlot.Item != null && BootsSlot.Item.Item != null &&
                BootsSlot.Item.Item.ItemEffect != null && BootsSlot.Item.Item.ItemEffect.EffectType == "Damage Res.")
            {
				resultProtectionPoints += BootsSlot.Item.Item.ItemEffect.EffectPoints;
            }

			if (resultProtectionPoints > 100)
            {
				resultProtectionPoints = 100;
            }
				
			ProgressSpite.fillAmount = resultProtectionPoints / 100;
        }

        /// <summary>
        /// Each slot redraw already triggers UpdateShieldProgress; the last call recomputes it once
        /// more after all four are redrawn.
        /// </summary>
        public void UpdateView()
        {
            HatSlot.UpdateView();
            VestSlot.UpdateView();
            PantsSlot.UpdateView();
            BootsSlot.UpdateView();

            UpdateShieldProgress();
        }

        /// <summary>
        /// Slots whose durability reaches zero clear themselves without redrawing, so the
        /// UpdateView afterwards is what removes their icons and lowers the bar.
        /// </summary>
        public void ChangeDurability()
        {
            HatSlot.ChangeDurability();
            VestSlot.ChangeDurability();
            PantsSlot.ChangeDurability();
            BootsSlot.ChangeDurability();
            
            UpdateView();
        }

        /// <summary>
        /// Checked every frame; IsShowing is cleared before Destroy so the destroy is requested
        /// only once.
        /// </summary>
        private void Update()
        {
            if (GameManager.Player.IsDead)
            {
                if (IsShowing)
                {
                    IsShowing = false;
                    Destroy(gameObject);
                }
            }
        }
    }
}
