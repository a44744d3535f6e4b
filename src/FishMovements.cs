/*
 * Makes a fish wander around its spawn point. It swims at a random speed toward a random target
 * within maxDist at its starting height, picks a new target and speed on arrival, and after a
 * collision aims back along the contact normal.
 */
using UnityEngine;

public class FishMovements : MonoBehaviour
{
    // ReSharper disable once InconsistentNaming
    public Vector3 startingPoint;
    public float maxDist;
    public Vector3 rndShift;

    public Vector2 SpeedRand = new Vector2(1f, 3f);
    private float _speed;

    void Start ()
	{
		startingPoint = transform.position;

        rndShift = startingPoint + maxDist*Random.insideUnitSphere;
	    rndShift.y = startingPoint.y;

	    _speed = Random.Range(SpeedRand.x, SpeedRand.y);
	}

	void Update ()
	{
	    // Coming within 0.1 units counts as arrival; turning is eased with Lerp by deltaTime, so
	    // rotation lags behind the straight-line movement.
	    if (Vector3.Distance(transform.position, rndShift) > 0.1f)
	    {
	        transform.position = Vector3.MoveTowards(transform.position, rndShift, Time.deltaTime*_speed);
	        var targetRotation = Quaternion.LookRotation(rndShift - transform.position);
	        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
	    }
	    else
	    {
	        rndShift = startingPoint + maxDist * Random.insideUnitSphere;
	        rndShift.y = startingPoint.y;
            _speed = Random.Range(SpeedRand.x, SpeedRand.y);
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        foreach (var point in collision.contacts)
        {
            // With several contacts only the last normal is kept; the target lies maxDist from the
            // start along that normal, flattened to the start height.
            rndShift = startingPoint + maxDist * point.normal;
            rndShift.y = startingPoint.y;
        }
    }
}
