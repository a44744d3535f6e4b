/*
 * Runs timed crafts and shows their progress on a fill sprite. Craft passes through CheckCraft,
 * which refuses while the Player already stores a craft item or while resources are short. It then
 * activates this object and starts a coroutine that takes the resources and records the item,
 * start time and amount on the Player. After CraftTime times amount seconds the coroutine clears
 * that record. ConditionCraft resumes a craft already recorded on the Player, and Update fills the
 * bar from the stored start time, so both paths share that Player state. Init must run before any
 * of these, since they all use the GameManager it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Craft {
    public class CraftController : MonoBehaviour {
        public UISprite CraftingProgressItem;
        /// <summary>
        /// Optional callbacks taking the item and amount. Each is checked for null before it is
        /// called.
        /// </summary>
        public Action<ItemBase, int> StartCraftAction;
        public Action<ItemBase, int> EndCraftAction;

        /// <summary>
        /// Non-null only while a craft coroutine is running. Update reads it to decide whether to
        /// drive the bar.
        /// </summary>
        private ItemBase CurrentCraftItem { get; set; }

        private GameManager _gameManager;

        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            CraftingProgressItem.enabled = false;
        }

        /// <summary>
        /// Does nothing when CheckCraft fails. The object is activated first because Unity cannot
        /// start a coroutine on an inactive GameObject.
        /// </summary>
        public void Craft(ItemBase item, int amountItems) {
            if (!CheckCraft(item, amountItems)) return;

            gameObject.SetActive(true);
            StartCoroutine(StartCraft(item, amountItems));
        }

        private IEnumerator StartCraft(ItemBase item, int amountItems) {
            _gameManager.Analytics.LogEvent("Start Craft", item.Name, item.Name, 1);

            CraftingProgressItem.fillAmount = 0;
            CraftingProgressItem.enabled = true;
            CurrentCraftItem = item;
            
            GetComponent<Animation>().Play("CraftProgress");
            // These Player fields carry the craft beyond this coroutine. Update computes progress
            // from them, CheckCraft blocks new crafts while CurrentCraftItem is non-empty, and
            // ConditionCraft relies on them being kept.
            _gameManager.Player.CurrentCraftItem = item.Name;
            _gameManager.Player.StartCraftTime = DateTime.Now;
            _gameManager.Player.currentCraftItemAmount = amountItems;

            foreach (KeyValuePair<ItemBase, int> receipeResource in item.Recipe) {
                int amountNeeded = receipeResource.Value * amountItems;
                // Each resource needs its recipe count times amountItems, e.g. 3 per item for 2
                // items takes 6. It is taken stack by stack from the inventory slots, then from
                // the quick slots.
                foreach (ItemHolder holder in _gameManager.Player.Inventory.Slots) {
                    if (holder != null && holder.Item.Name == receipeResource.Key.Name) {
                        int taken = Math.Min(holder.Amount, amountNeeded);
                        holder.ChangeAmount(-taken);
                        amountNeeded -= taken;
                    }
                }
                // Quick slots are searched only when the inventory slots did not cover the whole
                // need.
                if (amountNeeded != 0) {
                    foreach (ItemHolder holder in _gameManager.Player.Inventory.QuickSlots) {
                        if (holder != null && holder.Item.Name == receipeResource.Key.Name) {
                            int taken = Math.Min(holder.Amount, amountNeeded);
                            holder.ChangeAmount(-taken);
                            amountNeeded -= taken;
                        }
                    }
                }
            }
            // The inventory is only flagged for refresh, while the quick slots panel is refreshed
            // right away.
            _gameManager.Player.Inventory.NeedsRefresh = true;
            _gameManager.Player.QuickslotsPanel.Refresh();

            if (StartCraftAction != null) StartCraftAction(item, amountItems);

            
            // For example, a CraftTime of 5 with 3 items waits 15 seconds.
            yield return new WaitForSeconds(item.CraftTime * amountItems);


            item.CurrentDurability = item.Durability;

            // Clearing the stored name lets CheckCraft accept the next craft, and the amount
            // returns to 1.
            _gameManager.Player.CurrentCraftItem = string.Empty;
            _gameManager.Player.currentCraftItemAmount = 1;
            // Achievements are chosen by exact item name.
            if (item.Name == "Wood Plank")
                Achievements.IncrementWorkman(1);
            else if (item.Name == "Well")
                Achievements.UnlockEarnerWater();
            else if (item.Name == "Raft")
                Achievements.UnlockTraveler();
            // The end callback runs while the bar and this object are still active. Both are
            // hidden only afterwards.
            if (EndCraftAction != null) EndCraftAction(item, amountItems);

            CurrentCraftItem = null;
            gameObject.SetActive(false);
            CraftingProgressItem.enabled = false;
            GetComponent<Animation>().Stop("CraftProgress");
        }

        /// <summary>
        /// time is in whole seconds.
        /// </summary>
        public void ConditionCraft(ItemBase item, int time, int amountItems) {
            gameObject.SetActive(true);
            StartCoroutine(ConditionCraftPrivate(item, time, amountItems));
        }

        /// <summary>
        /// Neither checks nor takes resources, and keeps the Player's stored start time and amount,
        /// which Update uses to fill the bar. time is what is left of the whole batch.
        /// </summary>
        private IEnumerator ConditionCraftPrivate(ItemBase item, int time, int amountItems) {
            CurrentCraftItem = item;
            CraftingProgressItem.fillAmount = 0;
            CraftingProgressItem.enabled = true;

            if (StartCraftAction != null) StartCraftAction(item, amountItems);

            yield return new WaitForSeconds(time);

            item.CurrentDurability = item.Durability;
            _gameManager.Player.CurrentCraftItem = string.Empty;
            _gameManager.Player.currentCraftItemAmount = 1;

            CurrentCraftItem = null;
            gameObject.SetActive(false);
            CraftingProgressItem.enabled = false;
            GetComponent<Animation>().Stop("CraftProgress");
            if (item.Name == "Wood Plank")
                Achievements.IncrementWorkman(1);
            else if (item.Name == "Well")
                Achievements.UnlockEarnerWater();

            if (EndCraftAction != null) EndCraftAction(item, amountItems);
        }

        /// <summary>
        /// Returns false when another craft is stored on the Player, after logging its name in
        /// green. It also returns false for a null or empty recipe, and when any resource is short.
        /// Resources are counted by the recipe key's runtime type.
        /// </summary>
        public virtual bool CheckCraft(ItemBase item, int amountItems) {
            if (!string.IsNullOrEmpty(_gameManager.Player.CurrentCraftItem)) {
                ItemBase itemBase = FactoryManager.ItemBaseFactory.GetItem(_gameManager.Player.CurrentCraftItem);
                if (itemBase != null) {
                    string log = string.Format(Localization.Get("current_craft_log"), Localization.Get(itemBase.LocalizedName));
                    _gameManager.Player.MainHud.InfoLog.ShowText(log, -1, InfoLogTextColor.Green);
                }
                return false;
            }
            // Counts recipe entries whose required amount is fully covered. The craft is allowed
            // only when every entry is covered.
            int conditionsOk = 0;
            if (item.Recipe != null && item.Recipe.Count > 0) {
                List<ItemHolder> Warnings = new List<ItemHolder>();

                foreach (KeyValuePair<ItemBase, int> recipeResource in item.Recipe) {
                    int amount = _gameManager.Player.Inventory.GetAmountResource(recipeResource.Key.GetType());
                    // Example: a recipe needs 3 per item and 2 items are asked for, so 6 are
                    // needed. Holding 4 adds a warning with a shortfall of 2.
                    if (amount >= recipeResource.Value * amountItems)
                        conditionsOk++;
                    else
                        Warnings.Add(new ItemHolder(recipeResource.Key, recipeResource.Value * amountItems - amount));
                }

                // At most the first three shortfalls are named in the message, and empty strings
                // fill the unused places.
                if (Warnings.Count > 0) {
                    string w1 = Localization.Get(Warnings[0].Item.LocalizedName) + "  (" + Warnings[0].Amount + ")";
                    var log = string.Format(Localization.Get("no_resource_log"), w1, string.Empty, string.Empty);
                    if (Warnings.Count > 1) {
                        string w2 = Localization.Get(Warnings[1].Item.LocalizedName) + "  (" + Warnings[1].Amount + ")";
                        log = string.Format(Localization.Get("no_resource_log"), w1, w2, string.Empty);
                        if (Warnings.Count > 2) {
                            string w3 = Localization.Get(Warnings[2].Item.LocalizedName) + "  (" + Warnings[2].Amount + ")";
                            log = string.Format(Localization.Get("no_resource_log"), w1, w2, w3);
                        }
                    }
                    _gameManager.Player.MainHud.InfoLog.ShowText(log, -1, InfoLogTextColor.Red);
                }
                return conditionsOk == item.Recipe.Count;
            }
            // A null or empty recipe is refused without any message.
            return false;
        }

        private void Update() {
            if (CurrentCraftItem != null) {
                // Example: CraftTime 5 with amount 2 after 4000 ms gives 4000 / 10000 = 0.4. The
                // result is clamped to the range 0 to 1.
                double elapsedMilliseconds = (DateTime.Now - _gameManager.Player.StartCraftTime).TotalMilliseconds;
                float fillAmount =  (float)elapsedMilliseconds / (CurrentCraftItem.CraftTime * _gameManager.Player.currentCraftItemAmount * 1000);
                if (fillAmount > 1f)
                    fillAmount = 1f;
                else if (fillAmount < 0f)
                    fillAmount = 0f;
                CraftingProgressItem.fillAmount = fillAmount;
            }
        }
    }
}
