/*
 * Moves an arrow along the direction passed to Shoot and destroys it three seconds later.
 */
using UnityEngine;
using System.Collections;

public class ArrowController : MonoBehaviour
{
	public Rigidbody Rb;
	private bool _isShoot;
	private Vector3 _direction;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (_isShoot)
		{
			// The step is per frame and not scaled by time, so a unit direction moves 0.05 units
			// each frame.
			transform.position += _direction * 0.05f;
		}
	}

	public void Shoot(Vector3 direction)
	{
		_direction = direction;
		_isShoot = true;
		StartCoroutine(DelayDestroy());
	}

	private IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
	}
}
