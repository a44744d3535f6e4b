/*
 * When Attack is called, plays the assigned Animation's default clip.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class ColtController : MonoBehaviour
	{
		public GameObject ShootEffect;
		public Animation Animation;

		// Use this for initialization
		void Start ()
		{
		}

		public void Attack ()
		{
			Animation.Play ();
		}
	}
}
