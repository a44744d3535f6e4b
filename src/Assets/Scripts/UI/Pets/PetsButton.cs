/*
 * Shows or hides the pets open button and owns the pets panel that the button opens. The first
 * Init creates the panel through the display manager, initializes and hides it, and wires the
 * button's click. It then shows the button only when the pet is unlocked, the loaded scene is
 * SmallIsland and the AnotherPlayerIslands flag is false. Later Init calls skip all of that and
 * show the button without animation.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.UI.Pets
{
	public class PetsButton : MonoBehaviour 
	{
		public GameObject OpenButton;
		public GameObject PetsPanelPrefab;

		public GameObject PetsPanelPlacer;
		private GameManager _gameManager;
		private PetsPanel _petsPanel;
		private bool _initialized;

		public void Init(GameManager gameManager, bool showWithAnimation = false)
		{
			if (!_initialized)
			{
				_initialized = true;
				_gameManager = gameManager;
				_petsPanel = _gameManager.DisplayManager.ShowView(PetsPanelPrefab, PetsPanelPlacer) as PetsPanel;
				_petsPanel.Init(_gameManager);
				_petsPanel.Hide();
				
				UIEventListener.Get(OpenButton).onClick += OnOpenClick;
				if (_gameManager.Player.PetsManager.PetUnlocked && 
				    Application.loadedLevelName == "SmallIsland" && 
				    !PlayerPrefbsManager.IsTrue("AnotherPlayerIslands"))
				{
					
					Show(showWithAnimation);
				}
				else
				{
					Hide();
				}
			}
			else
			{
				Show(false);
			}
		}

		public void Show(bool withAnimation)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				if (withAnimation)
				{
					// The object is activated first because Unity only runs coroutines on active
					// objects.
					StartCoroutine(AnimatedShow());
				}
			}
		}

		IEnumerator AnimatedShow()
		{
			gameObject.SetActive(true);
			// Scales up to 1.3 over 0.5 s and holds until 0.8 s have passed. It then scales back
			// to 1 over 0.5 s, about 1.3 s in all.
			TweenScale.Begin(gameObject, 0.5f, new Vector3(1.3f, 1.3f, 1.3f));
			
			yield return new WaitForSeconds(0.8f);
			
			TweenScale.Begin(gameObject, 0.5f, new Vector3(1f, 1f, 1f));
		}
		
		public void Hide()
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
		
		private void OnOpenClick(GameObject go)
		{
			if (!_petsPanel.IsShowing)
			{
				_petsPanel.Show();
			}
		}
	}
}
