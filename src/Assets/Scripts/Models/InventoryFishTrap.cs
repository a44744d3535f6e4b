/*
 * A fish trap box that, while it sits above water, adds one Fish at random intervals until it
 * holds ten. Start draws the first wait from GetFishTime and checks for water below. Place checks
 * again after the player moves the trap.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items.Food;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class InventoryFishTrap : InventoryBox
    {
        /// <summary>
        /// Range in seconds, from x to y, for each random wait.
        /// </summary>
        public Vector2 GetFishTime = new Vector2(100, 200);
        private const int MaxGetFish = 10;
        private float _passedTime;
        private float _waitTime;
        private bool _inWater;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

        }


        /// <summary>
        /// Repeats InventoryBox's setup here, then starts the fishing timer.
        /// </summary>
        void Start()
        {
            if (SelfInit)
            {
                FindGameManager();
                Init(_gameManager);
            }

            _maxHp = StrengthPoints;
            _waitTime = Random.Range(GetFishTime.x, GetFishTime.y);
            CheckInWater();
        }

        private void CheckInWater()
        {
            RaycastHit hit;
            Physics.Raycast(this.transform.position, -Vector3.up, out hit, 10f);
            // The same 10-unit downward cast as the raft: only a collider tagged Water counts.
            if (hit.collider != null && hit.collider.gameObject.tag == "Water")
            {
                _inWater = true;
            }
            else
                _inWater = false;
        }

        void Update()
        {
            IncrementTime();
        }

        public void IncrementTime()
        {
            if (!_inWater) return;
            _passedTime += Time.deltaTime;
            // Example: if 150 is drawn, about 150 seconds in water add one fish, reset the clock
            // and draw a new wait. At 10 fish, the wait still passes but nothing is added.
            if (_passedTime >= _waitTime)
            {
                _passedTime = 0;
                _waitTime = Random.Range(GetFishTime.x, GetFishTime.y);
                if (Inventory.GetAmountResource(typeof(Fish)) < MaxGetFish)
                    Inventory.Add(ItemHolderFactory.GetItem("Fish", 1, -1));
            }
        }

        public override bool Place()
        {
            var placed = base.Place();

            CheckInWater();
            return placed;
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
