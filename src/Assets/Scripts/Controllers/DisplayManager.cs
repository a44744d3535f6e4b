using System.Collections.Generic;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	/// <summary>
	/// Opens the game's views under the UI root and keeps one shown view on each side of the
	/// screen: a view marked single for the left, right or centre cannot show while another
	/// shown view holds that side.
	/// </summary>
	public class DisplayManager : MonoBehaviour
	{
		public UIRoot UIRoot { get; private set; }

		private GameManager _gameManager;
		private readonly List<UIView> _views = new List<UIView>();

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			UIRoot = UIRoot.list.Count > 0 ? UIRoot.list[0] : FindObjectOfType<UIRoot>();
		}

		public UIView ShowView(string resourcePath)
		{
			return ShowView(Resources.Load<GameObject>(resourcePath));
		}

		/// <summary>
		/// The view is made a child of parent, or of the UI root when parent is null.
		/// </summary>
		public UIView ShowView(GameObject prefab, GameObject parent = null)
		{
			var viewObject = NGUITools.AddChild(parent != null ? parent : UIRoot.gameObject, prefab);
			var view = viewObject.GetComponent<UIView>();
			_views.RemoveAll(v => v == null);
			_views.Add(view);
			return view;
		}

		public bool CanShow(UIView view)
		{
			foreach (var other in _views)
			{
				if (other == null || other == view || !other.IsShowing)
					continue;
				if ((view.LeftSideSingle && other.LeftSideSingle)
				    || (view.RightSideSingle && other.RightSideSingle)
				    || (view.CenterSideSingle && other.CenterSideSingle))
				{
					return false;
				}
			}
			return true;
		}
	}
}
