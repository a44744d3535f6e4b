/*
 * Manages one placed foundation as a vertical stack of stage objects, each built from
 * ConstrTargetsPrefab and raised 4 units above the one below. Init must run first: it creates
 * stage 0, selects it and records the starting strength as the maximum. Each stage's part created
 * and destroyed events come here, get the square's grid position added, and are broadcast to all
 * players when multiplayer is ready. When strength runs out, destruction spreads to every stage
 * and its parts, drops 80% of the recipe as world items, broadcasts the loss, marks the square
 * destroyed and removes this object.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionFoundationController : MonoBehaviour, IDestructibleThing
    {
        public GameManager GameManager { get; private set; }
        public GameObject ConstrTargetsPrefab;
        public bool ConstructionMode;
        public ConstructionSquare ConstructionSquare;
        public List<ConstructionStageController> StagesControllers;
        /// <summary>
        /// Index of the topmost stage created so far; it is -1 only between Init's reset and its
        /// first AddStage.
        /// </summary>
        public int CurrentMaxStage;
        public int CurrentStage;
        /// <summary>
        /// Current strength. Whatever value it holds when Init runs, for example one set in the
        /// inspector, becomes the maximum reported by GetMaxHp.
        /// </summary>
        public float StrengthPoints;
        private float _maxHp;

        private ConstructionItem _baseItem;

        /// <summary>
        /// Raised only by SelfDestroy, never by Clear.
        /// </summary>
        public Action OnDestroyAction;

        public void Init(ConstructionSquare constSquare, GameManager gameManager, ConstructionItem baseItem)
        {
            GameManager = gameManager;
            _baseItem = baseItem;
            StagesControllers = new List<ConstructionStageController>();
            ConstructionSquare = constSquare;
            // Starting at -1 means AddStage's increment gives the first stage index 0 and a height
            // offset of 0.
            CurrentMaxStage = -1;

            AddStage();

            SetCurrentStage(0);

            // Read after the first stage exists. Later hits lower StrengthPoints but never _maxHp,
            // so GetHp over GetMaxHp gives the remaining fraction.
            _maxHp = StrengthPoints;
        }

        /// <summary>
        /// Sends the whole ConstructionSquare as a JM_CreateFoundation message to every player.
        /// When multiplayer is not ready it does nothing.
        /// </summary>
        public void SendCreateInMPMessage()
        {
            if (GameManager.Player.MultiplayerReady)
            {
                var message = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateFoundation",
                    ConstructionSquare);
                var json = fastJSON.JSON.Instance.ToJSON(message);
                GameManager.JsonMessagesManager.SendMessageToAll(json);
            }
        }

        public void EnableConstructionMode(bool enable)
        {
            ConstructionMode = enable;

            // Stages change only the colliders of their empty slots, so filled slots stay
            // untargetable in either mode.
            UpdateStageColliders();
        }

        public void UpdateStageColliders()
        {
            foreach (var controller in StagesControllers)
            {
                if (controller != null) controller.UpdateConstructionMode(ConstructionMode);
            }
        }

        /// <summary>
        /// A stage index past the created stages is ignored and CurrentStage keeps its old value.
        /// For example, with 2 stages, SetCurrentStage(2) changes nothing.
        /// </summary>
        public void SetCurrentStage(int stage)
        {
            if (StagesControllers.Count > stage)
            {
                CurrentStage = stage;
            }
        }

        public void AddStage()
        {
            CurrentMaxStage++;
            var newLayer = NGUITools.AddChild(gameObject, ConstrTargetsPrefab);
            var pos = newLayer.transform.localPosition;
            // The offset is added to the prefab's own local y: stage 0 gets +0, stage 1 gets +4
            // and stage 2 gets +8.
            pos.y += (CurrentMaxStage * 4);
            newLayer.transform.localPosition = pos;

            var controller = newLayer.GetComponent<ConstructionStageController>();
            // Handlers are attached before the stage is used, so every later part change reaches
            // the network code below.
            controller.OnPartCreatedAction += OnConstructionPartCreated;
            controller.OnPartDestroyedAction += OnConstructionPartDestroyed;
            controller.Init(ConstructionSquare, CurrentMaxStage, this);

            StagesControllers.Add(controller);
        }

        /// <summary>
        /// The stage fills in only the part type and the stage id. The square's X and Z are added
        /// here so receivers can find this foundation.
        /// </summary>
        public void OnConstructionPartDestroyed(ConstrPartChangedMessage message)
        {
            if (GameManager.Player.MultiplayerReady)
            {
                message.PosX = ConstructionSquare.PosX;
                message.PosZ = ConstructionSquare.PosZ;
                var msg = FactoryManager.JsonMessageFactory.BuildMessage("JM_DestroyConstructionPart",
                    new List<ConstrPartChangedMessage> { message });
                var json = fastJSON.JSON.Instance.ToJSON(msg);
                GameManager.JsonMessagesManager.SendMessageToAll(json);
            }
        }

        public void OnConstructionPartCreated(ConstrPartChangedMessage message)
        {
            if (GameManager.Player.MultiplayerReady)
            {
                message.PosX = ConstructionSquare.PosX;
                message.PosZ = ConstructionSquare.PosZ;
                var msg = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateConstructionPart",
                    new List<ConstrPartChangedMessage> { message });
                var json = fastJSON.JSON.Instance.ToJSON(msg);
                GameManager.JsonMessagesManager.SendMessageToAll(json);
            }
        }

        /// <summary>
        /// A Crowbar removes the foundation at once, whatever its strength. Other items subtract
        /// DamagePoints: at 100 strength and 30 damage, the hits leave 70, 40, 10 and then -20, so
        /// the fourth hit destroys it.
        /// </summary>
        public void Hit(ItemHolder item)
        {
            if (item.Item.Name == "Crowbar")
            {
                StrengthPoints = 0;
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
            // Each stage frees, refunds and destroys its own parts, then destroys its own
            // GameObject.
            foreach (var controller in StagesControllers)
            {
                controller.FoundationDestroyed();
            }

            foreach (var keyValue in _baseItem.Recipe)
            {
                // Each refund is rounded down to 80% of the recipe amount: 5 becomes 4, and 1
                // becomes 0.
                var itemDest = new ItemHolder(keyValue.Key, Mathf.FloorToInt(keyValue.Value * 0.8f));
                GameManager.WorldObjectsCreator.CreateWorldItem(itemDest, transform.position, Vector3.zero);
            }

            if (GameManager.Player.MultiplayerReady)
            {
                var message = FactoryManager.JsonMessageFactory.BuildMessage("JM_DestroyConstructions",
                    new List<ConstructionSquare> { ConstructionSquare });
                var json = fastJSON.JSON.Instance.ToJSON(message);
                GameManager.JsonMessagesManager.SendMessageToAll(json);
            }

            // Once the square is flagged, PrepareToSave skips it.
            ConstructionSquare.Destroy();

            if (OnDestroyAction != null) OnDestroyAction();

            Destroy(gameObject);
        }

        /// <summary>
        /// Removes stage colliders, parts and this object with no refunds, no network messages and
        /// no OnDestroyAction. The square is not marked destroyed.
        /// </summary>
        public void Clear()
        {
            foreach (var controller in StagesControllers)
            {
                if (controller != null) controller.Clear();
            }

            Destroy(gameObject);
        }
    }
}
