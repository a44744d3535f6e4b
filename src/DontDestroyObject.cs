using UnityEngine;

/// <summary>
/// Keeps its object, the game manager's, alive across scene loads. Going back to the main menu
/// destroys it, so the menu scene starts a fresh one.
/// </summary>
public class DontDestroyObject : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
