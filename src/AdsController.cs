/*
 * Turns a click on this object into a rewarded ad. Start labels the reward and hooks the click,
 * and ShowRewardedAd plays an ad only when one is ready. A finished ad runs the callback given to
 * Init and logs an analytics event.
 */
using System;
using UnityEngine;
using Assets.Scripts.Controllers;
using UnityEngine.Advertisements;


public class AdsController : MonoBehaviour {

    public UILabel RewardLabel;
    public int Reward;
    
    private GameManager _gameManager;
    
    private Action _onFinished;

    private void Start() {
        if (RewardLabel != null) {
            // For example, a Reward of 25 shows "+25".
            RewardLabel.text = "+" + Reward;
        }
        
        UIEventListener.Get(gameObject).onClick += OnAdsClick;
    }

    public void Init(GameManager gameManager, Action onFinished = null) {
        _gameManager = gameManager;
        _onFinished = onFinished;
    }

    private void OnAdsClick(GameObject go) {
        ShowRewardedAd();
    }
    
    public void ShowRewardedAd() {
        
        if (Advertisement.IsReady()) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(null, options);
        }
    }

    /// <summary>
    /// Skipped and failed results do nothing. A finished ad needs Init to have run first, because
    /// it logs through the game manager.
    /// </summary>
    private void HandleShowResult(ShowResult result) {
        
        switch (result) {
            case ShowResult.Finished:
                if (_onFinished != null) {
                    _onFinished();
                }
                _gameManager.Analytics.LogEvent("ADS",  " Unity ADS finished", "Unity ADS finished", 1);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
