using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Сlothing.Backpacks;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
	/// <summary>
	/// Контроллер слота с рецептом крафта предмета
	/// </summary>
	public class CraftSlotController : MonoBehaviour
	{
		#region Поля

		/// <summary>
		/// One grid cell for a recipe: icon, name, the resources needed against the player's stock,
		/// the quantity picker and the craft progress.
		/// </summary>
		public UISprite IconSprite;
		public UILabel NameLabel;
		public UILabel DescriptionLabel;

		/// <summary>
		/// Сетка для рецептов
		/// </summary>
		public UIGrid RecipeItemsGrid;
		/// <summary>
		/// Компоненты ресурсов для крафта
		/// </summary>
		public List<GameObject> ReceipeObjects;
		/// <summary>
		/// Метки вывода количества ресурсов для крафта
		/// </summary>
		public List<UILabel> RecipeLabels;
		/// <summary>
		/// Список иконок ресурсов для крафта
		/// </summary>
		public List<UISprite> RecipeIcons;
		/// <summary>
		/// Слайдер крафта
		/// </summary>
		public UISprite CraftProgressSprite;
		/// <summary>
		/// Таймер крафта
		/// </summary>
		public UILabel CraftProgressLabel;
		/// <summary>
		/// Позитивный цвет счетчика ресурсов
		/// </summary>
		public Color PositiveColor;
		/// <summary>
		/// Негативный цвет счетчика ресурсов
		/// </summary>
		public Color NegativeColor;
		/// <summary>
		/// Позитивный цвет эффекта счетчика ресурсов
		/// </summary>
		public Color PositiveEffectColor;
		/// <summary>
		/// Негативный цвет эффекта счетчика ресурсов
		/// </summary>
		public Color NegativeEffectColor;
		/// <summary>
		/// Количество создаваемых предметов
		/// </summary>
		public UILabel AmountLabel;
		/// <summary>
		/// Кнопка увеличения количества крафтов
		/// </summary>
		public GameObject PlusButton;
		/// <summary>
		/// Кнопка уменьшения количества крафтов
		/// </summary>
		public GameObject MinusButton;
		/// <summary>
		/// Метка, говорящая что рюкзак максимального качества
		/// </summary>
		public UILabel MaxLabel;
		/// <summary>
		/// Кнопка ускорения крафта донатом
		/// </summary>
		public GameObject SpeedUpButton;
		/// <summary>
		/// Описание крафтуемоего предмета
		/// </summary>
		private ItemBase _item;
		/// <summary>
		/// Количество создаваемых итемов
		/// </summary>
		private int _amount;

		/// <summary>
		/// Ссылка на GameManager
		/// </summary>
		private GameManager _gameManager;

		#endregion

		#region Методы

		/// <summary>
		/// Инициализация слота крафта
		/// </summary>
		/// <param name="item">Крафтуемый предмет</param>
		/// <param name="gameManager">Ссылка на GameManager</param>
		public void Init(ItemBase item, GameManager gameManager)
		{
			_gameManager = gameManager;
			_item = item;
			// The quantity always starts at 1. The minus button never lets it drop below 1.
			_amount = 1;
			AmountLabel.text = _amount.ToString();

			IconSprite.spriteName = _item.IconSprite;
			NameLabel.text = Localization.Get(_item.LocalizedName);
			DescriptionLabel.text = Localization.Get(_item.Description);

			// UpdateView runs before the progress widgets are turned off. Its UpdateMaxView call
			// relies on _gameManager and _item already being set above.
			UpdateView();

			CraftProgressSprite.enabled = false;
			CraftProgressLabel.enabled = false;

			UpdateMaxView();

			// Each slot subscribes to the shared craft events for its whole lifetime and filters
			// them by item name.
			_gameManager.Player.MainHud.CraftController.StartCraftAction += StartCraftAction;
			_gameManager.Player.MainHud.CraftController.EndCraftAction += EndCraftAction;

			UIEventListener.Get(PlusButton).onClick += OnPlusButtonClick;
			UIEventListener.Get(MinusButton).onClick += OnMinusButtonClick;
			UIEventListener.Get(SpeedUpButton).onClick += OnSpeedUpClick;
		}

		private void UpdateMaxView()
		{
			// MaxLabel is optional and only set on slots that need it. Without it, the recipe grid
			// is never hidden.
			if (MaxLabel != null)
			{
				MaxLabel.enabled = ItemIsMaxBackpack();
				RecipeItemsGrid.gameObject.SetActive(!ItemIsMaxBackpack());
			}
		}

		private void OnPlusButtonClick(GameObject go)
		{
			// There is no upper bound. Requirements shown in UpdateView scale with the amount, so
			// an unaffordable amount turns the counters red.
			_amount++;
			AmountLabel.text = _amount.ToString();
			UpdateView();
		}

		private void OnMinusButtonClick(GameObject go)
		{
			if (_amount > 1)
			{
				_amount--;
				AmountLabel.text = _amount.ToString();
				UpdateView();
			}	
		}

		private void OnSpeedUpClick(GameObject go)
		{
			
		}

		private void EndCraftAction(ItemBase itemBase, int amount)
		{
			// Items are matched by name because the event item may be a different instance from
			// this slot's item.
			if (itemBase.Name == _item.Name)
			{
				CraftProgressSprite.enabled = false;
				CraftProgressLabel.enabled = false;
				if (MaxLabel != null)
				{
					MaxLabel.enabled = ItemIsMaxBackpack();
				}
			}
		}

		private void StartCraftAction(ItemBase itemBase, int amount)
		{
			if (itemBase.Name == _item.Name)
			{
				CraftProgressSprite.enabled = true;
				CraftProgressLabel.enabled = true;
			}
		}

		/// <summary>
		/// По слоту нажали (Отправляем запрос на крафт в CraftController)
		/// </summary>
		public void Clicked()
		{
			// A medium backpack cannot be crafted once the player has the medium or the big one.
			if (ItemIsMaxBackpack())
			{
				return;
			}
			_gameManager.Player.MainHud.CraftController.Craft(_item, _amount);
		}

		/// <summary>
		/// Является ли рюкзак максимального качества
		/// </summary>
		/// <returns>true - рюкзак максимального качества</returns>
		private bool ItemIsMaxBackpack()
		{
			return _item.Name == "MediumBackpack" &&
			       _gameManager.Player.BackpackType >= BackpackType.Medium;
		}

		/// <summary>
		/// Обновление слайдера и счетчика крафта
		/// </summary>
		private void UpdateProgress()
		{
			if (string.IsNullOrEmpty(_gameManager.Player.CurrentCraftItem) == false &&
				_gameManager.Player.CurrentCraftItem == _item.Name)
			{
				var elapsed = DateTime.Now - _gameManager.Player.StartCraftTime;
				// Progress fraction over the whole batch. With CraftTime 10, amount 3 and 15000 ms
				// elapsed, progress = 15000 / 30000 = 0.5. The bar fills in reverse, so 0.5 of it
				// stays filled.
				var progress = (float)elapsed.TotalMilliseconds / ((_item.CraftTime * _gameManager.Player.currentCraftItemAmount)*1000);

				if (progress > 1.0f)
				{
					progress = 1.0f;
				}
				else if (progress < 0.0f)
				{
					progress = 0.0f;
				}

				CraftProgressSprite.fillAmount = 1 - progress;
				// The remaining time is not clamped, so it can go negative once the batch time has
				// passed but the craft has not yet been cleared.
				CraftProgressLabel.text = GetTime(_item.CraftTime * _gameManager.Player.currentCraftItemAmount - (int) elapsed.TotalSeconds);
			}
		}

		/// <summary>
		/// Вывод времени в строку
		/// </summary>
		/// <param name="seconds">Секунд для перевдения</param>
		/// <returns>Строка времени</returns>
		private string GetTime(int seconds)
		{
			// Hours appear only from 3600 s up, and minutes only when the minute part is non-zero.
			// For example 3725 gives "01:02:05", 125 gives "02:05" and 5 gives "05". 3605 gives
			// "01:00:05", but 60 gives "00" because the minute field is printed only when the hour
			// field is.
			if (seconds / 3600 > 0)
			{
				return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
			}
			else if ((seconds / 60) % 60 > 0)
			{
				return string.Format("{0:00}:{1:00}", (seconds / 60) % 60, seconds % 60);
			}
			else
			{
				return string.Format("{0:00}", seconds % 60);
			}
		}

		/// <summary>
		/// Обновление вида иконок с рецептом & Обновление счетчиков рецептов для крафта
		/// </summary>
		public void UpdateView()
		{
			if (_item.Recipe != null && _item.Recipe.Count > 0)
			{
				int i = 0;
				foreach (var pair in _item.Recipe)
				{
					// Requirement i is drawn in widget i, in the recipe's enumeration order. A
					// recipe with more entries than ReceipeObjects would run past the end of the
					// lists.
					ReceipeObjects[i].SetActive(true);
					// Stock is counted by the runtime type of the recipe key, so every item of
					// that class counts toward the requirement.
					int resCount = _gameManager.Player.Inventory.GetAmountResource(pair.Key.GetType());
					RecipeLabels[i].text = (pair.Value * _amount) + " (" + resCount + ")";
					// Colours turn green only when the stock covers the requirement for the whole
					// chosen amount. Needing 2 per unit with amount 3 and 5 in stock shows "6 (5)"
					// in the negative colour.
					RecipeLabels[i].color = resCount >= (pair.Value * _amount) ? PositiveColor : NegativeColor;
					RecipeLabels[i].effectColor = resCount >= (pair.Value * _amount) ? PositiveEffectColor : NegativeEffectColor;
					RecipeIcons[i].spriteName = pair.Key.IconSprite;
					i++;
				}

				// Rows left over from a longer recipe are hidden.
				for (int j = i; j < ReceipeObjects.Count; j++)
				{
					ReceipeObjects[j].SetActive(false);
				}
			}
			else
			{
				foreach (var recipeObject in ReceipeObjects)
				{
					recipeObject.SetActive(false);
				}
			}

			RecipeItemsGrid.Reposition();

			UpdateMaxView();
		}


		/// <summary>
		/// Обновлении модели
		/// </summary>
		private void Update()
		{
			UpdateProgress();
		}

		#endregion
	}
}
