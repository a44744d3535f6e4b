// Stand-in for A* Pathfinding's AIPath: moves its object straight towards target at speed and calls
// OnTargetReached once on arrival.
using UnityEngine;

public class AIPath : MonoBehaviour
{
    public Transform target;
    public float speed = 3;
    public bool canMove = true;
    public float endReachedDistance = 0.2f;
    protected bool targetReached;
    private Transform _lastTarget;

    protected virtual void Start() { }

    public virtual void Update()
    {
        if (target != _lastTarget)
        {
            _lastTarget = target;
            targetReached = false;
        }
        if (target == null || !canMove)
        {
            return;
        }
        var to = target.position;
        var dir = to - transform.position;
        if (dir.magnitude > endReachedDistance)
        {
            transform.position = Vector3.MoveTowards(transform.position, to, speed * Time.deltaTime);
            var flat = new Vector3(dir.x, 0, dir.z);
            if (flat.sqrMagnitude > 0)
            {
                // Faces the move direction at once; A*'s AIPath turns towards it gradually at its
                // turning speed.
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
        if (!targetReached && (to - transform.position).magnitude <= endReachedDistance)
        {
            targetReached = true;
            OnTargetReached();
        }
    }

    public virtual void OnTargetReached() { }
}
