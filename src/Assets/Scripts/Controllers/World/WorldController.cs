/*
 * Runs the in-game clock. Each frame it advances _currentCycleTime, wraps it at _fullCycleTime,
 * and derives Hours and Minutes as a fraction of a 24-hour day. Hours index hourly tables for
 * temperature and light, which callers read through the getters. When SendDayCycleToLeaderboard is
 * set, each hour change is counted in PlayerPrefs, and every 24th one adds a day and reports the
 * day total to the leaderboard. When ChangeAmbientIntensity is set, coroutines fade
 * RenderSettings.ambientIntensity down to _nightLight at cycle time 2000 and back up to the
 * starting intensity at 600.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// World time controller
    /// </summary>
    public class WorldController : MonoBehaviour
    {
        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        
        public bool SendDayCycleToLeaderboard;
        public bool ChangeAmbientIntensity;
        public float _fullCycleTime = 50f;
        /// <summary>
        /// Defaults to half of the default 50-second cycle, which is noon: 25 / 50 * 24 gives hour
        /// 12.
        /// </summary>
        public float _currentCycleTime = 25f;//start play on mid.

        private float _currentMinuteInc;
        private float _startAmbientIntensity;

        /// <summary>
        /// One entry per hour from 0 to 23, indexed directly by Hours, so it must keep 24 entries.
        /// </summary>
        private List<int> _dailyTemperatures = new List<int>()
        {8, 7, 6, 6, 5, 5, 6, 10, 13, 17, 20, 23, 26, 28, 27, 26, 26, 25, 24, 22, 19, 16, 14, 10};
        private List<float> _dailyLightIntensity = new List<float>() { 0, 0, 0, 0, 0.3f, 0.5f, 0.6f, 1.2f, 1.4f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.5f, 1.4f, 1.3f, 0.8f, 0.6f, 0.4f, 0.3f, 0.2f };

        void Start()
        {
            // Captured before any fade so SetDay has a daytime level to climb back to.
            _startAmbientIntensity = RenderSettings.ambientIntensity;
            SetCurrentCycleTime(_currentCycleTime);
            StartCoroutine(CheckStartLight());
        }

        void Update()
        {
            IncTime();
        }

        public float GetCurrentTemp()
        {
            return _dailyTemperatures[Hours];
        }

        public float GetCurrentLightIntencity()
        {
            // Blends the current hour's value toward the next hour's value by the minutes,
            // wrapping hour 23 to hour 0. At 7:30 it gives halfway between 0.6 and 1.2, which is
            // 0.9.
            return Mathf.Lerp(_dailyLightIntensity[Hours], _dailyLightIntensity[Hours >= 23 ? 0 : Hours + 1], Minutes / 60f);
        }

        public float GetDayNightCycleSmoothPercent()
        {
            // Fraction of the cycle elapsed, from 0 up to 1.
            return _currentCycleTime / _fullCycleTime;
        }

        private void IncTime()
        {
            // Cycle time advances twice as fast outside the range 800 to 1800.
            if (_currentCycleTime > 1800 || _currentCycleTime < 800)
                _currentCycleTime += Time.deltaTime * 2;
            else
                _currentCycleTime += Time.deltaTime;
            
            // Subtracts rather than resets, so time left over past the end carries into the new
            // cycle.
            if (_currentCycleTime > _fullCycleTime)
                _currentCycleTime = _currentCycleTime - _fullCycleTime;

            SetAmbientintensity();

            float normTime = _currentCycleTime / _fullCycleTime;//normalize smoothScale

            // With the 50-second cycle at time 37.5, norm is 0.75, and 0.75 * 24 = 18, so Hours
            // becomes 18.
            int calcTime = Mathf.FloorToInt(normTime * 24);
            if (Hours != calcTime)
            {
                Hours = calcTime;

                if (SendDayCycleToLeaderboard)
                {
                    // The counter advances once per hour change seen by this controller. At 24 it
                    // resets to 0, and the persistent day count grows by one.
                    int currentHour = PlayerPrefs.GetInt("CurrentHouse", 0) + 1;
                    PlayerPrefs.SetInt("CurrentHouse", currentHour);

                    if (currentHour == 24)
                    {
                        PlayerPrefs.SetInt("CurrentHouse", 0);
                        PlayerPrefs.SetInt("AmountDaysOnIslands", PlayerPrefs.GetInt("AmountDaysOnIslands", 0) + 1);
                        Achievements.ChangeAmountDays(PlayerPrefs.GetInt("AmountDaysOnIslands"));
                    }
                }
            }
            // Minutes within the hour. At norm 0.76, 0.76 * 1440 = 1094.4, floored to 1094, minus
            // 18 * 60 gives 14.
            Minutes = Mathf.FloorToInt(normTime * 24 * 60) - Hours * 60;
        }

        private IEnumerator CheckStartLight()
        {
            // After one second, if the clock already stands in the night span, the night light is
            // applied at once, since the fades only start when cycle time passes through exactly
            // 600 or 2000.
            yield return new WaitForSeconds(1f);
            if(ChangeAmbientIntensity)
                if(_currentCycleTime > 2000 || _currentCycleTime < 600)
                    RenderSettings.ambientIntensity = _nightLight;
        }

        private void SetAmbientintensity()
        {
            if (ChangeAmbientIntensity == false)
            {
                return;
            }

            // Casting to int matches the whole second 2000 over several frames; the start flag
            // keeps a second fade from starting while one is running.
            if ((int)_currentCycleTime == 2000 && startSetNight == false)
                StartCoroutine(SetNight());

            if ((int)_currentCycleTime == 600 && startSetDay == false)
                StartCoroutine(SetDay());
        } 

        private bool startSetNight = false;

        /// <summary>
        /// Set value of light for night time
        /// </summary>
        private IEnumerator SetNight()
        {
            startSetNight = true;
            float intensity = RenderSettings.ambientIntensity;
            // Steps down by 0.001 per wait of _nightLight seconds and clamps at _nightLight; the
            // loop ends one step after reaching it.
            while (intensity >= _nightLight)
            {
                intensity -=  0.001f;
                RenderSettings.ambientIntensity = intensity > _nightLight ? intensity : _nightLight;
                Debug.LogError(RenderSettings.ambientIntensity);
                yield return new WaitForSeconds(_nightLight);
            }
            startSetNight = false;
        }

        private bool startSetDay = false;

        /// <summary>
        /// Set value of light for day time
        /// </summary>
        private IEnumerator SetDay()
        {
            startSetDay = true;
            float intensity = _nightLight;
            // Starts from _nightLight whatever the current intensity is and climbs by 0.001 per
            // step. With a start intensity of 1.0 that is 800 steps of 0.2 seconds.
            while (intensity <= _startAmbientIntensity)
            { 
                intensity += 0.001f;
                RenderSettings.ambientIntensity = intensity < _startAmbientIntensity ? intensity : _startAmbientIntensity;
                yield return new WaitForSeconds(_nightLight);
            }
            startSetDay = false;
        }

        private float _nightLight = 0.2f;

        public float GetCurrentCycleTime()
        {
            return _currentCycleTime;
        }

        public void SetCurrentCycleTime(float time)
        {
            _currentCycleTime = time;
            // The modulo lets times beyond one cycle still map to an hour; Minutes is left for the
            // next IncTime.
            Hours = Mathf.FloorToInt(time % _fullCycleTime / _fullCycleTime * 24);
        }

        public float GetFullCycleTime()
        {
            return _fullCycleTime;
        }
    }
}
