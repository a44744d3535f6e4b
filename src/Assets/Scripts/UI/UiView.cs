/*
 * The base for in-game windows. Init stores the game manager and marks the view as showing, with
 * movement locked and every side flag cleared. Hideable views toggle their Root on Show and Hide,
 * asking the display manager first when a side flag is set. Non-hideable views are destroyed on
 * Hide.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class UIView : MonoBehaviour
	{
		public GameObject Root;
		protected GameManager GameManager;
		public System.Action OnCloseAction;

		public bool LockMovement { get; protected set; }

		public bool Hideable { get; protected set; }

		public bool IsShowing { get; protected set; }

		public bool LeftSideSingle { get; protected set; }

		public bool RightSideSingle { get; protected set; }
		
		public bool CenterSideSingle { get; protected set; }
		
		public virtual void Init(GameManager gameManager)
		{
			GameManager = gameManager;
			LockMovement = true;
		    IsShowing = true;
		    CenterSideSingle = false;
		    LeftSideSingle = false;
		    RightSideSingle = false;
		}
		
		public virtual bool Show()
		{
			if (Hideable && !IsShowing)
			{
				if (CenterSideSingle || LeftSideSingle || RightSideSingle)
				{
					if (!GameManager.DisplayManager.CanShow(this))
					{
						return false;
					}
				}

				Root.SetActive(true);
				
				IsShowing = true;
			}

			// Returns false only when the display manager refuses. A non-hideable or already
			// showing view returns true without changing anything.
			return true;
		}

		public virtual void Hide()
		{
            // Runs on every Hide, even when the view is already hidden.
            if (OnCloseAction != null)
                OnCloseAction();
			if (Hideable)
			{
				if (IsShowing)
				{
					Root.SetActive(false);
					IsShowing = false;
				}
			}
			else
			{
				Destroy(gameObject);
			}
		}

		// Update is called once per frame
		private void Update () {
		
		}
	}
}
