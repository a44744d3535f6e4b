using UnityEngine;
using Assets.Scripts.Models.Items;

/// <summary>
/// Stores a reference to another GameObject in its DestructibleObj field.
/// </summary>
public class DestructibleObjReference : MonoBehaviour
{
    public GameObject DestructibleObj;
}
