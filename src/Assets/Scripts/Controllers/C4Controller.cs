/*
 * Runs a C4 explosion as a coroutine that the caller must start. It plays a ticking sound for
 * eight seconds, then shows the explosion effect and sound, then hides the door mesh, this charge
 * and an optional second charge.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Controllers
{
	public class C4Controller : MonoBehaviour
	{
		public AudioSource AudioSource;
		public AudioClip TickClip;
		public AudioClip ExplosionClip;
		public GameObject ExplosionPrefab;
		public GameObject MeshObject;

		public IEnumerator Explose(GameObject doorObject, GameObject doorMeshObject, GameObject secondC4)
		{

			AudioSource.clip = TickClip;
			AudioSource.Play ();
			yield return new WaitForSeconds(8f);
			
			var explosion = Instantiate (ExplosionPrefab);
			explosion.transform.position = transform.position;
			explosion.transform.rotation = Quaternion.identity;
			AudioSource.clip = ExplosionClip;
			AudioSource.Play ();
			yield return new WaitForSeconds(0.3f);

			doorMeshObject.SetActive (false);
			MeshObject.SetActive (false);

			if (secondC4 != null) {
				secondC4.SetActive(false);
			}

			// The effect and the door object are destroyed one second later, 9.3 seconds after the
			// start.
			yield return new WaitForSeconds(1f);
			Destroy (explosion);
			Destroy (doorObject);
		}
	}
}
