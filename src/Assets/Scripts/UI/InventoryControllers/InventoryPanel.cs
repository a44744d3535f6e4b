/*
 * Builds and runs a grid of inventory slots. Init sizes the grid (backpack panels take 12, 16 or
 * 20 slots from the player's backpack type), creates the slot objects and the move-to-inventory
 * panel, wires the buttons and starts a polling coroutine. SetInventory must then bind the slots
 * to an InventoryBase, because Refresh does nothing until one is set. The coroutine redraws the
 * slots whenever the inventory raises NeedsRefresh, and crafting a backpack grows the grid through
 * UpdateBackpack. Closing through the hide collider also hides the player's other
 * inventory-related panels.
 */
namespace Assets.Scripts.UI.InventoryControllers
{
    using Assets.Scripts.Models.Items;
    using System.Collections;
    using System.Collections.Generic;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Models.Items.Сlothing.Backpacks;
    using Assets.Scripts.UI.Menu;

    using UnityEngine;

    public class InventoryPanel : UIView
    {
        public MoveToInventoryPanel MoveToInvPanel { get; set; }
        public GameObject MoveToInvPanelPrefab;
        public GameObject DraggableItemPrefab;
        public GameObject SlotItemPrefab;
        public int SlotsCount;
        public List<InventorySlotController> Slots;
        public UIGrid SlotsGrid;
        public TweenPosition OpenCraftTweenPosition;
        public GameObject OpenChestButton;

        public GameObject DiaryButton;
        public GameObject ShopButton;
        public DiaryPanel DiaryPanel;
        public GameObject DiaryCloseButton;
        public BoxCollider HideCollider;
        public UISprite Background;
        public bool IsBackpack;
        private InventoryBase _inventory;
        /// <summary>
        /// Background height captured at Init before any backpack resize, so each resize is
        /// measured from the original height instead of stacking.
        /// </summary>
        private int _backStartHeight;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            CenterSideSingle = true;
            if (Background != null)
            {
                _backStartHeight = Background.height;
            }

            // Runs before InitSlots so that SlotsCount already holds the backpack size when the
            // slots are created. Its Refresh returns at once here because no inventory is set yet.
            SetBackPackView();
            InitSlots();
            InitMoveToInventoryPanel();
            StartCoroutine(OnUpdate());

            if (DiaryPanel != null)
            {
                DiaryPanel.Hide();
                UIEventListener.Get(DiaryButton).onClick += OpenDiary;
                UIEventListener.Get(DiaryCloseButton).onClick += CloseDiary;
            }

            if (OpenChestButton != null)
            {
                UIEventListener.Get(OpenChestButton).onClick += OpenChestPanel;
            }

            if (HideCollider != null)
            {
                UIEventListener.Get(HideCollider.gameObject).onClick += HideColliderClick;
            }

            if (ShopButton != null)
            {
                UIEventListener.Get(ShopButton).onClick += OnShopClicked;
            }

            // Only backpack panels listen to crafting, so a newly crafted backpack can enlarge
            // this grid.
            if (IsBackpack)
            {
                GameManager.Player.MainHud.CraftController.EndCraftAction += EndCraft;
            }
        }

        private void SetBackPackView()
        {
            // Example: a medium backpack gives 12 + 4 = 16 slots and a background 200 taller; a
            // big one gives 12 + 8 = 20 slots and 400 taller. Any other type keeps 12 slots and
            // leaves the height as it is.
            if (IsBackpack)
            {
                SlotsCount = 12;
                if (GameManager.Player.BackpackType == BackpackType.Medium)
                {
                    SlotsCount += 4;
                    if (Background != null)
                    {
                        Background.height = _backStartHeight + 200;
                    }
                }
                else if (GameManager.Player.BackpackType == BackpackType.Big)
                {
                    SlotsCount += 4;
                    SlotsCount += 4;
                    if (Background != null)
                    {
                        Background.height = _backStartHeight + 400;
                    }
                }

                SlotsGrid.Reposition();
                Refresh();
            }
        }

        private void HideColliderClick(GameObject go)
        {
            // A click outside first closes an open diary; only a second click closes the panels.
            if (DiaryPanel != null && DiaryPanel.IsShowing)
            {
                DiaryPanel.Hide();
            }
            else
            {
                if (GameManager.Player.EquipmentPanel != null)
                {
                    GameManager.Player.EquipmentPanel.Hide();
                }

                if (GameManager.Player.InventoryBoxPanel != null)
                {
                    GameManager.Player.InventoryBoxPanel.Hide();
                }

                if (GameManager.Player.InteractivePanel != null)
                {
                    GameManager.Player.InteractivePanel.Hide();
                }

                this.Hide();    
            }
        }

        /// <summary>
        /// Creates SlotsCount slot objects named Slot_0 onward. They stay unbound until
        /// SetInventory calls Init on each one with its index.
        /// </summary>
        protected virtual void InitSlots()
        {
            this.Slots = new List<InventorySlotController>();

            for (var i = 0; i < this.SlotsCount; i++)
            {
                var child = NGUITools.AddChild(this.SlotsGrid.gameObject, this.SlotItemPrefab);
                child.name = "Slot_" + i;
                var slotController = child.GetComponent<InventorySlotController>();
                this.Slots.Add(slotController);
            }

            this.SlotsGrid.Reposition();
        }

