using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Agregator of resource spawners
    /// Coroutine InitZones needs to get resources controllers first
    /// Only in after this time, start to spawn stuff
    /// </summary>
    public class ResourceSpawnZonesAgregator : MonoBehaviour {

        private GameManager _gameManager;
        private List<CraftResourseZone> _resourceSpawnZones;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            StartCoroutine(InitZones());
        }

        private IEnumerator InitZones()
        {
            // Only zones on this object and its active children are gathered, and only when Init
            // runs. Zones added later are never initialized.
            _resourceSpawnZones = new List<CraftResourseZone>(GetComponentsInChildren<CraftResourseZone>());

            foreach (var resSpawnZone in _resourceSpawnZones)
            {
                // Each zone gets its own frame, so N zones take N frames before the last one
                // starts spawning.
                resSpawnZone.Init(_gameManager);
                yield return new WaitForEndOfFrame();//better to wait for one frame everytime, as cant reliably controll end of initialization of resource controller.
            }
        }
    }
}
