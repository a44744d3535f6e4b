/*
 * Drives the player's in-game HUD: it wires NGUI button events either to the player view
 * controller or to its own handlers, and it creates the craft, options and multiplayer panels
 * through the display manager. It also keeps the status bars and the pickup prompt in step with
 * the player's state. Init must run first. It stores the player and game manager, builds the
 * panels, marks the HUD initialized and only then starts two polling coroutines: one refreshes the
 * stat bars and durability every second, the other toggles the ground-pickup button every 0.1
 * seconds. Rotate-button presses are kept as flags that Update turns into rotation of the object
 * being placed.
 */
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Models;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.UI.Menu;
using Assets.Scripts.UI.Menu.Open;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.UI.Pets;

using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
	/// <summary>
	/// Implements MPLobbyListener so Init can register this HUD with the local multiplayer
	/// controller; both listener callbacks are empty, so lobby events change nothing on screen.
	/// </summary>
	public class PlayerMainHUD : MonoBehaviour, MPLobbyListener
	{
		public UiIngameMultiplayerView MultiplayerPanel { get; set; }
		public CraftPanel CraftPanel { get; set; }
		public UiIngameOptionsView OptionsView{ get; set; }
		
		public AdditionalStatsController AdditionlaStats;
		
		public UILabel InteractionLabel;
		
		public UISprite HealthStateSprite;
		public UISprite ThirstStateSprite;
		public UISprite HungerStateSprite;
		public UISprite SleepStateSprite;
		
		public TweenColor HealthColor;
		public TweenColor ThirstColor;
		public TweenColor HungerColor;
		public TweenColor SleepColor;

	    public UISprite BloodEffectSprite;
        public UISprite BloodEffectSprite2;
        public UISprite PoisoningEffectSprite;

		public InfoLogTextController InfoLog;

		public GameObject InventoryButton;
		public ButtonController UseButton;
		public GameObject AttackButton;
		public GameObject AdditionalAttackButton;
		public GameObject JumpButton;
		public GameObject CraftButton;
		public GameObject CurrentAmmoObject;
		public GameObject SprintButton;
		public GameObject StatsButton;
		public GameObject MultiplayerButton;
		public GameObject MinusButton;
		public GameObject PlusButton;
		public GameObject RotateRightButton;
		public GameObject RotateLeftButton;
		public GameObject AutoAimButton;
		public GameObject GetItemFromGroundButton;
		public GameObject MultiplayerViewPrefab;
		public GameObject StarterPackButton;
		public GameObject OptionsButton;
		public GameObject OptionsViewPrefab;
		public GameObject OptionsPlacer;
		public GameObject CraftPanelPlacer;
		public GameObject CraftPanelPrefab;
		public CraftController CraftController;
		public GettingResourceView GettingResourceView;
		public PetsButton PetsButton;
        public UILabel AddToDiatyLabel;
        public Crosshair Crosshair;
		public WorldController WorldController;
		private Animator _animator;

		private PlayerViewController _model;
		/// <summary>
		/// Set in Init before the coroutines start; each coroutine exits at once if it is still
		/// false.
		/// </summary>
		private bool _initialized = false;
		private bool _isShowing = false;
		private GameManager _gameManager;
		/// <summary>
		/// Held state of the rotate buttons, written by their press events and read every frame by
		/// Update.
		/// </summary>
		private bool _rotateLeftPressed = false;
		private bool _rotateRightPressed = false;
		/// <summary>
		/// Record whether each stat's colour tween is running, so CheckHudSmall enables or resets a
		/// tween only when its bar crosses the threshold, not on every tick.
		/// </summary>
		private bool _healthTweened = false;
		private bool _thirstTweened = false;
		private bool _hungerTweened = false;
		private bool _sleepTweened = false;

		public void Init(GameManager gameManager, PlayerViewController character)
		{
			// Order matters: _model and _gameManager must be set before InitCraftPanel and the
			// options view use them.
			_model = character;
			_gameManager = gameManager;
			_animator = GetComponent<Animator>();
			WorldController = GameObject.Find("WorldController").GetComponent<WorldController>();

			InitCraftPanel();
			CraftController.Init (_gameManager);
			// The options view is created under OptionsPlacer and hidden straight away, so the
			// options button toggles it from a hidden start.
			OptionsView = ((_gameManager.DisplayManager.ShowView(OptionsViewPrefab, OptionsPlacer)) as UiIngameOptionsView);
			OptionsView.Init(_gameManager);
			OptionsView.Hide();

			Hide();
			_initialized = true;

			AdditionlaStats.Init(_gameManager);
			CurrentAmmoObject.SetActive(false);

		    AddToDiatyLabel.enabled = false;
			// Routes lobby callbacks to SetLobbyStatusMessage and HideLobby on this HUD.
			_model.LocalMultiplayerController.LobbyListener = this;
			// StartCoroutine runs each coroutine up to its first yield right now, so the
			// _initialized check inside it already sees true.
			StartCoroutine(UpdateStatus());
			StartCoroutine(CheckNearWorldItems());
		
			// Click handlers fire on release; press handlers get true on press and false on
			// release, which the attack, sprint, use and rotate buttons rely on to track a held
			// state.
			UIEventListener.Get(InventoryButton).onClick += InventoryButtonClicked;
			UIEventListener.Get(UseButton.gameObject).onPress += _model.UseButtonPressed;
			UIEventListener.Get(AttackButton).onClick += _model.AttackButtonClicked;
			UIEventListener.Get(AdditionalAttackButton).onClick += _model.AttackButtonClicked;
			UIEventListener.Get(AttackButton).onPress += _model.AttackButtonPressed;
			UIEventListener.Get(AdditionalAttackButton).onPress += _model.AttackButtonPressed;
			UIEventListener.Get(JumpButton).onClick += _model.JumpButtonClicked;
			UIEventListener.Get(StatsButton).onClick += _model.StatsButtonClicked;
			UIEventListener.Get(SprintButton).onPress += _model.SprintButtonPressed;
			UIEventListener.Get(OptionsButton).onClick += OptionsButtonPressed;
			UIEventListener.Get(CraftButton).onClick += CraftButtonClicked;
			UIEventListener.Get(MultiplayerButton).onClick += MultiplayerButtonClicked;
			UIEventListener.Get(AutoAimButton).onClick += AutoAimButtonClicked;
			UIEventListener.Get(GetItemFromGroundButton).onClick += GetItemFromGroundButtonClicked;
			UIEventListener.Get(PlusButton).onClick += PlusButtonClicked;
			UIEventListener.Get(MinusButton).onClick += MinusButtonClicked;
			UIEventListener.Get(RotateRightButton).onPress += RotateRightButtonPressed;
			UIEventListener.Get(RotateLeftButton).onPress += RotateLeftButtonPressed;

			// Rotate buttons start hidden and appear only after EnableRotateButtons(true).
			EnableRotateButtons(false);
		}

		private void InitCraftPanel()
		{
			// The panel is created, given both the game manager and the player, then hidden, so
			// the craft button first toggles it from a hidden state.
			CraftPanel = ((_gameManager.DisplayManager.ShowView(CraftPanelPrefab, CraftPanelPlacer)) as CraftPanel);
			CraftPanel.Init(_gameManager);
			CraftPanel.Init(_model);
			CraftPanel.Hide();
		}

		public void OptionsButtonPressed(GameObject go)
		{
			if (OptionsView.IsShowing)
				OptionsView.Hide();
			else
				OptionsView.Show();
		}

		private void CraftButtonClicked(GameObject go)
		{
			if (CraftPanel.IsShowing)
				CraftPanel.Hide();
			else
				CraftPanel.Show();
		}

	    public void InventoryButtonClicked(GameObject go)
	    {
			// While the box panel is open the inventory is shown without equipment; otherwise it
			// is shown with equipment.
			if (_model.InventoryBoxPanel != null && _model.InventoryBoxPanel.IsShowing)
		    {
				ShowInventory(false);
			}
			else
			{
				ShowInventory();
			}
	    }

	    public void ShowInventory(bool withEquipment = true)
	    {
			_model.ShowInventory(withEquipment);
	    }

	    public void HideInventory()
	    {
			// Hides both panels directly rather than going through the player controller.
			_model.InventoryPanel.Hide();
			_model.EquipmentPanel.Hide();
	    }

	    private void AutoAimButtonClicked(GameObject go)
	    {
	        _model.AutoAimMode = !_model.AutoAimMode;
	        // Half-transparent white marks auto-aim off, half-transparent red marks it on.
	        AutoAimButton.GetComponent<ButtonController>().BackgroundSprite.color = !_model.AutoAimMode ? new Color(1,1,1,0.5f): new Color(1,0,0,0.5f);
	    }

	    private void GetItemFromGroundButtonClicked(GameObject go)
	    {
			// Ignored while the use button is held.
			if (_model.IsUseButtonPressed)
				return;
		    if (_model._nearWorldItem != null)
		    {
			    var item = _model._nearWorldItem.Get ();
			    // The switcher fires, the icon is shown and the world item is removed only if the
			    // inventory accepts the item; a rejected add leaves the item on the ground.
			    if (_model.Inventory.Add(item))
			    {
				    if (_model._nearWorldItem is WorldItemConditionSwitcher)
				    {
					    var switcher = _model._nearWorldItem as WorldItemConditionSwitcher;

					    if (switcher)
					    {
						    switcher.ActivateCondition();
					    }
				    }

					ShowAddToInventoryItem(item.Item.IconSprite, item.Amount);
					_model.GameManager.WorldObjectsCreator.RemoveWorldItem (_model._nearWorldItem);
				} 
		    }
    	}

		private void MultiplayerButtonClicked(GameObject go)
		{
			// Created lazily on the first click and reused afterwards.
			if (MultiplayerPanel == null)
			{
				MultiplayerPanel = ((_gameManager.DisplayManager.ShowView(MultiplayerViewPrefab, null)) as UiIngameMultiplayerView);
				MultiplayerPanel.Init(_gameManager);
			}
			MultiplayerPanel.Show();
		}

		private void PlusButtonClicked(GameObject go)
		{
			// The bound is checked before the 0.2 step, so from 0.9 one press gives 1.1; from 0
			// the value climbs 0.2, 0.4 and so on until it is no longer below 1.
			if (_model.ConstructionHeightMod < 1)
				_model.ConstructionHeightMod += 0.2f;
		}

		private void MinusButtonClicked(GameObject go)
		{
			// Mirror of the plus button with a lower bound of -1.
			if(_model.ConstructionHeightMod > -1)
				_model.ConstructionHeightMod -= 0.2f;
		}

		private void RotateRightButtonPressed(GameObject go, bool pressed)
		{
			_rotateRightPressed = pressed;
		}

		private void RotateLeftButtonPressed(GameObject go, bool pressed)
		{
			_rotateLeftPressed = pressed;
		}

		public void EnableConstructionHelpButtons(bool enableButtons)
		{
			PlusButton.SetActive(enableButtons);
			MinusButton.SetActive(enableButtons);
		}

		public void EnableRotateButtons(bool enableButtons)
		{
			RotateLeftButton.SetActive(enableButtons);
			RotateRightButton.SetActive(enableButtons);
		}

		public void Show()
		{
			// Show and Hide only flip _isShowing, which ToggleView reads; no widget changes here.
			_isShowing = true;
		}

		public void Hide()
		{
			_isShowing = false;
		}

		public void ToggleView()
		{
			if(_isShowing)
				Hide();
			else
				Show();
		}

		/// <summary>
		/// Polls every 0.1 seconds. The icon is set only at the moment the button switches on, from
		/// the holder returned by Get, and the button switches off once no item is near.
		/// </summary>
		private IEnumerator CheckNearWorldItems()
		{
			if (!_initialized)
				yield break;

			while (true)
			{
				if (_model != null)
				{
					if (_model._nearWorldItem != null)
					{
						if (!GetItemFromGroundButton.activeSelf)
						{
							GetItemFromGroundButton.SetActive(true);
							var buttonContr = GetItemFromGroundButton.GetComponent<ButtonController>();

							var iHolder = _model._nearWorldItem.Get();
							buttonContr.IconSprite.spriteName = iHolder.Item.IconSprite;
						}

					}
					else
					{
						if (GetItemFromGroundButton.activeSelf)
							GetItemFromGroundButton.SetActive(false);
					}

				}
				yield return new WaitForSeconds(0.1f);
			}
		}

		private IEnumerator UpdateStatus()
		{
			if (!_initialized)
				yield break;

			while (true)
			{
				// Stats are divided by 100 to give fill amounts, so a value of 50 fills half the
				// bar; CheckHudSmall then reads these fills.
				HealthStateSprite.fillAmount = _model.Health / 100;
				HungerStateSprite.fillAmount = _model.Hunger / 100;
				ThirstStateSprite.fillAmount = _model.Thirst / 100;
				SleepStateSprite.fillAmount = _model.Energy / 100;
				
				CheckHudSmall();

				if (_model != null)
				{
					if (_model.EquipmentPanel != null)
						_model.EquipmentPanel.ChangeDurability();

					// An equipped torch loses 1 durability per one-second tick.
					if (_model.CurrentTorchHolderObject != null)
						_model.ChangeTorchDurability(-1);
				}

				yield return new WaitForSeconds(1);
			}
		}

		/// <summary>
		/// Thirst, hunger and sleep start their colour tween when the fill drops below 0.2, and
		/// stop it, with the colour reset to black, once back at 0.2 or above. The health tween
		/// runs while thirst or hunger is empty.
		/// </summary>
		private void CheckHudSmall()
		{
			if (ThirstStateSprite.fillAmount < 0.2f && !_thirstTweened) {
				_thirstTweened = true;
				ThirstColor.enabled = true;
			} else if (ThirstStateSprite.fillAmount >= 0.2f && _thirstTweened) {
				_thirstTweened = false;
				ThirstColor.value = Color.black;
				ThirstColor.enabled = false;
			}

			if (HungerStateSprite.fillAmount < 0.2f && !_hungerTweened) {
				_hungerTweened = true;
				HungerColor.enabled = true;
			} else if (HungerStateSprite.fillAmount >= 0.2f && _hungerTweened) {
				_hungerTweened = false;
				HungerColor.value = Color.black;
				HungerColor.enabled = false;
			}

			if (SleepStateSprite.fillAmount < 0.2f && !_sleepTweened) {
				_sleepTweened = true;
				SleepColor.enabled = true;
			} else if (SleepStateSprite.fillAmount >= 0.2f && _sleepTweened) {
				_sleepTweened = false;
				SleepColor.value = Color.black;
				SleepColor.enabled = false;
			}

			if ((ThirstStateSprite.fillAmount <= 0 || HungerStateSprite.fillAmount <= 0) && !_healthTweened) {
					_healthTweened = true;
					HealthColor.enabled = true;
			} else if (ThirstStateSprite.fillAmount > 0 && HungerStateSprite.fillAmount > 0 && _healthTweened) {
				_healthTweened = false;
				HealthColor.value = Color.black;
				HealthColor.enabled = false;
			}

			if (HealthStateSprite.fillAmount <= 0.3f)
			{
				if (!BloodEffectSprite2.gameObject.activeSelf)
				{
					BloodEffectSprite2.gameObject.SetActive(true);
				}
				// Alpha is 1 - fill - 0.6: fill 0.3 gives 0.1, fill 0.1 gives 0.3 and fill 0 gives
				// 0.4.
				BloodEffectSprite2.alpha = 1 - HealthStateSprite.fillAmount - 0.6f;
			}
			else if (BloodEffectSprite2.gameObject.activeSelf)
			{
				BloodEffectSprite2.gameObject.SetActive(false);
			}
		}

		void OnDestroy()
		{
			// Stops the player's damage effect and every coroutine on this HUD, including status
			// updates, pickup polling and the diary label.
			_model.StopDamageEffect();
			StopAllCoroutines();
		}

		public void SetLobbyStatusMessage(string message)
		{
		}

		public void HideLobby()
		{
		}

		/// <summary>
		/// Switches the options, starter pack, attack and jump buttons together; the additional
		/// attack button is left as it is.
		/// </summary>
		public void SetActiveRightButtons(bool active)
		{
			OptionsButton.SetActive(active);
			StarterPackButton.SetActive(active);
			AttackButton.SetActive(active);
			JumpButton.SetActive(active);
		}

		public void ShowAddToInventoryItem(string spriteName, int amount)
		{
			// Hands the sprite name and amount to GettingResourceView, together with
			// InventoryButton.
			GettingResourceView.ShowItem (InventoryButton, spriteName, amount);
		}


	    public void ShowAddedToDiaryLabel()
	    {
	        StartCoroutine(ShowAddedToDiatyLabelCur());
	    }

        private IEnumerator ShowAddedToDiatyLabelCur()
        {
            AddToDiatyLabel.enabled = true;

            // The zero-duration tween snaps the label to transparent, so each call fades in from 0
            // over 0.5 s. It holds until 1 s has passed, fades out over 0.5 s, and then the label
            // is disabled.
            TweenAlpha.Begin(AddToDiatyLabel.gameObject, 0f, 0f);
            TweenAlpha.Begin(AddToDiatyLabel.gameObject, 0.5f, 1f);
			
            yield return new WaitForSeconds(1f);
			
            TweenAlpha.Begin(AddToDiatyLabel.gameObject, 0.5f, 0f);
            
            yield return new WaitForSeconds(0.5f);
            AddToDiatyLabel.enabled = false;
        }

		void Update()
		{
			// Left wins when both rotate buttons are held. The placement object turns 50 degrees
			// per second about its local Y axis, scaled by frame time so the speed does not depend
			// on frame rate.
			if (_rotateLeftPressed)
			{
				if(_model.CurrentGroundPlacementObject != null)
					_model.CurrentGroundPlacementObject.transform.Rotate(new Vector3(0, -50 * Time.deltaTime, 0));
			} 
			else if (_rotateRightPressed)
			{
				if(_model.CurrentGroundPlacementObject != null)
					_model.CurrentGroundPlacementObject.transform.Rotate(new Vector3(0, 50 * Time.deltaTime, 0));
			}
		}
	};
}
