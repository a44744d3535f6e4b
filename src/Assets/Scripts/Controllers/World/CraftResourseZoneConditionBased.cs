/*
 * A resource zone that delays spawning until save progress and its condition list exist, checking
 * once a second. If the named condition exists and its state equals Value, AppearPercent is
 * replaced by ConditionBasedAppearPercent. Otherwise the inherited percent is kept, and the base
 * spawn runs in both cases.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
public class CraftResourseZoneConditionBased : CraftResourseZone {
    public string Condition;
    public bool Value;
    public float ConditionBasedAppearPercent;
    
        protected override void SpawnResources() {
            StartCoroutine(DelayedSpawnResouces());
        }

        IEnumerator DelayedSpawnResouces () {
            while (_gameManager.SaveLoadManager == null || _gameManager.SaveLoadManager.CurrentProgress == null || _gameManager.SaveLoadManager.CurrentProgress.Conditions == null)
            {
                yield return new WaitForSeconds (1);
            }

            if (_gameManager.SaveLoadManager.IsConditionExist(Condition) && _gameManager.SaveLoadManager.GetConditionState(Condition) == Value) {
                AppearPercent = ConditionBasedAppearPercent;
            }

            base.SpawnResources ();
        }
    }
}
