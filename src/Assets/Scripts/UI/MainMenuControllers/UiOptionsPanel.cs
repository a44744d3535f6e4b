/*
 * Builds the options screen and keeps its settings in PlayerPrefs. Init wires the category tabs
 * and buttons, puts one slider prefab per setting into the video, audio and control grids, and
 * shows the video tab. It then calls InitSettings, which loads each stored value, writes a default
 * when the value is missing, and sets the matching slider. Slider positions are normalized to
 * 0..1, and only video quality is mapped back to an integer level. Nothing is written until Save
 * calls WriteSettings. The zombie checkbox is the exception and saves on every click.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiOptionsPanel : UiMenuPanel
    {
        public UiMenuButton VideoCatButton;
        public UiMenuButton AudioCatButton;
        public UiMenuButton ControlsCatButton;
        public UiMenuButton OtherCatButton;
        public GameObject LoadFromServerButton;

        public UILabel UserSaveIdLabel;

        public UIGrid VideoOptGrid;
        public UIGrid AudioOptGrid;
        public UIGrid ControlOptGrid;
        public UIGrid OtherOptGrid;

        public UiMenuButton SaveButton;
        public UiMenuButton BackButton;
        public UISprite ZombieHunterCheckBox;
        public GameObject ZombieHunterObject;

        #region VideoOpt
        /// <summary>
        /// These sliders are created in Init from the shared prefab. InitSettings and WriteSettings
        /// both read their scroll bars, so Init must run before either.
        /// </summary>
        private UiMenuSlider _videoQuality;
        private UiMenuSlider _drawDistance;
        #endregion

        #region AudioOpt
        private UiMenuSlider _musicVolume;
        private UiMenuSlider _soundVolume;
        #endregion

        #region ControlOpt
        private UiMenuSlider _controlSensivity;
        #endregion

        /// <summary>
        /// Filled by InitSettings. Apart from the quality level, WriteSettings stores the slider
        /// positions directly and does not use these fields.
        /// </summary>
        private int _videoQualityValue;
        private float _drawDistanceValue;
        private float _musicVolumeValue;
        private float _soundVolumeValue;
        private float _controlSensivityValue;
        // Use this for initialization

        void Start()
        {
            // Each call to Init adds another set of sliders to the grids, so it runs once, here.
            Init();
        }

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);
            // Tab, save and back handlers are set with =, which replaces any earlier handler. The
            // server-load and zombie handlers use +=, so they would stack if Init ran again.
            UIEventListener.Get(VideoCatButton.gameObject).onClick = VideoCatButtonClicked;
            UIEventListener.Get(AudioCatButton.gameObject).onClick = AudioCatButtonClicked;
            UIEventListener.Get(ControlsCatButton.gameObject).onClick = ControlsCatButtonClicked;
            UIEventListener.Get(OtherCatButton.gameObject).onClick = OtherCatButtonClicked;

            UIEventListener.Get(SaveButton.gameObject).onClick = SaveButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
            UIEventListener.Get(LoadFromServerButton).onClick += OnServerLoadClick;
            UIEventListener.Get(ZombieHunterObject).onClick += OnZombieObjectClick;

            // One prefab serves all five sliders. Each AddChild makes a separate instance parented
            // to the given grid.
            var prefab = Resources.Load<GameObject>(SettingsScrollBarPrefabPath);
            _videoQuality = NGUITools.AddChild(VideoOptGrid.gameObject, prefab).GetComponent<UiMenuSlider>();
            // Quality levels are indexed from 0 to names.Length-1, so the step count is the
            // highest index. With six levels, MaxLevel is 5 and each button click moves the bar by
            // 0.2. The other sliders keep the default of 100.
            _videoQuality.MaxLevel = QualitySettings.names.Length - 1;
            _videoQuality.Title.text = Localization.Get("video_options-quality");
            _videoQuality.LeftButtonTitle.text = Localization.Get("ui-low_fast");
            _videoQuality.RightButtonTitle.text = Localization.Get("ui-high_slow");
            _drawDistance = NGUITools.AddChild(VideoOptGrid.gameObject, prefab).GetComponent<UiMenuSlider>();
            _drawDistance.Title.text = Localization.Get("video_options-draw_distance");
            _drawDistance.LeftButtonTitle.text = Localization.Get("ui-min");
            _drawDistance.RightButtonTitle.text = Localization.Get("ui-max");
            
            _musicVolume = NGUITools.AddChild(AudioOptGrid.gameObject, prefab).GetComponent<UiMenuSlider>();
            _musicVolume.Title.text = Localization.Get("audio_options-music_volume");
            _musicVolume.LeftButtonTitle.text = Localization.Get("ui-min");
            _musicVolume.RightButtonTitle.text = Localization.Get("ui-max");
            _soundVolume = NGUITools.AddChild(AudioOptGrid.gameObject, prefab).GetComponent<UiMenuSlider>();
            _soundVolume.Title.text = Localization.Get("audio_options-sound_volume");
            _soundVolume.LeftButtonTitle.text = Localization.Get("ui-min");
            _soundVolume.RightButtonTitle.text = Localization.Get("ui-max");

            _controlSensivity = NGUITools.AddChild(ControlOptGrid.gameObject, prefab).GetComponent<UiMenuSlider>();
            _controlSensivity.Title.text = Localization.Get("control_options-control_sensivity");
            _controlSensivity.LeftButtonTitle.text = Localization.Get("ui-min");
            _controlSensivity.RightButtonTitle.text = Localization.Get("ui-max");

            // Flags the three populated grids to lay out their new children. The other-options
            // grid receives no sliders here.
            VideoOptGrid.repositionNow = true;
            AudioOptGrid.repositionNow = true;
            ControlOptGrid.repositionNow = true;

            // The tab handlers ignore their argument, so null is fine here. This call shows the
            // video grid first and highlights its tab.
            VideoCatButtonClicked(null);

            // GetInt returns 0 for a missing key, so an absent id shows as "ID: 0".
            UserSaveIdLabel.text = "ID: " + PlayerPrefs.GetInt("PlayerSaveId");

            // The sprite's enabled flag is itself the checkbox state. OnZombieObjectClick flips
            // the flag and writes the key in the same step.
            ZombieHunterCheckBox.enabled = PlayerPrefbsManager.IsTrue("SpawnNightHubterZombies", 1);

            // Must come after slider creation, because InitSettings sets each slider's scroll bar.
            InitSettings();
        }

        #region LoadOptions

        /// <summary>
        /// Saves the preference at once, independent of the Save button.
        /// </summary>
        private void OnZombieObjectClick(GameObject go)
        {
            if (ZombieHunterCheckBox.enabled)
            {
                ZombieHunterCheckBox.enabled = false;
                PlayerPrefbsManager.SetFalse("SpawnNightHubterZombies");
            }
            else
            {
                ZombieHunterCheckBox.enabled = true;
                PlayerPrefbsManager.SetTrue("SpawnNightHubterZombies");
            }
        }

        private void OnServerLoadClick(GameObject go)
        {
            // Destroys every menu panel under the first UIRoot and enables the tagged
            // loading-screen panel. It then sets LoadFromServer to 1 and loads the island stored
            // under LastIsland, or SmallIsland when that key is absent.
            var panels = UIRoot.list[0].GetComponentsInChildren<UiMenuPanel>();
            foreach (var panel in panels)
            {
                Destroy(panel.gameObject);
            }
            GameObject.FindWithTag("LoadingScreen").GetComponent<UIPanel>().enabled = true;
            PlayerPrefs.SetInt("LoadFromServer", 1);
            Application.LoadLevel(PlayerPrefs.GetString("LastIsland", "SmallIsland"));
            Hide();
        }

        private void InitSettings()
        {
            // A stored level always wins. A fresh level is chosen only on first run.
            if (PlayerPrefs.HasKey("VideoQualityLevel"))
            {
                _videoQualityValue = PlayerPrefs.GetInt("VideoQualityLevel");
            }
            else
            {
                // Picks a level from device memory in MB and shadow support. Under 600 MB or no
                // shadows gives 0, under 1200 gives 1, under 2200 gives 2, and anything higher
                // keeps the current level. For example, 1024 MB with shadows gives 1. The choice
                // is saved at once, so later runs reuse it.
                if (SystemInfo.systemMemorySize < 600 || !SystemInfo.supportsShadows)
                {
                    _videoQualityValue = 0;
                }
                else if (SystemInfo.systemMemorySize < 1200)
                {
                    _videoQualityValue = 1;
                }
                else if (SystemInfo.systemMemorySize < 2200)
                {
                    _videoQualityValue = 2;
                }
                else
                {
                    _videoQualityValue = QualitySettings.GetQualityLevel();
                }

                PlayerPrefs.SetInt("VideoQualityLevel", _videoQualityValue);
            }
            QualitySettings.SetQualityLevel(_videoQualityValue);
            // Converts the level to a bar position. Level 2 with a highest index of 5 gives 0.4.
            _videoQuality.ScrollBar.value = (float)_videoQualityValue/(QualitySettings.names.Length - 1);

            // The remaining four settings are stored directly as 0..1 slider positions. A missing
            // key defaults to 1, the full end of the slider, and is written back. Dividing by 1f
            // leaves each value unchanged.
            if (PlayerPrefs.HasKey("DrawDistance"))
            {
                _drawDistanceValue = PlayerPrefs.GetFloat("DrawDistance");
            }
            else
            {
                _drawDistanceValue = 1f;
                PlayerPrefs.SetFloat("DrawDistance", _drawDistanceValue);
            }
            _drawDistance.ScrollBar.value = _drawDistanceValue/1f;

            if (PlayerPrefs.HasKey("MusicVolume"))
            {
                _musicVolumeValue = PlayerPrefs.GetFloat("MusicVolume");
            }
            else
            {
                _musicVolumeValue = 1f;
                PlayerPrefs.SetFloat("MusicVolume", _musicVolumeValue);
            }
            _musicVolume.ScrollBar.value = _musicVolumeValue/1f;

            if (PlayerPrefs.HasKey("SoundVolume"))
            {
                _soundVolumeValue = PlayerPrefs.GetFloat("SoundVolume");
            }
            else
            {
                _soundVolumeValue = 1f;
                PlayerPrefs.SetFloat("SoundVolume", _soundVolumeValue);
            }
            _soundVolume.ScrollBar.value = _soundVolumeValue/1f;

            if (PlayerPrefs.HasKey("ControlSensivity"))
            {
                _controlSensivityValue = PlayerPrefs.GetFloat("ControlSensivity");
            }
            else
            {
                _controlSensivityValue = 1f;
                PlayerPrefs.SetFloat("ControlSensivity", _controlSensivityValue);
            }
            _controlSensivity.ScrollBar.value = _controlSensivityValue/1f;
        }

        private void WriteSettings()
        {
            // Maps the bar back to a level by truncation. A position of 0.59 with a highest index
            // of 5 gives 2.95, which is stored as 2. The level is applied at once, while the four
            // floats below are only stored as raw slider positions.
            _videoQualityValue = (int)(_videoQuality.ScrollBar.value * (QualitySettings.names.Length - 1));
            QualitySettings.SetQualityLevel(_videoQualityValue);
            PlayerPrefs.SetInt("VideoQualityLevel", _videoQualityValue);

             
            PlayerPrefs.SetFloat("DrawDistance", _drawDistance.ScrollBar.value);


            PlayerPrefs.SetFloat("MusicVolume", _musicVolume.ScrollBar.value);


            PlayerPrefs.SetFloat("SoundVolume", _soundVolume.ScrollBar.value);


            PlayerPrefs.SetFloat("ControlSensivity", _controlSensivity.ScrollBar.value);
        }
        #endregion

        #region ButtonClick

        /// <summary>
        /// Each tab handler activates exactly one of the four grids and highlights its own button.
        /// The argument is unused.
        /// </summary>
        void VideoCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(true);
            AudioOptGrid.gameObject.SetActive(false);
            ControlOptGrid.gameObject.SetActive(false);
            OtherOptGrid.gameObject.SetActive(false);
            SelectButton(VideoCatButton);
        }

        void AudioCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(false);
            AudioOptGrid.gameObject.SetActive(true);
            ControlOptGrid.gameObject.SetActive(false);
            OtherOptGrid.gameObject.SetActive(false);
            SelectButton(AudioCatButton);
        }

        void ControlsCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(false);
            AudioOptGrid.gameObject.SetActive(false);
            ControlOptGrid.gameObject.SetActive(true);
            OtherOptGrid.gameObject.SetActive(false);
            SelectButton(ControlsCatButton);
        }

        void OtherCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(false);
            AudioOptGrid.gameObject.SetActive(false);
            ControlOptGrid.gameObject.SetActive(false);
            OtherOptGrid.gameObject.SetActive(true);
            SelectButton(OtherCatButton);
        }

        void SaveButtonClicked(GameObject go)
        {
            // Saves without closing the panel, so the user stays on the options screen.
            WriteSettings();
        }

        void BackButtonClicked(GameObject go)
        {
            // The main menu is shown before this panel is destroyed.
            ShowPanel(MainMenuPrefabPath);
            Hide();
        }

        #endregion

        /// <summary>
        /// Greys all four tab labels, then turns the chosen one green. The order matters because
        /// the chosen button is one of the four.
        /// </summary>
        private void SelectButton(UiMenuButton button)
        {
            VideoCatButton.Label.color = Color.grey;
            AudioCatButton.Label.color = Color.grey;
            ControlsCatButton.Label.color = Color.grey;
            OtherCatButton.Label.color = Color.gray;
            button.Label.color = Color.green;
        }
    }
}
