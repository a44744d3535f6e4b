using UnityEngine;

public class Rotate : MonoBehaviour
{
	Vector3 angle;

	// Use this for initialization
	void Start ()
	{
		// Keeps its own angle, since reading eulerAngles back can return different values.
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// 100 degrees per second whatever the frame rate, e.g. 2 degrees a frame at 50 fps.
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
