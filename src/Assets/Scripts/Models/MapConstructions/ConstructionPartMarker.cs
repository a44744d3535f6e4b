/*
 * Marks one placed wall, ceiling or stairs piece with its item id and strength, and tells its
 * stage when it is gone. Init must run before the piece can be destroyed, because SelfDestroy
 * reaches the GameManager through the stage controller.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionPartMarker : MonoBehaviour, IDestructibleThing
    {
        /// <summary>
        /// Looked up in ItemBaseFactory to find the refund recipe, and stored by ConstructionSquare
        /// when saving.
        /// </summary>
        public string ConstructionItemId;
        public float StrengthPoints;
        private float _maxHp;
        private ConstructionStageController _stagecontroller;

        public GameObject WindowPlacer;

        public GameObject DoorPlacer;

        public void Init(ConstructionStageController stageController)
        {
            _stagecontroller = stageController;
            _maxHp = StrengthPoints;
        }

        public void Hit(ItemHolder item)
        {
            // A Crowbar breaks the part instantly only while the "AnotherPlayerIslands" preference
            // is not true. Otherwise it deals its normal DamagePoints like any other item.
            if (item.Item.Name == "Crowbar" && !PlayerPrefbsManager.IsTrue("AnotherPlayerIslands"))
            {
                StrengthPoints = 0f;
                SelfDestroy();
            }
            else
            {
                StrengthPoints -= item.Item.DamagePoints;
                if (StrengthPoints <= 0f)
                {
                    SelfDestroy();
                }
            }
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public void SelfDestroy()
        {
            // The stage frees the slot and reports the loss before the refund items are spawned.
            _stagecontroller.PartWasDestroyed(this);
            var baseItem = FactoryManager.ItemBaseFactory.GetItem(ConstructionItemId);
            var gameManager = _stagecontroller.ParentFoundation.GameManager;
            foreach (var keyValue in baseItem.Recipe)
            {
                // Rounded down to 80%: a recipe amount of 3 gives 2.
                var itemDest = new ItemHolder(keyValue.Key, Mathf.FloorToInt(keyValue.Value * 0.8f));
                gameManager.WorldObjectsCreator.CreateWorldItem(itemDest, transform.position, Vector3.zero);
            }

            Destroy(gameObject);
        }

        /// <summary>
        /// Removes the object only, with no refund and no stage notification.
        /// </summary>
        public void Clear()
        {
            Destroy(gameObject);
        }
    }
}
