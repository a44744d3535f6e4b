/*
 * An empty MonoBehaviour: Start and Update do nothing.
 */
using UnityEngine;

public class ConstructionFoundationTemplateController : MonoBehaviour
{
    void Start ()
    {
    }
	
    void Update ()
    {
    }
}
