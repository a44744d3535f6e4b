using UnityEngine;
using Assets.Scripts.Models.Items;

/// <summary>
/// Tags a GameObject with a ConstructionObjectType value set in the inspector.
/// </summary>
public class ConstructionObjectPlaceController : MonoBehaviour
{
    public ConstructionObjectType ConstrObjType;
}
