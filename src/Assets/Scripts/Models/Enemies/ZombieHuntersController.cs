/*
 * Spawns hunter enemies from random prefabs at random start points in a loop that wakes every 5 to
 * 15 seconds and re-steers every tracked hunter on each pass. Inside the spawn window it adds at
 * most one hunter per pass, recounts the dead, and aims hunters at the player or, while the player
 * is in a house, sometimes at other targets. Outside the window it sends living hunters to
 * HomeTarget, and their InHomeAction callback drops them from the list. Start needs a
 * WorldController object and a Player-tagged object in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.Enemies
{

    public class ZombieHuntersController : MonoBehaviour
    {

        #region Editor Variables
		public Transform HomeTarget;
		public List<Transform> OtherTargets;

		public List<GameObject> HunterPrefabs;

		public List<Transform> StartPositions;

		public int MaxHunters;

		public bool ByDayCycle;
		public bool ByAmountLivedDays;

		public int GoHomeSpeed = 5;

		public Vector2 SpawnTime;
		#endregion

		#region Object Variables
		WorldController _worldController;

		PlayerViewController _player;

		List<ZombieHunter> _hunters;

		int _amountDiedHunters;
		#endregion

		void Start() 
		{
			_hunters = new List<ZombieHunter>();

			_worldController = GameObject.Find("WorldController").GetComponent<WorldController>();

			_player = GameObject.FindWithTag("Player").GetComponent<PlayerViewController>();

			_amountDiedHunters = 0;

			// The loop starts only when PlayerPrefbsManager.IsTrue reports the
			// SpawnNightHubterZombies setting; otherwise this component never spawns a hunter.
			if(PlayerPrefbsManager.IsTrue("SpawnNightHubterZombies", 1)){
				StartCoroutine(SpawnHunters());
			}

		}

		IEnumerator SpawnHunters() 
		{
			while(true){

				yield return new WaitForSeconds(Random.Range(5.0f, 15.0f));

				// The window wraps past the cycle's end: with SpawnTime (0.75, 0.25), cycle times
				// 0.9 and 0.1 pass and 0.5 fails. With ByDayCycle off, every pass counts as inside
				// the window.
				if(!ByDayCycle || 
				   _worldController != null 
				   && (_worldController._currentCycleTime > SpawnTime.x || _worldController._currentCycleTime < SpawnTime.y)
				   ) {
					int amountLivedDays = PlayerPrefs.GetInt("AmountDaysOnIslands", 1);

					int maxHunters = ByAmountLivedDays ? Mathf.Min(amountLivedDays, MaxHunters) : MaxHunters;

					// Hunters come only on day 1 and on days divisible by 4: with MaxHunters 3,
					// day 8 allows 3 and day 6 allows 0.
					if(ByAmountLivedDays && amountLivedDays != 1 && amountLivedDays % 4 != 0)
						maxHunters = 0;

					// Dead hunters stay in the list, so the allowance grows by the dead count to
					// let them be replaced. A replacement first waits an extra 30 seconds.
					if(_hunters.Count < maxHunters + _amountDiedHunters) {

						if(_hunters.Count >= maxHunters) 
							yield return new WaitForSeconds(30.0f);

						GameObject go = Instantiate(HunterPrefabs[Random.Range(0, HunterPrefabs.Count)]);
						
						var startTransaform = StartPositions[Random.Range(0, StartPositions.Count)];

						go.transform.localPosition = startTransaform.localPosition;
						
						go.transform.localRotation = startTransaform.localRotation;


						_hunters.Add(go.GetComponent<ZombieHunter>());

						_hunters[_hunters.Count -1].InHomeAction += ZombieInHome;
					}

					int amount = 0;
					foreach(var zombieHunter in _hunters) {
						if(zombieHunter.CurrentState == AnimalState.Dead)
							amount += 1;
					}

					_amountDiedHunters = amount;

					// On each pass, each hunter has an even chance of getting a new random
					// OtherTargets entry while the player is inside.
					if(_player.InHouse) {
						foreach(var zombieHunter in _hunters) {
							if(Random.Range(0, 2) == 0)
								zombieHunter.target = OtherTargets[Random.Range(0, OtherTargets.Count)];
						}
					}
					else {
						foreach(var zombieHunter in _hunters) {
							zombieHunter.target = _player.ZombieTarget;
						}
					}
				}
				else {
					foreach(var zombieHunter in _hunters) {
						if(zombieHunter.CurrentState != AnimalState.Dead && zombieHunter.target != HomeTarget) {
							zombieHunter.target = HomeTarget;
							zombieHunter.speed = GoHomeSpeed;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs through InHomeAction and removes the hunter so it no longer counts toward the
		/// limit.
		/// </summary>
		private void ZombieInHome(ZombieHunter zombie) 
		{
			_hunters.Remove(zombie);
		}

		void OnDestroy()
		{
			StopAllCoroutines();
		}
    }
}
