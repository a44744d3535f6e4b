/*
 * Ties the sky, sun and several colours to the world's day–night cycle, and changes the weather on
 * a timer. Start finds WorldController by object name, plus the controls and view of the object
 * tagged Player. Each frame, Update reads the smooth cycle percent, sets the sky's hour and
 * samples gradients for tree, water and ambient colours. When ChangeWeatherByTime is on, a
 * coroutine waits for a span that depends on the current weather, then asks SkyWeather to change
 * it.
 */
using Assets.Scripts.Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class DayTimeController : MonoBehaviour {
        public Light Sun;

        public Sky SkyController;

        
        public SkyWeather SkyWeatherController;

        public bool ChangeWeatherByTime = true;

        public List<Material> TreesMaterial;

        public Material WaterMaterial;

        public Gradient SunColorGradient;

        public Gradient SunColorGradientWater;

        public Gradient SceneAmbientColor;

        public GameObject SkyboxCamera;

        private WorldController _worldController;

        private FpsControls _playerControls;

        /// <summary>
        /// Used as a 0–1 position in the cycle. Times 24 it gives the sky's hour, so 0.5 is 12.
        /// </summary>
        private float _cyclePercentSmooth;

        private PlayerViewController _playerView;

        private void Start() {
            _worldController = GameObject.Find("WorldController").GetComponent<WorldController>();

            var playerObj = GameObject.FindWithTag("Player");
            if (playerObj != null) {
                _playerControls = playerObj.GetComponent<FpsControls>();
                _playerView = playerObj.GetComponent<PlayerViewController>();
            }

            if (ChangeWeatherByTime) {
                StartCoroutine(ChangeWeather());
            }
        }

        private IEnumerator ChangeWeather() {
            while (true) {
                // The wait is chosen from the weather at the start of each wait. Stormy lasts
                // 120–150 seconds, cloudy 200–300, and anything else 400–600.
                if (SkyWeatherController != null && SkyWeatherController.Type == SkyWeather.WeatherType.Stormy) {
                    yield return new WaitForSeconds(Random.Range(120f, 150f));
                } else if (SkyWeatherController != null && SkyWeatherController.Type == SkyWeather.WeatherType.Cloudy) {
                    yield return new WaitForSeconds(Random.Range(200f, 300f));
                } else {
                    yield return new WaitForSeconds(Random.Range(400f, 600f));
                }

                if (SkyWeatherController != null) {
                    // Passes the player view, which stays null if no Player-tagged object was
                    // found in Start.
                    SkyWeatherController.ChangeWeather(_playerView);
                }
            }
        }

        private void Update() {
            if (_worldController != null) {
                if (_playerControls != null) {
                    // The sun is turned each frame to face the player.
                    Sun.transform.LookAt(_playerControls.transform);

                    if (SkyboxCamera != null) {
                        // The skybox camera copies the pose of the player's camera pivot each
                        // frame.
                        SkyboxCamera.transform.rotation = _playerControls.CameraPivot.transform.rotation;
                        SkyboxCamera.transform.position = _playerControls.CameraPivot.transform.position;
                    }
                }

                _cyclePercentSmooth = _worldController.GetDayNightCycleSmoothPercent();

                SkyController.Cycle.TimeOfDay = _cyclePercentSmooth * 24;

                var color = SunColorGradient.Evaluate(_cyclePercentSmooth);
                foreach (var materialItem in TreesMaterial) {
                    if (materialItem != null) {
                        // Every listed material gets the same colour, so every renderer sharing
                        // one of them changes with it.
                        materialItem.SetColor("_Color", color);
                    }
                }

                if (WaterMaterial != null) {
                    var colorWater = SunColorGradientWater.Evaluate(_cyclePercentSmooth);
                    // Water reflection follows its own gradient, sampled at the same cycle
                    // position.
                    WaterMaterial.SetColor("_ReflectionColor", colorWater);
                }

                if (SceneAmbientColor != null) {
                    var ambientColor = SceneAmbientColor.Evaluate(_cyclePercentSmooth);
                    // Ambient light is set scene-wide through RenderSettings.
                    RenderSettings.ambientLight = ambientColor;
                }
            }
        }

        private void OnDestroy() {
            StopAllCoroutines();
        }
    }
}
