/*
 * Lets the player move pigs from their inventory into a farm. Show builds one FarmItem cell per
 * inventory stack whose item is named "Pig" and fills the fixed CurrentItems cells from the farm's
 * own inventory by index. Place takes one pig from the first stack and adds an animal to the farm,
 * or opens the in-game shop when the player has none, rebuilding the list when the shop closes.
 * Hide destroys the built cells so the next Show starts from an empty list.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class FarmPanel : UIView
    {
        public GameObject FarmItemPrefab;
        public UIGrid AvailableFarmGrid;
        public UIGrid CurrentFarmGrid;
        public GameObject CloseButton;
        public GameObject PlaceButton;
        

        /// <summary>
        /// Cells created at runtime for pig stacks in the player's inventory; this panel creates
        /// and destroys them.
        /// </summary>
        private List<FarmItem> _availableItems = new List<FarmItem>();
        /// <summary>
        /// Fixed cells whose order matches the farm inventory's slot order.
        /// </summary>
        public List<FarmItem> CurrentItems;

        public FarmInteractive Interactive { get; private set; }

        public void Init(GameManager gameManager, FarmInteractive interactive)
        {
            base.Init(gameManager);
            Hideable = true;
            Interactive = interactive;

            
            UIEventListener.Get(PlaceButton).onClick += OnPlaceClick;
            UIEventListener.Get(CloseButton).onClick += OnCloseClick;
        }

        private void OnPlaceClick(GameObject go)
        {
            Place();
        }

        private void OnCloseClick(GameObject go)
        {
            Hide();
        }

        /// <summary>
        /// The base result is not used; this override returns true.
        /// </summary>
        public override bool Show()
        {
            base.Show();
            
            InitAvailableItems();
            SetCurrentItems();

            return true;
        }

        /// <summary>
        /// One cell per matching stack, not per animal, and the cells get no click callback.
        /// </summary>
        private void InitAvailableItems()
        {
            foreach (var itemHolder in GameManager.Player.Inventory.Slots)
            {
                if (itemHolder == null || itemHolder.Item == null) continue;

                if (itemHolder.Item.Name == "Pig")
                {
                    var item = NGUITools.AddChild(AvailableFarmGrid.gameObject, FarmItemPrefab).GetComponent<FarmItem>();
                    item.Set(itemHolder, null);
                    _availableItems.Add(item);
                }
            }
            AvailableFarmGrid.Reposition();
        }

        /// <summary>
        /// Destroys the old cells before rebuilding so stacks are not listed twice.
        /// </summary>
        private void UpdateAvailableItems()
        {
            foreach (var availableItem in _availableItems)
            {
               NGUITools.Destroy(availableItem.gameObject);
            }
            _availableItems.Clear();
            InitAvailableItems();
        }

        /// <summary>
        /// Cell i shows farm slot i; cells past the end of the farm's slots, or on empty slots, are
        /// cleared. With 4 cells and 2 slots, cells 2 and 3 are left empty.
        /// </summary>
        public void SetCurrentItems()
        {
            for (int i = 0; i < CurrentItems.Count; i++)
            {
                if (Interactive.Inventory.Slots.Count <= i || Interactive.Inventory.Slots[i]==null ||
                    Interactive.Inventory.Slots[i].Item==null)
                {
                    CurrentItems[i].ItemHolder = null;
                    CurrentItems[i].UpdateView();
                    continue;
                }

                CurrentItems[i].Set(Interactive.Inventory.Slots[i], null);
            }
        }

        private void Place()
        {
            // With no pigs the shop opens under the first UI root, and the list is rebuilt when it
            // closes so bought pigs appear.
            if (_availableItems.Count == 0)
            {
                var prefab = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
                var panel = NGUITools.AddChild(UIRoot.list[0].gameObject, prefab).GetComponent<UiIngameShopView>();
                panel.Init(GameManager);
                panel.SelectCategory("MainCategory");
                panel.OnCloseAction += () =>
                {
                    UpdateAvailableItems();
                };
                return;
            }

            // Placing needs at least one empty farm cell.
            bool canPlace = false;
            foreach (var farmItem in CurrentItems)
            {
                if(farmItem.ItemHolder==null)
                {
                    canPlace = true;
                }
            }

            if (canPlace)
            {
                // A stack of one is removed from the inventory and its cell destroyed; a larger
                // stack just loses one.
                if (_availableItems[0].ItemHolder.Amount == 1)
                {
                    GameManager.Player.Inventory.Remove(_availableItems[0].ItemHolder);
                    NGUITools.Destroy(_availableItems[0].gameObject);
                    _availableItems.Remove(_availableItems[0]);
                }
                else
                {
                    _availableItems[0].ItemHolder.ChangeAmount(-1);
                }

                Interactive.AddAnimal(true, null);
            }
        }


        public override void Hide()
        {
            // Cells are destroyed before base.Hide so the list is empty the next time Show builds
            // it.
            foreach (var availableItem in _availableItems)
            {
                NGUITools.Destroy(availableItem.gameObject);
            }
            _availableItems.Clear();

            base.Hide();
        }
    }
}
