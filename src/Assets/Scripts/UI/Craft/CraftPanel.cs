/*
 * Builds the crafting panel: one slot object per recipe, placed under a grid, with only the slots
 * of the selected category shown. The GameManager overload of Init sets up the view and binds the
 * category buttons. The PlayerViewController overload then fills the built-in recipe list, creates
 * the slots and subscribes to the HUD craft controller's start and end events. Recipes learned
 * later come in through AddItem one at a time, or through AddLearnedItems from saved models.
 * SetCraftCondition compares elapsed time with the running batch and either fires the end event or
 * reports the remaining time. EndCraft then delivers the result and refreshes every slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Сlothing.Backpacks;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
	/// <summary>
	/// Panel view that lists craftable recipes by category and hands finished crafts to the player.
	/// </summary>
	public class CraftPanel : UIView
	{
		#region Поля

		/// <summary>
		/// Clicking this collider hides the panel; the click is bound in InitButtons.
		/// </summary>
		public BoxCollider HideCollider;

		/// <summary>
		/// Список рецептов
		/// </summary>
		private List<ItemBase> _items = new List<ItemBase>();
		/// <summary>
		/// Словарь соответсвия рецептов и объектов
		/// </summary>
		private Dictionary<ItemBase, GameObject> _itemsGo = new Dictionary<ItemBase, GameObject>();
		/// <summary>
		/// Текущая выбранная категория
		/// </summary>
		private ItemCategory _currentCategory;
		/// <summary>
		/// Префаб для ячейки крафта
		/// </summary>
		public GameObject CraftSlotPrefab;
		/// <summary>
		/// Скролл вью
		/// </summary>
		public UIScrollView ScrollView;
		/// <summary>
		/// Сетка
		/// </summary>
		public UIGrid Grid;
		/// <summary>
		/// Кнопка категории COMMON
		/// </summary>
		public CraftCategoryController CommonCategoryButton;
		/// <summary>
		/// Кнопка категории WEAPON
		/// </summary>
		public CraftCategoryController WeaponCategoryButton;
		/// <summary>
		/// Кнопка категории AMMO
		/// </summary>
		public CraftCategoryController AmmoCategoryButton;
		/// <summary>
		/// Кнопка категории TOOLS
		/// </summary>
		public CraftCategoryController ToolsCategoryButton;
		/// <summary>
		/// Кнопка категории RESOURCE
		/// </summary>
		public CraftCategoryController ResourceCategoryButton;
		/// <summary>
		/// Кнопка категории CLOTHING
		/// </summary>
		public CraftCategoryController ClothingCategoryButton;
		/// <summary>
		/// Кнопка категории CONSTRUCTION
		/// </summary>
		public CraftCategoryController ConstructionCategoryButton;
		/// <summary>
		/// Кнопка категории DECOR
		/// </summary>
		public CraftCategoryController DecorCategoryButton;
		/// <summary>
		/// Цвет активной категории
		/// </summary>
		public Color CategoryActiveColor;
		/// <summary>
		/// Цвет неактивной категории
		/// </summary>
		public Color CategoryInactiveColor;
		/// <summary>
		/// Список изученных вручную рецептов
		/// </summary>
		private List<string> _learnedRecipes;
		/// <summary>
		/// Ссылка на PlayerViewController
		/// </summary>
		private PlayerViewController _playerVC;

		#endregion

		#region Методы

		/// <summary>
		/// Marks the panel as hideable and right-side-single through the base view, then binds the
		/// category buttons and the hide collider.
		/// </summary>
		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);

			Hideable = true;
			RightSideSingle = true;

			InitButtons();
		}

		/// <summary>
		/// Инициализация крафта
		/// </summary>
		/// <param name="playerVC">Ссылка на игрока</param>
		public void Init(PlayerViewController playerVC)
		{
			// Kept for EndCraft, which puts finished items into this player's inventory or sets
			// its backpack type.
			_playerVC = playerVC;
			// The learned list exists only after this call, so AddItem reaching its Add before
			// this Init would throw a NullReferenceException.
			_learnedRecipes = new List<string>();

			// Each name is looked up in ItemBaseFactory, and the recipes are added in the order
			// listed here.
			_items.Add(ItemBaseFactory.GetItem("Small Stone Hatchet"));
			_items.Add(ItemBaseFactory.GetItem("Stone Hatchet"));
			_items.Add(ItemBaseFactory.GetItem("StonePick"));
			_items.Add(ItemBaseFactory.GetItem("Metal Hatchet"));
			_items.Add(ItemBaseFactory.GetItem("Pick"));
			_items.Add(ItemBaseFactory.GetItem("Hammer"));
			_items.Add(ItemBaseFactory.GetItem("Sledgehammer"));
			_items.Add(ItemBaseFactory.GetItem("Machete"));

			_items.Add(ItemBaseFactory.GetItem("Bow"));
			_items.Add(ItemBaseFactory.GetItem("Arrow"));
			_items.Add(ItemBaseFactory.GetItem("SmallCorssbow"));
			_items.Add(ItemBaseFactory.GetItem("SmallBolt"));

			_items.Add(ItemBaseFactory.GetItem("Colt"));
			_items.Add(ItemBaseFactory.GetItem("ColtAmmo"));

			_items.Add(ItemBaseFactory.GetItem("Carbine"));
			_items.Add(ItemBaseFactory.GetItem("CarbineAmmo"));

			_items.Add(ItemBaseFactory.GetItem("Mp44"));
			_items.Add(ItemBaseFactory.GetItem("Mp44Ammo"));

			_items.Add(ItemBaseFactory.GetItem("Sten"));
			_items.Add(ItemBaseFactory.GetItem("StenAmmo"));

			_items.Add(ItemBaseFactory.GetItem("Grenade"));
			_items.Add(ItemBaseFactory.GetItem("C4"));
			_items.Add(ItemBaseFactory.GetItem("Tripwire"));

			_items.Add(ItemBaseFactory.GetItem("Raft"));
			_items.Add(ItemBaseFactory.GetItem("Camp Fire"));
			_items.Add(ItemBaseFactory.GetItem("Well"));
			_items.Add(ItemBaseFactory.GetItem("Inventory Box"));
			_items.Add(ItemBaseFactory.GetItem("Furnace"));
			_items.Add(ItemBaseFactory.GetItem("Bandage"));
			_items.Add(ItemBaseFactory.GetItem("MedKit Small"));
			_items.Add(ItemBaseFactory.GetItem("MedKit Medium"));
			_items.Add(ItemBaseFactory.GetItem("MedKit Large"));
			_items.Add(ItemBaseFactory.GetItem("GardenBed"));
			_items.Add(ItemBaseFactory.GetItem("Pigsty"));
			_items.Add(ItemBaseFactory.GetItem("Torch"));
			_items.Add(ItemBaseFactory.GetItem("Crowbar"));
			_items.Add(ItemBaseFactory.GetItem("Fishrod"));
			_items.Add(ItemBaseFactory.GetItem("Fishtrap"));

			_items.Add(ItemBaseFactory.GetItem("Wood Plank"));
			_items.Add(ItemBaseFactory.GetItem("Cobblestone"));
			_items.Add(ItemBaseFactory.GetItem("GunPowder"));
			_items.Add(ItemBaseFactory.GetItem("Rope"));

			_items.Add(ItemBaseFactory.GetItem("MediumBackpack"));
			_items.Add(ItemBaseFactory.GetItem("Cap"));
			_items.Add(ItemBaseFactory.GetItem("Vest"));
			_items.Add(ItemBaseFactory.GetItem("Pants"));
			_items.Add(ItemBaseFactory.GetItem("Boots"));
			_items.Add(ItemBaseFactory.GetItem("LeatherCap"));
			_items.Add(ItemBaseFactory.GetItem("LeatherVest"));
			_items.Add(ItemBaseFactory.GetItem("LeatherPants"));
			_items.Add(ItemBaseFactory.GetItem("LeatherBoots"));

			_items.Add(ItemBaseFactory.GetItem("MetalHelmet"));
			_items.Add(ItemBaseFactory.GetItem("MetalArmor"));
			_items.Add(ItemBaseFactory.GetItem("TitaniumArmor"));

			_items.Add(ItemBaseFactory.GetItem("Shelter"));
			_items.Add(ItemBaseFactory.GetItem("Bench"));
			_items.Add(ItemBaseFactory.GetItem("Fence"));
			_items.Add(ItemBaseFactory.GetItem("StreetStairs"));

			_items.Add(ItemBaseFactory.GetItem("Wood Foundation"));
			_items.Add(ItemBaseFactory.GetItem("Wood Wall"));
			_items.Add(ItemBaseFactory.GetItem("Wood Wall Door"));
			_items.Add(ItemBaseFactory.GetItem("Wood Wall Window"));
			_items.Add(ItemBaseFactory.GetItem("Wood Ceiling"));
			_items.Add(ItemBaseFactory.GetItem("Wooden Stairs"));

			_items.Add(ItemBaseFactory.GetItem("Stone Foundation"));
			_items.Add(ItemBaseFactory.GetItem("Stone Wall"));
			_items.Add(ItemBaseFactory.GetItem("Stone Wall Door"));
			_items.Add(ItemBaseFactory.GetItem("StoneWallWindow"));
			_items.Add(ItemBaseFactory.GetItem("StoneCeiling"));
			_items.Add(ItemBaseFactory.GetItem("StoneStairs"));

			_items.Add(ItemBaseFactory.GetItem("BrickFoundation"));
			_items.Add(ItemBaseFactory.GetItem("BrickWall"));
			_items.Add(ItemBaseFactory.GetItem("BrickWallDoor"));
			_items.Add(ItemBaseFactory.GetItem("BrickWallWindow"));
			_items.Add(ItemBaseFactory.GetItem("BrickCeiling"));
			_items.Add(ItemBaseFactory.GetItem("BrickStairs"));

			_items.Add(ItemBaseFactory.GetItem("Glass Window Wall"));
			_items.Add(ItemBaseFactory.GetItem("GlassCeiling"));
			_items.Add(ItemBaseFactory.GetItem("GlassStairs"));

			_items.Add(ItemBaseFactory.GetItem("Oil Lamp"));

			_items.Add(ItemBaseFactory.GetItem("Bed"));
			_items.Add(ItemBaseFactory.GetItem("Bear Rug"));
			_items.Add(ItemBaseFactory.GetItem("Chair"));
			_items.Add(ItemBaseFactory.GetItem("KitchenTable"));
			

			// Creates one slot per recipe as a child of Grid. Giving UIDragScrollView the scroll
			// view lets a drag on a slot scroll the list. The dictionary maps each recipe to its
			// slot for later filtering and refreshes.
			foreach (var item in _items)
			{
				var go = NGUITools.AddChild(Grid.gameObject, CraftSlotPrefab);
				go.GetComponent<CraftSlotController>().Init(item, GameManager);
				go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
				_itemsGo[item] = go;
			}

			// Every slot also subscribes to these events for its own progress display; the panel's
			// handlers refresh the resource counts of all slots.
			GameManager.Player.MainHud.CraftController.StartCraftAction += StartCraft;
			GameManager.Player.MainHud.CraftController.EndCraftAction += EndCraft;

			// Selecting Common also hides the slots of all other categories and lays out the grid.
			SelectCategory(CommonCategoryButton.gameObject);
		}

		/// <summary>
		/// Добавляет рецепт в список доступных
		/// </summary>
		/// <param name="item">Рецепт</param>
		public bool AddItem(ItemBase item)
		{
			// Duplicates are detected by Name, not by instance. Adding a second item named Bow
			// returns false and changes nothing.
			foreach (var knownItem in _items)
			{
				if (knownItem.Name == item.Name)
				{
					return false;
				}
			}
			_items.Add(item);

			// Only recipes that arrive through this method are recorded, so GetLearnedRecipes
			// excludes the built-in recipes and the ones restored by AddLearnedItems.
			_learnedRecipes.Add(item.Name);//Добавл. список изученных рецептов

			var go = NGUITools.AddChild(Grid.gameObject, CraftSlotPrefab);
			go.GetComponent<CraftSlotController>().Init(item, GameManager);
			go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
			_itemsGo[item] = go;

			// Passing null keeps the current category but reapplies the filter, so the new slot is
			// visible only if its category is the one selected.
			SelectCategory(null);
			Grid.Reposition();
			ScrollView.ResetPosition();

			return true;
		}


		/// <summary>
		/// Вернуть список изученных рецептов
		/// </summary>
		/// <returns>Список изученных рецептов </returns>
		public List<string> GetLearnedRecipes()
		{
			// Returns the panel's own list rather than a copy, so changes made by the caller show
			// up here.
			return _learnedRecipes;

		}

		/// <summary>
		/// Добавить начальные рецепты
		/// </summary>
		/// <param name="inputList">Входной список рецептов</param>
		public void AddLearnedItems(List<ItemBaseSaveModel> inputList)
		{
			// Names the factory returns null for are skipped. Unlike AddItem, names are not
			// checked against _items and are not recorded in _learnedRecipes.
			List<ItemBase> addedItems = new List<ItemBase>();
			foreach (var item in inputList)
			{
				var learnedItem = ItemBaseFactory.GetItem(item.ItemName);

				if (learnedItem != null)
				{
					_items.Add(learnedItem);
					
					addedItems.Add(learnedItem);
				}
			}

			// Slots are created only after every name has been resolved, so an unknown name
			// produces no slot.
			foreach (var item in addedItems)
			{
				var go = NGUITools.AddChild(Grid.gameObject, CraftSlotPrefab);
				go.GetComponent<CraftSlotController>().Init(item, GameManager);
				go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
				_itemsGo[item] = go;
			}

			// Reapplies the current category filter so that new slots from other categories stay
			// hidden.
			SelectCategory(null);
			Grid.Reposition();
			ScrollView.ResetPosition();
		}

		/// <summary>
		/// Finds the recipe whose Name equals the player's CurrentCraftItem. When nothing is being
		/// crafted, or the name matches no recipe, the method does nothing.
		/// </summary>
		public void SetCraftCondition()
		{
			foreach (var itemBase in _items)
			{
				if (GameManager.Player.CurrentCraftItem == itemBase.Name)
				{
					// Elapsed time is wall-clock time measured from the player's StartCraftTime,
					// not frame time.
					var elapsedSeconds = (DateTime.Now - GameManager.Player.StartCraftTime).TotalSeconds;
					// The batch takes CraftTime × amount, as the slot progress bar shows: with
					// CraftTime 10 and amount 3 it is done after 30 s.
					var batchTime = itemBase.CraftTime * GameManager.Player.currentCraftItemAmount;
					if (elapsedSeconds >= batchTime)
					{
						// Invoking a delegate with no subscribers would throw, hence the check.
						// When subscribed, this runs EndCraft here and EndCraftAction in every
						// slot.
						if (GameManager.Player.MainHud.CraftController.EndCraftAction != null)
						{
							GameManager.Player.MainHud.CraftController.EndCraftAction(itemBase,
								GameManager.Player.currentCraftItemAmount);
						}
						// Clearing the name stops later calls from matching this recipe again, and
						// the amount returns to its default of one.
						GameManager.Player.CurrentCraftItem = string.Empty;
						GameManager.Player.currentCraftItemAmount = 1;
					}
					else
					{
						// The remaining time is truncated to whole seconds. With a 30 s batch and
						// 3.7 s elapsed, 27 is passed on.
						GameManager.Player.MainHud.CraftController.ConditionCraft(itemBase,
							batchTime - (int)elapsedSeconds, GameManager.Player.currentCraftItemAmount);
					}
				}
			}
		}

		/// <summary>
		/// Слот с рецептом предмета начал крафтится
		/// </summary>
		private void StartCraft(ItemBase itemBase, int amount)
		{
			// Arguments are unused; every slot redraws its required-versus-owned resource counts.
			foreach (var go in _itemsGo.Values)
			{
				go.GetComponent<CraftSlotController>().UpdateView();
			}
		}

		/// <summary>
		/// Слот с рецептом предмета закончил крафтится
		/// </summary>
		private void EndCraft(ItemBase itemBase, int amount)
		{
			// A crafted backpack changes the player's backpack type instead of entering the
			// inventory.
			if (itemBase is BackpackBase)
			{
				_playerVC.BackpackType = (itemBase as BackpackBase).BackpackType;
			}
			else if (_playerVC.Inventory.AddCraftItem(itemBase, amount, GameManager.Player.EquipmentPanel) == false)
			{
				// When AddCraftItem returns false, the crafted amount is spawned in the world
				// through the equipment panel's drop place, under the same item name.
				_playerVC.EquipmentPanel.DropPlace.CreateWorldObject(ItemHolderFactory.GetItem(itemBase.Name, amount));
			}

			// Refreshing all slots after a backpack change also updates the MediumBackpack slot's
			// max-quality state, through UpdateView and UpdateMaxView.
			foreach (var go in _itemsGo)
			{
				go.Value.GetComponent<CraftSlotController>().UpdateView();
			}
		}

		/// <summary>
		/// Инициализация кнопок
		/// </summary>
		public void InitButtons()
		{
			// Each click passes the clicked button's GameObject to SelectCategory, which reads the
			// category from its CraftCategoryController.
			UIEventListener.Get(CommonCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(WeaponCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(AmmoCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(ToolsCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(ResourceCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(ClothingCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(ConstructionCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(DecorCategoryButton.gameObject).onClick += SelectCategory;
			UIEventListener.Get(HideCollider.gameObject).onClick += OnHiderColliderClick;
		}

		/// <summary>
		/// Выбор категории
		/// </summary>
		/// <param name="go">GameObject категории</param>
		private void SelectCategory(GameObject go)
		{
			// A null argument keeps the current category; AddItem and AddLearnedItems use this to
			// refilter after adding slots.
			_currentCategory = go == null ? _currentCategory : go.GetComponent<CraftCategoryController>().Category;

			// A button gets the active color only when its category equals the current one. After
			// a Weapon click, WeaponCategoryButton turns active and the rest turn inactive,
			// provided the buttons hold distinct categories.
			CommonCategoryButton.Background.color = _currentCategory == CommonCategoryButton.Category
				? CategoryActiveColor
				: CategoryInactiveColor;

			AmmoCategoryButton.Background.color = _currentCategory == AmmoCategoryButton.Category
				? CategoryActiveColor
				: CategoryInactiveColor;

			ToolsCategoryButton.Background.color = _currentCategory == ToolsCategoryButton.Category
				? CategoryActiveColor
				: CategoryInactiveColor;

			WeaponCategoryButton.Background.color = _currentCategory == WeaponCategoryButton.Category
				? CategoryActiveColor
				: CategoryInactiveColor;

			ResourceCategoryButton.Background.color = _currentCategory == ResourceCategoryButton.Category
				? CategoryActiveColor
				: CategoryInactiveColor;

			ClothingCategoryButton.Background.color = _currentCategory == ClothingCategoryButton.Category
				? CategoryActiveColor
				: CategoryInactiveColor;
			
			ConstructionCategoryButton.Background.color =
				_currentCategory == ConstructionCategoryButton.Category ? CategoryActiveColor : CategoryInactiveColor;

			DecorCategoryButton.Background.color = _currentCategory == DecorCategoryButton.Category
				? CategoryActiveColor
				: CategoryInactiveColor;

			// A slot stays active only when its recipe's category matches the current category.
			// Grid.Reposition then lays out the children, and ResetPosition returns the scroll
			// view to its start.
			foreach (var pair in _itemsGo)
			{
				pair.Value.SetActive(pair.Key.Category == _currentCategory);
			}

			Grid.Reposition();
			ScrollView.ResetPosition();
	
		}

		/// <summary>
		/// Coroutine that waits until the end of the current frame before laying out the given
		/// grid.
		/// </summary>
		private IEnumerator RepositionGrid(UIGrid grid)
		{
			yield return new WaitForEndOfFrame();
			grid.Reposition();
		}

		/// <summary>
		/// Показывает окно крафта
		/// </summary>
		/// <returns>Показано или нет</returns>
		public override bool Show()
		{
			// If the base view refuses to show, nothing else changes and false is returned.
			var result = base.Show();
			if (result == false)
			{
				return false;
			}

			// Resource counts are redrawn on opening, since the inventory may have changed while
			// the panel was closed.
			foreach (var pair in _itemsGo)
			{
				pair.Value.GetComponent<CraftSlotController>().UpdateView();
			}

			if (Root.activeSelf)
			{
				ScrollView.ResetPosition();
			}

			// Hides the HUD's right-side buttons and plays the inventory panel's craft tween
			// forward; Hide undoes both in the same order.
			GameManager.Player.MainHud.SetActiveRightButtons(false);
			if (GameManager.Player.InventoryPanel != null)
				GameManager.Player.InventoryPanel.OpenCraftTweenPosition.PlayForward();

			Grid.Reposition();

			return true;
		}

		/// <summary>
		/// Checked every frame: if the player dies while the panel is showing, the panel is marked
		/// hidden and its GameObject is destroyed.
		/// </summary>
		private void Update()
		{
			if (GameManager.Player.IsDead && IsShowing)
			{
				IsShowing = false;
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Прячет окно крафта
		/// </summary>
		public override void Hide()
		{
			// Restores the right-side buttons and reverses the inventory tween before the base
			// view hides the panel.
			GameManager.Player.MainHud.SetActiveRightButtons(true);
			if (GameManager.Player.InventoryPanel != null)
				GameManager.Player.InventoryPanel.OpenCraftTweenPosition.PlayReverse();
			base.Hide();
		}

		/// <summary>
		/// The clicked object is ignored; any click on the hide collider closes the panel.
		/// </summary>
		private void OnHiderColliderClick(GameObject go)
		{
			Hide();
		}
		#endregion
	}
}
