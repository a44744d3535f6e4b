using System.Collections;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using UnityEngine;
using Assets.Scripts.Models.Interactive;

/// <summary>
/// Opens a portal panel for IslandName unless the AnotherPlayerIslands preference is set.
/// </summary>
public class PortalInteractive : MonoBehaviour, IBaseInteractive {
	public GameObject PortalPanel;
    public string IslandName;
	private GameManager _gameManager;

	private PortalPanel _portalPanel;
	public string IsNotUsingLocalization { get { return "cant_use_on_other_island"; } }

	public bool IsUsing()
	{
		return true;
	}

	public void Hide()
	{
	}

	public bool Use()
	{
		// While visiting another player's island, use is refused, and IsNotUsingLocalization
		// supplies the message key.
		if(PlayerPrefbsManager.IsTrue("AnotherPlayerIslands", 0)){
			return false;
		}
		// The panel comes only after Init's wait; before then a use does nothing.
		if (_portalPanel == null)
			return true;
		_portalPanel.Show();
		return true;
	}
	

	void Start() {
		StartCoroutine(Init());
    }
    
    /// <summary>
    /// The panel is built after a delay and an end-of-frame wait, so Use before then does
    /// nothing.
    /// </summary>
    private IEnumerator Init()
    {	
        yield return new WaitForSeconds(1.5f);
		_gameManager = FindObjectOfType<GameManager>();
        yield return new WaitForEndOfFrame();
        _portalPanel = _gameManager.DisplayManager.ShowView(this.PortalPanel, null) as PortalPanel;
		_portalPanel.Init(_gameManager);
        _portalPanel.SetIsland(IslandName);
        _portalPanel.Hide();
	}
}
