/*
 * In-game shop view that builds its category grids once in Init. The main grid holds consumables
 * plus fixed resource and seed packages, the recipe grid holds furniture recipes, the things grid
 * holds placeable items, and the dollars grid holds real-money packs. Each item gets a slot from
 * ShopSlotPrefab, linked to the player, to this view and to the shared scroll view so dragging a
 * slot scrolls the list. SelectCategory shows one grid and tints its tab, and the balance label
 * reads PlayerCaps, refreshed on the caps-change event and after an ad reward.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ShopItems;
using Assets.Scripts.Models.Items.ShopItems.Seeds;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class UiIngameShopView : UIView
    {
        private const int MoneyToWatch = 30;
        private const int MoneyToTryWatch = 5;

        public GameObject CloseWindowButton;
        public GameObject ShopSlotPrefab;
        public UIScrollView ScrollView;
        public UIGrid DollarsGrid;
        public UIGrid MainGrid;
        public UIGrid RecipesGrid;
        public UIGrid ThingsGrid;
        public UILabel CurrentBalance;

        /// <summary>
        /// Read by Init, so it must be set before Init to change the start layout. With
        /// HasHackTools it hides every grid and tab; otherwise SelectCategory hides the main,
        /// recipe and thing tab buttons after each selection.
        /// </summary>
        public bool OnlyPurchase { get; set; }

        [Header("Hierarchy")]
        public GameObject DollarsCategoryButton;
        public GameObject MainCategoryButton;
        public GameObject RecipeCategoryButton;
        public GameObject ThingCategoryButton;
        public UISprite DollarsCategoryBackground;
        public UISprite MainCategoryBackground;
        public UISprite RecipeCategoryBackground;
        public UISprite ThingCategoryBackground;
        /// <summary>
        /// Tints that SelectCategory gives to the selected tab background and to the other three.
        /// </summary>
        public Color CategoryActiveColor;
        public Color CategoryInactiveColor;
        /// <summary>
        /// Set up in Init with OnAdsFinished, which adds this button's Reward to the stored caps.
        /// </summary>
        public AdsController AdsButton;

        /// <summary>
        /// Each dollars slot is bound in Init to a product id and the label it shows, for example
        /// DollarsItem500 gets buy_0 and +300.
        /// </summary>
        public ShopIAPSlotController DollarsItem500;
        public ShopIAPSlotController DollarsItem1500;
        public ShopIAPSlotController DollarsItem3000;
        public ShopIAPSlotController DollarsItem7000;
        public ShopIAPSlotController DollarsItem12000;
        public ShopIAPSlotController DollarsItem18000;
        public ShopIAPSlotController DollarsItem100000;

        /// <summary>
        /// Filled only in Init from ItemBaseFactory keys; list order becomes slot order in the
        /// matching grid.
        /// </summary>
        private List<ItemBase> _mainItems = new List<ItemBase>();
        private List<ItemBase> _recipeItems = new List<ItemBase>();
        private List<ItemBase> _thingItems = new List<ItemBase>();
        /// <summary>
        /// Sale banner shown only while the dollars category is selected; every SelectCategory call
        /// hides it first.
        /// </summary>
        public GameObject SaleObject;

        //ads
        private string _zoneID = string.Empty;
        private float _timeout = 15f;
        private float _yieldTime = 1f;
        private bool _disablePause;
        private bool _earnPressed;
        private float _startTime;

        /// <summary>
        /// Stored from Init's argument and used for the ads button setup and the HasHackTools
        /// checks.
        /// </summary>
        private GameManager _gameManager;

        //prefab pathes
        public static string MainMenuPrefabPath = "Prefabs/UI/MainMenu/MainMenuPanel";
        public static string OptionsPanelPrefabPath = "Prefabs/UI/MainMenu/OptionsPanel";
        public static string LoadingScreenPrefabPath = "Prefabs/UI/MainMenu/LoadingScreen";
        public static string EarnMoneyPanelPrefabPath = "Prefabs/UI/MainMenu/EarnMoneyPanel";
        public static string AboutPanelPrefabPath = "Prefabs/UI/MainMenu/AboutPanel";
        public static string WarningDialogPanelPrefabPath = "Prefabs/UI/MainMenu/WarningDialogPanel";
        public static string ConfirmDialogPanelPrefabPath = "Prefabs/UI/MainMenu/ConfirmDialogPanel";
        public static string SettingsScrollBarPrefabPath = "Prefabs/UI/MainMenu/SettingsScrollBar";


        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            _gameManager = gameManager;
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            // All four tabs share one handler that selects by the clicked object's name, so the
            // tab objects must be named MainCategory, RecipeCategory, ThingsCategory and
            // DollarsCategory.
            UIEventListener.Get(DollarsCategoryButton).onClick += SelectCategory;
            UIEventListener.Get(MainCategoryButton).onClick += SelectCategory;
            UIEventListener.Get(RecipeCategoryButton).onClick += SelectCategory;
            UIEventListener.Get(ThingCategoryButton).onClick += SelectCategory;
            AdsButton.Init(_gameManager, OnAdsFinished);

            // Each string is a key passed to ItemBaseFactory.GetItem as written; the order here is
            // the display order in the main grid.
            _mainItems.Add(ItemBaseFactory.GetItem("CoffeePack"));
            _mainItems.Add(ItemBaseFactory.GetItem("MedKit Small"));
            _mainItems.Add(ItemBaseFactory.GetItem("MedKit Medium"));
            _mainItems.Add(ItemBaseFactory.GetItem("MedKit Large"));
            _mainItems.Add(ItemBaseFactory.GetItem("Bottled Water"));
            _mainItems.Add(ItemBaseFactory.GetItem("Fish Canned Food"));
            _mainItems.Add(ItemBaseFactory.GetItem("Bayonet"));
            _mainItems.Add(ItemBaseFactory.GetItem("C4"));
            _mainItems.Add(ItemBaseFactory.GetItem("Pig"));

            _recipeItems.Add(ItemBaseFactory.GetItem("Closed Cupboard Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Dinner Desk Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Office Desk Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Room Devider Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("ZebraRugRecipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Square Rug Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Cyrcle Rug Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Coffee Rug Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Sheep Rug Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("OldRugRecipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Childhood Rug Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Traditional Rug Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Modern Rug Recipe"));
            _recipeItems.Add(ItemBaseFactory.GetItem("Wilson Recipe"));

            _thingItems.Add(ItemBaseFactory.GetItem("SlotMachine"));
            _thingItems.Add(ItemBaseFactory.GetItem("Glass Window Wall"));
            _thingItems.Add(ItemBaseFactory.GetItem("GlassCeiling"));
            _thingItems.Add(ItemBaseFactory.GetItem("GlassStairs"));
            _thingItems.Add(ItemBaseFactory.GetItem("Bed"));
            _thingItems.Add(ItemBaseFactory.GetItem("OfficeDesk"));
            _thingItems.Add(ItemBaseFactory.GetItem("DinnerDesk"));
            _thingItems.Add(ItemBaseFactory.GetItem("CoffeeTable"));
            _thingItems.Add(ItemBaseFactory.GetItem("KitchenTable"));
            _thingItems.Add(ItemBaseFactory.GetItem("Chair"));
            _thingItems.Add(ItemBaseFactory.GetItem("Sofa"));
            _thingItems.Add(ItemBaseFactory.GetItem("CupboardClosed"));
            _thingItems.Add(ItemBaseFactory.GetItem("CupboardRoomDivider"));
            _thingItems.Add(ItemBaseFactory.GetItem("Zebra Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Bear Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Cyrcle Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Coffee Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Square Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Sheep Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Old Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Childhood Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Traditional Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Modern Rug"));
            _thingItems.Add(ItemBaseFactory.GetItem("Wilson"));

            // Single-item slots pass the item and a null package; each slot also gets the player
            // and this view.
            foreach (var item in _mainItems)
            {
                GameObject slot = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
                slot.GetComponent<ShopSlotController>().Init(item, gameManager.Player, this, null);
                slot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            // Package slots reverse that pattern, with a null item and a package object; the
            // number given to most package constructors is 10, and BaseHousePackage takes none.
            var woodPlankPack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            woodPlankPack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new WoodPlankPackage(10));
            woodPlankPack.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            var baseHousePack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            baseHousePack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new BaseHousePackage());
            baseHousePack.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            var cobblestonePack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            cobblestonePack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new CobblestonePackage(10));
            cobblestonePack.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            var brickPack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            brickPack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new BrickPackage(10));
            brickPack.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            var seedPack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            seedPack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new SeedPackage(10));
            seedPack.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            
            var seedCornPack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            seedCornPack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new SeedCornPackage(10));
            seedCornPack.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            
            var seedCarrotPack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            seedCarrotPack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new SeedCarrotPackage(10));
            seedCarrotPack.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            var seedAloePack = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            seedAloePack.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new SeedAloeVeraPackage(10));
            seedAloePack.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            foreach (var item in _recipeItems)
            {
                var slot = NGUITools.AddChild(RecipesGrid.gameObject, ShopSlotPrefab);
                slot.GetComponent<ShopSlotController>().Init(item, gameManager.Player, this, null);
                slot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            foreach (var item in _thingItems)
            {
                var slot = NGUITools.AddChild(ThingsGrid.gameObject, ShopSlotPrefab);
                slot.GetComponent<ShopSlotController>().Init(item, gameManager.Player, this, null);
                slot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            // Binds each dollars slot to a product id from buy_0 to buy_6 and to the amount label
            // it displays.
            DollarsItem500.Init(GameManager, "buy_0", "+300");
            DollarsItem1500.Init(GameManager, "buy_1", "+1000");
            DollarsItem3000.Init(GameManager, "buy_2", "+2000");
            DollarsItem7000.Init(GameManager, "buy_3", "+5000");
            DollarsItem12000.Init(GameManager, "buy_4", "+12000");
            DollarsItem18000.Init(GameManager, "buy_5", "+16000");
            DollarsItem100000.Init(GameManager, "buy_6", "+100000");

            // There are three start states. Hack tools with OnlyPurchase hides all grids and tabs,
            // hack tools alone removes the dollars tab and opens Main, and otherwise Dollars opens
            // first.
            if (_gameManager.HasHackTools && OnlyPurchase)
            {
                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                MainCategoryButton.SetActive(false);
                RecipeCategoryButton.SetActive(false);
                ThingCategoryButton.SetActive(false);
                DollarsCategoryButton.SetActive(false);
            }
            else if(_gameManager.HasHackTools)
            {
                DollarsCategoryButton.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                SelectCategory("MainCategory");
            }
            else
            {
                SelectCategory("DollarsCategory");
            }

            // Keeps the balance label in step with caps changes made anywhere through the game
            // manager.
            gameManager.OnChangeCapsAction += UpdateCaps;
            RefreshBalance();
        }

        /// <summary>
        /// Reads the stored caps, adds the ad reward, writes the sum back and shows it: 120 caps
        /// and a reward of 30 give 150.
        /// </summary>
        private void OnAdsFinished()
        {
            var balance = PlayerCaps.GetCaps();
            balance += AdsButton.Reward;
            PlayerCaps.WriteCaps(balance);
            CurrentBalance.text = balance.ToString();
        }

        private void UpdateCaps()
        {
            CurrentBalance.text = PlayerCaps.GetCaps().ToString();
        }

        /// <summary>
        /// Tab click handler: the clicked object's name is the category key.
        /// </summary>
        private void SelectCategory(GameObject go)
        {
            SelectCategory(go.name);
        }

        /// <summary>
        /// An unknown name changes no grid or tint, but it still hides the sale banner, applies the
        /// OnlyPurchase rule and resets the scroll position.
        /// </summary>
        public void SelectCategory(string categoryName)
        {
            SaleObject.SetActive(false);
            if (categoryName == "MainCategory")
            {
                MainCategoryBackground.color = CategoryActiveColor;
                RecipeCategoryBackground.color = CategoryInactiveColor;
                ThingCategoryBackground.color = CategoryInactiveColor;
                DollarsCategoryBackground.color = CategoryInactiveColor;
                MainGrid.gameObject.SetActive(true);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                // Reposition lays out the grid's children again now that it is active.
                MainGrid.Reposition();
            }
            else if (categoryName == "RecipeCategory")
            {
                MainCategoryBackground.color = CategoryInactiveColor;
                RecipeCategoryBackground.color = CategoryActiveColor;
                ThingCategoryBackground.color = CategoryInactiveColor;
                DollarsCategoryBackground.color = CategoryInactiveColor;
                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(true);
                ThingsGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                RecipesGrid.Reposition();
            }
            else if (categoryName == "ThingsCategory")
            {
                MainCategoryBackground.color = CategoryInactiveColor;
                RecipeCategoryBackground.color = CategoryInactiveColor;
                ThingCategoryBackground.color = CategoryActiveColor;
                DollarsCategoryBackground.color = CategoryInactiveColor;
                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(true);
                DollarsGrid.gameObject.SetActive(false);
                ThingsGrid.Reposition();
            }
            else if (categoryName == "DollarsCategory")
            {
                MainCategoryBackground.color = CategoryInactiveColor;
                RecipeCategoryBackground.color = CategoryInactiveColor;
                ThingCategoryBackground.color = CategoryInactiveColor;
                DollarsCategoryBackground.color = CategoryActiveColor;
                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(true);
                DollarsGrid.Reposition();
                // Runs after the SetActive(false) at the top, so the banner is visible only for
                // dollars.
                SaleObject.SetActive(true);
            }

            // In purchase-only mode the dollars tab button is left alone, and the other three are
            // hidden again after every selection.
            if (OnlyPurchase)
            {
                MainCategoryButton.SetActive(false);
                RecipeCategoryButton.SetActive(false);
                ThingCategoryButton.SetActive(false);    
            }
            // Scrolls back to the start so a newly shown grid does not keep the previous grid's
            // offset.
            ScrollView.ResetPosition();
        }

        public void RefreshBalance()
        {
            CurrentBalance.text = PlayerCaps.GetCaps().ToString();
        }

        /// <summary>
        /// Loads the prefab at panelPath from Resources, adds an instance under the first UI root
        /// and returns its UiMenuPanel component.
        /// </summary>
        public static UiMenuPanel ShowPanel(string panelPath)
        {
            GameObject prefab = Resources.Load<GameObject>(panelPath);
            return NGUITools.AddChild(UIRoot.list[0].gameObject, prefab).GetComponent<UiMenuPanel>();
        }

        /// <summary>
        /// Only hides the view; the slots built in Init stay in place.
        /// </summary>
        private void CloseWindow(GameObject go)
        {
            Hide();
        }
    }
}