        /// <summary>
        /// Grows the inventory's storage first, then appends slots whose indices continue from the
        /// current SlotsCount so they map onto the new storage positions. SlotsCount is raised only
        /// afterwards because the loop reads the old value.
        /// </summary>
        private void AddSlots(int amount)
        {
            _inventory.AddSlots(amount);
            for (var i = 0; i < amount; i++)
            {
                var child = NGUITools.AddChild(this.SlotsGrid.gameObject, this.SlotItemPrefab);
                child.name = "Slot_" + (this.SlotsCount + i);
                var slotController = child.GetComponent<InventorySlotController>();
                slotController.Init(this.GameManager, _inventory, this, this.SlotsCount + i);
                this.Slots.Add(slotController);
            }

            this.SlotsCount += amount;
            this.SlotsGrid.Reposition();
        }

        protected void InitMoveToInventoryPanel()
        {
            // Added under this panel's parent rather than the panel itself, so OnDestroy has to
            // destroy it explicitly.
            var child = NGUITools.AddChild(this.transform.parent.gameObject, this.MoveToInvPanelPrefab);
            this.MoveToInvPanel = child.GetComponent<MoveToInventoryPanel>();
            this.MoveToInvPanel.Hide();
        }

        /// <summary>
        /// Slot i is bound to inventory position i and reads and writes that position through its
        /// Item property.
        /// </summary>
        public void SetInventory(InventoryBase inventory)
        {
            _inventory = inventory;
            for (var i = 0; i < Slots.Count; i++)
            {
                Slots[i].Init(this.GameManager, inventory, this, i);
            }
        }

        public override bool Show()
        {
            base.Show();
            if (this.GameManager == null)
            {
                // Falls back to the tagged scene object when Show runs before GameManager has been
                // set.
                this.GameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
            }

            if (this.GameManager.Player.MainHud.CraftPanel.Root.activeSelf)
            {
                this.OpenCraftTweenPosition.PlayForward();
            }

            // The diary opens automatically only once, because the FirstRun flag is cleared here
            // before opening it.
            if (PlayerPrefbsManager.IsTrue("FirstRun"))
            {
                PlayerPrefbsManager.SetFalse("FirstRun");
                this.OpenDiary(null);
            }

            this.SlotsGrid.Reposition();
            return true;
        }

        public virtual void Refresh()
        {
            if (_inventory == null)
            {
                return;
            }

            for (var i = 0; i < Slots.Count; i++)
            {
                // A holder whose amount has reached zero is dropped from its slot before the
                // redraw, so empty stacks show as empty slots.
                if (Slots[i].Item != null && Slots[i].Item.Amount == 0)
                {
                    Slots[i].Item = null;
                }

                Slots[i].UpdateView();
            }
        }

        /// <summary>
        /// Polls every 0.1 seconds for the panel's lifetime instead of every frame. NeedsRefresh is
        /// cleared before Refresh, so a change made during the redraw still triggers another pass.
        /// </summary>
        protected virtual IEnumerator OnUpdate()
        {
            while (true)
            {
                if (_inventory != null && _inventory.NeedsRefresh)
                {
                    _inventory.NeedsRefresh = false;
                    Refresh();
                }

                // If the player dies while the panel is showing, the panel object is destroyed,
                // which also ends this loop.
                if (this.GameManager.Player.IsDead && this.IsShowing)
                {
                    this.IsShowing = false;
                    Destroy(this.gameObject);
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void OnDestroy()
        {
            this.StopAllCoroutines();
            if (this.MoveToInvPanel != null)
            {
                Destroy(this.MoveToInvPanel.gameObject);
            }
        }

        private void OpenDiary(GameObject go)
        {
            if (this.DiaryPanel == null)
            {
                return;
            }

            this.DiaryPanel.Show(this.GameManager);
            GameManager.SoundManager.PlaySound("open_book");
        }

        private void CloseDiary(GameObject go)
        {
            if (this.DiaryPanel == null)
            {
                return;
            }

            this.DiaryPanel.Hide();
        }

        /// <summary>
        /// Loads the chests prefab by its resources path on each click and shows it through the
        /// display manager, then initialises the returned view.
        /// </summary>
        private void OpenChestPanel(GameObject go)
        {
            var resource = Resources.Load<GameObject>("Prefabs/UI/ChestsPanel");
            var view = this.GameManager.DisplayManager.ShowView(resource, null);
            view.Init(this.GameManager);
        }

        /// <summary>
        /// The count checks keep one craft from adding the same slots twice; the big backpack fills
        /// up to 20 from either smaller one. SetBackPackView then recomputes the count and the
        /// background from the player's current backpack type.
        /// </summary>
        private void UpdateBackpack(BackpackType type)
        {
            if (type == BackpackType.Medium && SlotsCount < 16)
            {
                AddSlots(4);
            }

            if (type == BackpackType.Big && SlotsCount < 20)
            {
                AddSlots(20 - SlotsCount);
            }
            SetBackPackView();
        }

        /// <summary>
        /// Handler for CraftController.EndCraftAction, subscribed only by backpack panels. Any
        /// crafted item that is not a BackpackBase is ignored.
        /// </summary>
        private void EndCraft(ItemBase itemBase, int amount)
        {
            if (itemBase is BackpackBase)
            {
                UpdateBackpack((itemBase as BackpackBase).BackpackType);
            }
        }

        private void OnShopClicked(GameObject go)
        {
            // The shop is added under the first UIRoot in the scene, not under this panel, and
            // initialised right away.
            var shopPref = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
            var shop = NGUITools.AddChild(UIRoot.list[0].gameObject, shopPref).GetComponent<UiIngameShopView>();
            shop.Init(GameManager);
        }
    }
}
