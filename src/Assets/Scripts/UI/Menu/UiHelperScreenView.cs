/*
 * Paged help screen that cycles through a fixed list of topic keys, showing the sprite help_image_
 * plus the key and the localized text help_description_ plus the key. Prev and Next wrap around at
 * both ends. While open it locks player movement, and on close it unlocks only if it was the one
 * that set the lock.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.Menu
{
    public class UiHelperScreenView : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject PrevButton;
        public GameObject NextButton;
        public UISprite IconSprite;
        public UILabel DescriptionLabel;

        private List<string> _helpersList;
        private int _helperIndex;
        /// <summary>
        /// True only when this view set the lock itself, so closing never releases a lock that was
        /// already held when the screen opened.
        /// </summary>
        private bool _playerLock;
        /// <summary>
        /// Sprite height taken from the prefab before any image is set, so every help image is
        /// scaled to this same height.
        /// </summary>
        private int _startImageHeight;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(PrevButton).onClick += PrevButtonClicked;
            UIEventListener.Get(NextButton).onClick += NextButtonClicked;

            _startImageHeight = IconSprite.height;
            _helpersList = new List<string> { "base_resources", "resource_mining", "weapon_craft", "cloth", "player_stats",
            "inventory", "well", "campfire", "furnace", "ore", "building_construction"};
            _helperIndex = 0;
            RefreshHelperInfo();
            if (!gameManager.Player.MoveController.Locked)
            {
                GameManager.Player.MoveController.Locked = true;
                _playerLock = true;
            }
        }

        private void PrevButtonClicked(GameObject go)
        {
            _helperIndex--;
            if (_helperIndex < 0)
            {
                // Wraps from the first topic to the last: with eleven keys, index 0 becomes 10.
                _helperIndex = _helpersList.Count - 1;
            }
            RefreshHelperInfo();
        }

        private void NextButtonClicked(GameObject go)
        {
            _helperIndex++;
            if (_helperIndex >= _helpersList.Count)
            {
                // With eleven keys, index 10 plus one gives 11, which wraps to 0.
                _helperIndex = 0;
            }
            RefreshHelperInfo();
        }

        private void RefreshHelperInfo()
        {
            IconSprite.spriteName = "help_image_" + _helpersList[_helperIndex];
            DescriptionLabel.text = Localization.Get("help_description_" + _helpersList[_helperIndex]);
            GameHelper.SetSpriteSizeByHeight(IconSprite, _startImageHeight);
        }

        private void CloseWindow(GameObject go)
        {
            if (_playerLock)
            {
                GameManager.Player.MoveController.Locked = false;
            }
            Destroy(gameObject);
        }
    }
}
