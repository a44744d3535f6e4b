/*
 * On wake, turns off every camera in Cameras and then turns on one chosen at random, so the list
 * must not be empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class BackgroundCameraSelector : MonoBehaviour
	{
		public List<GameObject> Cameras;

		void Awake() {
			foreach (var camera in Cameras) {
				camera.SetActive(false);
			}
			Cameras[Random.Range(0, Cameras.Count)].SetActive (true);
		}
	}
}
