/*
 * After 0.8 seconds, instantiates each prefab in Zones in list order, one per frame, so zone setup
 * is spread over several frames.
 */
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HabibatZonesController : MonoBehaviour
{
    public List<GameObject> Zones;

    private void Start()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.8f);
        foreach (var zone in Zones) {
            Instantiate(zone);

            yield return new WaitForEndOfFrame();
        }
    }
}
