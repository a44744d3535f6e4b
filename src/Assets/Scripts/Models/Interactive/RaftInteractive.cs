/*
 * A raft that shows a RaftPanel when used. If it starts above water, it pins itself just above the
 * water. Start launches the coroutine that builds the panel after the frame ends, and snaps the
 * raft to the water in that same frame. Update then holds the raft at that spot.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.Environment;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
	public class RaftInteractive : MonoBehaviour, IBaseInteractive
	{
		public GameObject RaftPanel;

		private GameManager _gameManager;
		private RaftPanel _raftPanel;
		private Transform _oldParentTransform;
		private Vector3 StartPosition;
		private bool _onWater;

		public string IsNotUsingLocalization
		{
			get { return "need_map"; }
		}

		void Start()
		{
			StartCoroutine(Init());
			SetPosition();
		}

		/// <summary>
		/// The panel exists only after the end-of-frame wait, so calling Use earlier finds no
		/// panel.
		/// </summary>
		private IEnumerator Init()
		{
			_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
			yield return new WaitForEndOfFrame();
			_raftPanel = _gameManager.DisplayManager.ShowView(RaftPanel, null) as RaftPanel;
			_raftPanel.Init(_gameManager);
			_raftPanel.Hide();
		}

		public bool IsUsing()
		{
			return true;
		}

		public void Hide()
		{
		}

		public bool Use()
		{
			_raftPanel.Show();
			return true;
		}

		public void SetPosition()
		{
			RaycastHit hit;
			// Casts up to 10 units straight down. A hit on a collider tagged Water fixes the raft
			// 0.4 above that collider's transform height. Otherwise gravity is turned on and the
			// raft falls.
			Physics.Raycast(this.transform.position, -Vector3.up, out hit, 10f);
			if (hit.collider != null && hit.collider.gameObject.tag == "Water")
			{
				_onWater = true;
				StartPosition = new Vector3(transform.position.x, hit.collider.transform.position.y + 0.4f, transform.position.z);
				transform.position = StartPosition;
			}
			else
				GetComponent<Rigidbody>().useGravity = true;
		}

		void Update()
		{
			// Any drift while on water is undone every frame.
			if (_onWater && transform.position != StartPosition)
				transform.position = StartPosition;
		}
	}
}
