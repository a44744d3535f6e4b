using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

/// <summary>
/// The boat at the island's shore: Use opens the boat panel, which sails to IslandName.
/// </summary>
public class BoatInteractive : MonoBehaviour, IBaseInteractive {
	public GameObject BoatPanel;
	public string IslandName;

	private BoatPanel _boatPanel;

	public string IsNotUsingLocalization { get { return null; } }

	public bool IsUsing()
	{
		return true;
	}

	public void Hide()
	{
	}

	public bool Use()
	{
		_boatPanel.Show();
		return true;
	}

	void Start() {
		StartCoroutine(Init());
	}

	/// <summary>
	/// Waits, like the portal, until the island's start has made the display manager.
	/// </summary>
	private IEnumerator Init()
	{
		yield return new WaitForSeconds(1.5f);
		var gameManager = FindObjectOfType<GameManager>();
		_boatPanel = gameManager.DisplayManager.ShowView(BoatPanel, null) as BoatPanel;
		_boatPanel.Init(gameManager);
		_boatPanel.SetIsland(IslandName);
		_boatPanel.Hide();
	}
}
