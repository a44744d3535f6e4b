/*
 * Flies a UFO from its start position to a random target point at a set moment of the world's
 * cycle, hovers there with its light on, then returns and hides. Update checks
 * WorldController._currentCycleTime each frame and rolls once when its truncated value reaches
 * ScanStartTime. A passing roll starts the StartScanning coroutine. _isScanning blocks new rolls
 * until the flight ends. _scanTimeRolled stops a roll from repeating over the many frames that
 * share the same truncated value.
 */
using Assets.Scripts.Controllers.World;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers {
    public class UfoController : MonoBehaviour {
        public GameObject UfoObject;

        public WorldController WorldController;

        public int ScanStartTime;

        /// <summary>
        /// Percent threshold, compared with &lt;= in Update.
        /// </summary>
        public int AppearPobably = 50;

        /// <summary>
        /// Distance per second; each frame moves Speed times Time.deltaTime.
        /// </summary>
        public float Speed;

        /// <summary>
        /// One point is picked at random for each scan, so the list needs at least one entry when a
        /// scan starts.
        /// </summary>
        public List<Transform> TragetPoints;

        public Light Light;
        
        private bool _isScanning;

        private bool _scanTimeRolled;

        private Transform _currentTargetPosition;

        /// <summary>
        /// Home position captured in Start; every flight ends back here.
        /// </summary>
        private Vector3 _startPosition;

        // Use this for initialization
        void Start() {
            _startPosition = transform.position;
            Light.enabled = false;
            UfoObject.SetActive(false);
        }

        IEnumerator StartScanning() {
            UfoObject.SetActive(true);
            _currentTargetPosition = TragetPoints[Random.Range(0, TragetPoints.Count)];
            // MoveTowards clamps to the target, so with a positive Speed the position ends equal
            // to it and the loop exits.
            while (transform.position != _currentTargetPosition.position) {
                transform.position = Vector3.MoveTowards(transform.position, _currentTargetPosition.position, Speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            // Hovers over the target point for 10 seconds, its light on.
            Light.enabled = true;
            yield return new WaitForSeconds(10);
            Light.enabled = false;
            while (transform.position != _startPosition) {
                transform.position = Vector3.MoveTowards(transform.position, _startPosition, Speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            UfoObject.SetActive(false);
            _isScanning = false;
        }

        // Update is called once per frame
        void Update() {
            // One roll each time the truncated time comes to ScanStartTime. Random.Range(0, 100)
            // gives 0–99, so a value of 50 passes 51 times in 100.
            var atScanTime = (int)WorldController._currentCycleTime == ScanStartTime;
            if (atScanTime && !_scanTimeRolled && !_isScanning && Random.Range(0, 100) <= AppearPobably) {
                _isScanning = true;
                // Clears any running flight so only one scan coroutine runs at a time.
                StopAllCoroutines();
                StartCoroutine(StartScanning());
            }
            // Remembers this frame's state, so a roll happens only on the first frame the time
            // matches.
            _scanTimeRolled = atScanTime;
        }

        private void OnDestroy() {
            StopAllCoroutines();
        }
    }
}
