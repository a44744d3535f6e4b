using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
	/// <summary>
	/// A door that swings open and shut on its hinge when used. A C4 charge placed on it blows it
	/// away: the charge (and its twin on the other side, if any) shows, ticks, and the door is
	/// destroyed.
	/// </summary>
	public class RotatedDoor : MonoBehaviour, IBaseInteractive
	{
		public GameObject DoorMesh;
		public C4Controller C4;
		public GameObject SecondC4;
		public float OpenAngle = 90f;
		public float OpenSpeed = 4f;

		public bool C4Placed { get; private set; }

		private bool _isOpen;
		private Quaternion _closedRotation;

		public string IsNotUsingLocalization
		{
			get { return null; }
		}

		private void Awake()
		{
			_closedRotation = transform.localRotation;
		}

		private void Update()
		{
			var target = _isOpen ? _closedRotation * Quaternion.Euler(0f, OpenAngle, 0f) : _closedRotation;
			transform.localRotation = Quaternion.Lerp(transform.localRotation, target, OpenSpeed * Time.deltaTime);
		}

		public bool Use()
		{
			_isOpen = !_isOpen;
			return true;
		}

		public bool IsUsing()
		{
			return _isOpen;
		}

		public void Hide()
		{
		}

		/// <summary>
		/// Only one charge goes on a door.
		/// </summary>
		public void PlaceC4()
		{
			if (C4Placed)
				return;
			C4Placed = true;
			C4.gameObject.SetActive(true);
			if (SecondC4 != null)
				SecondC4.SetActive(true);
			StartCoroutine(C4.Explose(gameObject, DoorMesh, SecondC4));
		}
	}
}
