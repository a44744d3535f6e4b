/*
 * Shows a diary of discovered places with two tabs: a main tab listing entries whose descriptions
 * appear in one shared label, and a help tab. Show decides which entries are visible from saved
 * flags and player state, then opens on the main tab with the air crash page selected. Click
 * handlers are attached once in Start and route to SelectCategory or SelectPage, which only toggle
 * sprites, objects and label text. Hide clears IsShowing and plays a closing sound once Show has
 * supplied a GameManager.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class DiaryPanel : MonoBehaviour
    {
        public GameObject MenuObject;
        public GameObject HelpObject;
        public UIGrid MenuGrid;

        public GameObject AirCrashObject;
        public GameObject PortalObject;
        public GameObject HelicopterObject;
        public GameObject DeadMenObject;
        public GameObject BunkerObject;

        public UISprite AirCrashCheckSprite;
        public UISprite PortalCheckSprite;
        public UISprite HelicopterCheckSprite;
        public UISprite DeadMenCheckSprite;
        public UISprite BunkerCheckSprite;

        public UILabel DescriptionLabel;
        public BoxCollider HideCollider;

        public GameObject MainCategoryButton;
        public GameObject HelpCategoryButton;
        public UISprite MainCategorySelectedSprite;
        public UISprite HelpCategorySelectedSprite;

        /// <summary>
        /// Set by Show; Hide checks it, so closing a panel that was never shown plays no sound.
        /// </summary>
        private GameManager _gameManager;
        private DiaryCategory _currentCategory;

        /// <summary>
        /// Lets callers check whether the diary is open without inspecting the GameObject.
        /// </summary>
        public bool IsShowing { get; private set; }

        /// <summary>
        /// Entry clicks, the background hide collider and both tab buttons are wired here once, so
        /// repeated Show calls add no duplicate handlers.
        /// </summary>
        private void Start()
        {
            UIEventListener.Get(AirCrashObject).onClick += ShowAirCrushDescription;
            UIEventListener.Get(PortalObject).onClick += ShowPortalDescription;
            UIEventListener.Get(HelicopterObject).onClick += ShowHelicopterDescription;
            UIEventListener.Get(DeadMenObject).onClick += ShowDeadMenDescription;
            UIEventListener.Get(BunkerObject).onClick += ShowBunkerDescription;
            UIEventListener.Get(HideCollider.gameObject).onClick += HideColliderClick;

            UIEventListener.Get(MainCategoryButton).onClick += OnMainCategoryClick;
            UIEventListener.Get(HelpCategoryButton).onClick += OnHelpCategoryClick;
        }

        public void Show(GameManager gameManager)
        {
            _gameManager = gameManager;
            // Reset on every opening, so a panel last closed on the help tab reopens on the main
            // tab.
            _currentCategory = DiaryCategory.Main;
            IsShowing = true;
            gameObject.SetActive(true);
            // The air crash entry is always available and is also the page selected below, so the
            // description label never starts on a hidden entry.
            AirCrashObject.SetActive(true);
            // Portal and helicopter entries depend on stored preference flags read with a default
            // of 0, while the last two entries depend on live player state.
            PortalObject.SetActive(PlayerPrefbsManager.IsTrue("DiaryPortal", 0));
            HelicopterObject.SetActive(PlayerPrefbsManager.IsTrue("DiaryHelicopter", 0));
            DeadMenObject.SetActive(_gameManager.Player.SearchDeadMen);
            BunkerObject.SetActive(_gameManager.Player.PetsManager.PetUnlocked);

            // Entries were just switched on or off, so the grid has to lay out its children again
            // before it is seen.
            MenuGrid.Reposition();
            SelectCategory(_currentCategory);
            SelectPage(DiaryPage.AirCrash);
        }

        private void OnMainCategoryClick(GameObject go)
        {
            SelectCategory(DiaryCategory.Main);
        }

        private void OnHelpCategoryClick(GameObject go)
        {
            SelectCategory(DiaryCategory.Help);
        }

        /// <summary>
        /// Drives both tabs from one value: one highlight sprite and one content object are active,
        /// and the shared description label is hidden on the help tab so main-tab text does not
        /// show over the help content.
        /// </summary>
        private void SelectCategory(DiaryCategory category)
        {
            _currentCategory = category;
            MainCategorySelectedSprite.enabled = _currentCategory == DiaryCategory.Main;
            HelpCategorySelectedSprite.enabled = _currentCategory == DiaryCategory.Help;

            MenuObject.SetActive(_currentCategory == DiaryCategory.Main);
            HelpObject.SetActive(_currentCategory == DiaryCategory.Help);

            DescriptionLabel.enabled = _currentCategory == DiaryCategory.Main;
        }

        public void Hide()
        {
            IsShowing = false;
            gameObject.SetActive(false);

            // _gameManager is only null before the first Show.
            if (_gameManager != null)
            {
                _gameManager.SoundManager.PlaySound("close_book");
            }
        }

        private void HideColliderClick(GameObject go)
        {
            Hide();
        }

        /// <summary>
        /// Every check mark is cleared first so at most one is shown; the matching case then
        /// enables its mark and loads its localized description, while Empty sets no mark and
        /// clears the label.
        /// </summary>
        private void SelectPage(DiaryPage page)
        {
            AirCrashCheckSprite.enabled = false;
            PortalCheckSprite.enabled = false;
            HelicopterCheckSprite.enabled = false;
            DeadMenCheckSprite.enabled = false;
            BunkerCheckSprite.enabled = false;

            switch (page)
            {
                case DiaryPage.AirCrash:
                    AirCrashCheckSprite.enabled = true;
                    DescriptionLabel.text = Localization.Get("diary_air_crash_description");
                    break;
                case DiaryPage.Portal:
                    PortalCheckSprite.enabled = true;
                    DescriptionLabel.text = Localization.Get("diary_portal_description");
                    break;
                case DiaryPage.Helicopter:
                    HelicopterCheckSprite.enabled = true;
                    DescriptionLabel.text = Localization.Get("diary_helicopter_description");
                    break;
                case DiaryPage.DeadMen:
                    DeadMenCheckSprite.enabled = true;
                    DescriptionLabel.text = Localization.Get("diary_ceset_description");
                    break;
                case DiaryPage.Bunker:
                    BunkerCheckSprite.enabled = true;
                    DescriptionLabel.text = Localization.Get("diary_bunker_description");
                    break;
                case DiaryPage.Empty:
                    DescriptionLabel.text = string.Empty;
                    break;
            }
        }

        private void ShowAirCrushDescription(GameObject go)
        {
            SelectPage(DiaryPage.AirCrash);
        }

        private void ShowPortalDescription(GameObject go)
        {
            SelectPage(DiaryPage.Portal);
        }

        private void ShowHelicopterDescription(GameObject go)
        {
            SelectPage(DiaryPage.Helicopter);
        }

        private void ShowDeadMenDescription(GameObject go)
        {
            SelectPage(DiaryPage.DeadMen);
        }

        private void ShowBunkerDescription(GameObject go)
        {
            SelectPage(DiaryPage.Bunker);
        }
    }
}
