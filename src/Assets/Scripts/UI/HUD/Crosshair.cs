using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
	/// <summary>
	/// The aiming mark in the middle of the HUD.
	/// </summary>
	public class Crosshair : MonoBehaviour
	{
	}
}
