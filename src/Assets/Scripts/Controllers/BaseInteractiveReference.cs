/*
 * Stands in for another object's IBaseInteractive component. Use, IsUsing and
 * IsNotUsingLocalization pass through to the component on MainInteractiveObject, which is looked
 * up again on every call. Hide does nothing.
 */
using UnityEngine;
using Assets.Scripts.Models.Interactive;

namespace Assets.Scripts.Controllers
{
	public class BaseInteractiveReference :  MonoBehaviour, IBaseInteractive
	{
		public GameObject MainInteractiveObject;

		public string IsNotUsingLocalization
		{
			get
			{
				return MainInteractiveObject.GetComponent<IBaseInteractive>().IsNotUsingLocalization;
			}
		}
		public bool Use()
		{
			var mainInteractive = MainInteractiveObject.GetComponent<IBaseInteractive>();
			// If the target has no such component, this logs an error and returns false instead of
			// throwing.
			if (mainInteractive != null)
			{
				return mainInteractive.Use();
			}
			else
			{
				Debug.LogError("Main interactive object not found");
				return false;
			}
		}

		public bool IsUsing()
		{
			var mainInteractive = MainInteractiveObject.GetComponent<IBaseInteractive>();
			if (mainInteractive != null)
			{
				return mainInteractive.IsUsing();
			}
			else
			{
				Debug.LogError("Main interactive object not found");
				return false;
			}
		}

		public void Hide()
		{ }
	}
}
