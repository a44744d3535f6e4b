/*
 * Displays one farm cell: an item holder's icon, its amount and an age fill, hiding them when the
 * holder or its item is missing. Clicks on the collider are forwarded, with this cell and its
 * holder, to the callback given to Set.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class FarmItem : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel AmountLabel;

        public BoxCollider Collider;
        public UISprite AgeSprite;
        public ItemHolder ItemHolder { get; set; }

        private Action<FarmItem, ItemHolder> _onClickAction;

        /// <summary>
        /// The holder is stored and drawn before the callback is stored; a null callback makes
        /// clicks do nothing.
        /// </summary>
        public void Set(ItemHolder itemHolder, Action<FarmItem, ItemHolder> onClickAction)
        {
            ItemHolder = itemHolder;
            UpdateView();
            _onClickAction = onClickAction;
            UIEventListener.Get(Collider.gameObject).onClick += OnClickItem;
        }

        public void UpdateAge(float value)
        {
            // AgeSprite and AmountLabel are optional on the prefab, so each use is null-checked.
            if(AgeSprite!=null)
                AgeSprite.fillAmount = value;
        }


        public void UpdateView()
        {
            if (ItemHolder == null || ItemHolder.Item == null)
            {
                if (AmountLabel != null)
                    AmountLabel.enabled = false;
                Icon.enabled = false;
                if (AgeSprite != null)
                    AgeSprite.gameObject.SetActive(false);

                return;
            }
            
            if (AmountLabel != null)
            {
                AmountLabel.enabled = true;
                AmountLabel.text = ItemHolder.Amount.ToString();
            }
            Icon.enabled = true;
            Icon.spriteName = ItemHolder.Item.IconSprite;
            if (AgeSprite != null)
            {
                AgeSprite.gameObject.SetActive(true);
                // The age fill grows as durability runs down: 30 current of 120 gives 1 - 0.25 =
                // 0.75.
                AgeSprite.fillAmount = 1-((float)ItemHolder.Item.CurrentDurability/ItemHolder.Item.Durability);
            }
            
        }

        private void OnClickItem(GameObject go)
        {
            if (_onClickAction != null) _onClickAction(this, ItemHolder);
        }

        /// <summary>
        /// Drops the callback so a destroyed cell no longer calls into its owner.
        /// </summary>
        private void OnDestroy()
        {
            _onClickAction = null;
        }
    }
}
