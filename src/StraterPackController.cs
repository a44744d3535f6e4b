/*
 * Sets up the starter pack button shortly after the scene starts. It deactivates itself when the
 * starter_pack pref is at least 1, and stops without wiring anything when the game manager reports
 * hack tools. Otherwise it creates, initializes and hides the offer view before hooking the open
 * button.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using UnityEngine;

public class StraterPackController : MonoBehaviour
{
	public GameObject OpenButton;
	public GameObject StarterPackViewPrefab;

	private GameManager _gameManager;

	private StarterPackPanel _starterPackView;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Init());
	}


	IEnumerator Init()
	{
		if (PlayerPrefs.GetInt("starter_pack", 0) >= 1)
		{
			// if user already buy pack
			gameObject.SetActive(false);
			yield break;
		}
		
		_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();

        if (_gameManager.HasHackTools)
            yield break;
		
		yield return new WaitForSeconds(0.2f);
		_starterPackView = _gameManager.DisplayManager.ShowView(StarterPackViewPrefab) as StarterPackPanel;
		yield return new WaitForEndOfFrame();
		_starterPackView.Init(_gameManager);
		_starterPackView.Hide();
		
		// Subscribed last, so a click can only reach OpenDialog after _starterPackView exists and
		// is initialized.
		UIEventListener.Get(OpenButton).onClick += OpenDialog;
	}

    void OnMarketPurchase(string itemId)
    {
        switch (itemId)
        {
            case "starter_pack":
                gameObject.SetActive(false);
                break;
        }
    }


	void OpenDialog(GameObject go)
	{
		_starterPackView.Show();
	}
}
