/*
 * Manages one storey of a foundation, which has six slots: four walls, a ceiling and stairs. Each
 * slot has a placement collider and holds the part object placed in it. A slot's collider is on
 * only while the slot is empty and construction mode is on; placing a part turns the collider off,
 * and removing the part turns it back on according to the mode. Local placements and removals
 * raise OnPartCreatedAction and OnPartDestroyedAction, which the foundation broadcasts. Calls with
 * incoming set to true apply changes from other players without raising these events. Filling any
 * slot on the topmost stage makes the foundation add a new stage above it.
 */
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionStageController : MonoBehaviour
    {
        /// <summary>
        /// Placement targets, one per slot. Each slot is identified by comparing a collider with
        /// these references.
        /// </summary>
        public BoxCollider UWallCollider;
        public BoxCollider DWallCollider;
        public BoxCollider LWallCollider;
        public BoxCollider RWallCollider;
        public BoxCollider CeilingCollider;
        public BoxCollider StairsCollider;

        /// <summary>
        /// The part placed in each slot, or null when the slot is empty.
        /// </summary>
        public GameObject UWall;
        public GameObject DWall;
        public GameObject LWall;
        public GameObject RWall;
        public GameObject Ceiling;
        public GameObject Stairs;

        public ConstructionFoundationController ParentFoundation { get; private set; }
        private ConstructionSquare _parentSquare;
        /// <summary>
        /// This stage's index in the foundation's stage list. It equals the foundation's
        /// CurrentMaxStage at the moment the stage is created.
        /// </summary>
        public int StageId;
        /// <summary>
        /// The last mode passed to UpdateConstructionMode. It decides whether a freed slot's
        /// collider comes back on.
        /// </summary>
        private bool _constructionMode;

        /// <summary>
        /// Must run before parts are placed, because CheckMaxStage and the parts' SelfDestroy use
        /// ParentFoundation.
        /// </summary>
        public void Init(ConstructionSquare parentSquare, int stageId, ConstructionFoundationController parentFoundation)
        {
            _parentSquare = parentSquare;
            ParentFoundation = parentFoundation;
            StageId = stageId;
        }

        /// <summary>
        /// Finds the slot by matching colliderToReplace by reference against the six colliders. A
        /// collider from another stage matches no slot, but the part's marker is still initialised.
        /// The part must carry a ConstructionPartMarker, or reading its id throws.
        /// </summary>
        public void SetConstructionPart(GameObject part, BoxCollider colliderToReplace, bool incoming = false)
        {
            var partId = part.GetComponent<ConstructionPartMarker>().ConstructionItemId;

            if (colliderToReplace == UWallCollider)
            {
                // With its collider off, the slot can no longer be targeted and CanPlace returns
                // false for it.
                UWallCollider.enabled = false;
                UWall = part;

                // Parts applied from network messages pass incoming as true, so they are not
                // broadcast back to everyone.
                if (OnPartCreatedAction != null && !incoming)
                    OnPartCreatedAction(new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.UWall,
                        StageId = StageId,
                        ItemName = partId,
                        IslandName = Application.loadedLevelName
                    });

                // Called after the event so the creation message goes out before any new stage is
                // added.
                CheckMaxStage();
            }
            if (colliderToReplace == DWallCollider)
            {
                DWallCollider.enabled = false;
                DWall = part;

                if (OnPartCreatedAction != null && !incoming)
                    OnPartCreatedAction(new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.DWall,
                        StageId = StageId,
                        ItemName = partId,
                        IslandName = Application.loadedLevelName
                    });

                CheckMaxStage();
            }
            if (colliderToReplace == LWallCollider)
            {
                LWallCollider.enabled = false;
                LWall = part;

                if (OnPartCreatedAction != null && !incoming)
                    OnPartCreatedAction(new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.LWall,
                        StageId = StageId,
                        ItemName = partId,
                        IslandName = Application.loadedLevelName
                    });

                CheckMaxStage();
            }
            if (colliderToReplace == RWallCollider)
            {
                RWallCollider.enabled = false;
                RWall = part;

                if (OnPartCreatedAction != null && !incoming)
                    OnPartCreatedAction(new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.RWall,
                        StageId = StageId,
                        ItemName = partId,
                        IslandName = Application.loadedLevelName
                    });

                CheckMaxStage();
            }
            if (colliderToReplace == CeilingCollider)
            {
                CeilingCollider.enabled = false;
                Ceiling = part;

                if (OnPartCreatedAction != null && !incoming)
                    OnPartCreatedAction(new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.Ceiling,
                        StageId = StageId,
                        ItemName = partId,
                        IslandName = Application.loadedLevelName
                    });

                CheckMaxStage();
            }
            if (colliderToReplace == StairsCollider)
            {
                StairsCollider.enabled = false;
                Stairs = part;

                if (OnPartCreatedAction != null && !incoming)
                    OnPartCreatedAction(new ConstrPartChangedMessage()
                    {
                        ConstructionPart = ConstructionPartType.Stairs,
                        StageId = StageId,
                        ItemName = partId,
                        IslandName = Application.loadedLevelName
                    });

                CheckMaxStage();
            }

            // Links the part to this stage and records its starting strength as its maximum.
            part.GetComponent<ConstructionPartMarker>().Init(this);
        }

        /// <summary>
        /// Grows the stack only from the topmost stage, and only once it holds at least one part.
        /// For example, with stages 0 and 1 (CurrentMaxStage 1), placing a wall on stage 1 adds
        /// stage 2, while placing one on stage 0 adds nothing.
        /// </summary>
        public void CheckMaxStage()
        {
            if (UWall == null && DWall == null && LWall == null && RWall == null && Ceiling == null && Stairs == null) return;

            if (ParentFoundation.CurrentMaxStage == StageId)
            {
                ParentFoundation.AddStage();
            }
        }

        /// <summary>
        /// Only empty slots are touched, so colliders of filled slots stay off in both modes.
        /// </summary>
        public void UpdateConstructionMode(bool enableColliders)
        {
            _constructionMode = enableColliders;
            if (UWall == null) UWallCollider.enabled = enableColliders;
            if (DWall == null) DWallCollider.enabled = enableColliders;
            if (LWall == null) LWallCollider.enabled = enableColliders;
            if (RWall == null) RWallCollider.enabled = enableColliders;
            if (Ceiling == null) CeilingCollider.enabled = enableColliders;
            if (Stairs == null) StairsCollider.enabled = enableColliders;
        }

        /// <summary>
        /// True only when the collider belongs to this stage and is on, which normally means an
        /// empty slot with construction mode on. A collider from anywhere else gives false.
        /// </summary>
        public bool CanPlace(BoxCollider colliderToPlace)
        {
            if (colliderToPlace == UWallCollider && UWallCollider.enabled) return true;
            if (colliderToPlace == DWallCollider && DWallCollider.enabled) return true;
            if (colliderToPlace == LWallCollider && LWallCollider.enabled) return true;
            if (colliderToPlace == RWallCollider && RWallCollider.enabled) return true;
            if (colliderToPlace == CeilingCollider && CeilingCollider.enabled) return true;
            if (colliderToPlace == StairsCollider && StairsCollider.enabled) return true;

            return false;
        }

        /// <summary>
        /// Unlike UpdateConstructionMode, this ignores the mode: every empty slot's collider is
        /// turned on and every filled slot's collider is turned off.
        /// </summary>
        public void UpdateColliders()
        {
            UWallCollider.enabled = UWall == null;
            DWallCollider.enabled = DWall == null;
            LWallCollider.enabled = LWall == null;
            RWallCollider.enabled = RWall == null;
            CeilingCollider.enabled = Ceiling == null;
            StairsCollider.enabled = Stairs == null;
        }

        /// <summary>
        /// The foundation subscribes to both in AddStage. Their messages carry no grid position;
        /// the foundation adds it.
        /// </summary>
        public System.Action<ConstrPartChangedMessage> OnPartDestroyedAction;
        public System.Action<ConstrPartChangedMessage> OnPartCreatedAction;

        /// <summary>
        /// Compares the part's GameObject with each slot in turn. The first match is emptied, and
        /// the method returns. If the part is in no slot, for example because it was already freed,
        /// nothing happens and no event is raised.
        /// </summary>
        public void PartWasDestroyed(ConstructionPartMarker part, bool incoming = false)
        {
            if (UWall == part.gameObject)
            {
                UWall = null;
                // The freed slot becomes targetable again only while construction mode is on.
                UWallCollider.enabled = _constructionMode;
                if (OnPartDestroyedAction != null && !incoming)
                    OnPartDestroyedAction(new ConstrPartChangedMessage() { ConstructionPart = ConstructionPartType.UWall, StageId = StageId });
                return;
            }
            if (DWall == part.gameObject)
            {
                DWall = null;
                DWallCollider.enabled = _constructionMode;
                if (OnPartDestroyedAction != null && !incoming)
                    OnPartDestroyedAction(new ConstrPartChangedMessage() { ConstructionPart = ConstructionPartType.DWall, StageId = StageId });
                return;
            }
            if (LWall == part.gameObject)
            {
                LWall = null;
                LWallCollider.enabled = _constructionMode;
                if (OnPartDestroyedAction != null && !incoming)
                    OnPartDestroyedAction(new ConstrPartChangedMessage() { ConstructionPart = ConstructionPartType.LWall, StageId = StageId });
                return;
            }
            if (RWall == part.gameObject)
            {
                RWall = null;
                RWallCollider.enabled = _constructionMode;
                if (OnPartDestroyedAction != null && !incoming)
                    OnPartDestroyedAction(new ConstrPartChangedMessage() { ConstructionPart = ConstructionPartType.RWall, StageId = StageId });
                return;
            }
            if (Ceiling == part.gameObject)
            {
                Ceiling = null;
                CeilingCollider.enabled = _constructionMode;
                if (OnPartDestroyedAction != null && !incoming)
                    OnPartDestroyedAction(new ConstrPartChangedMessage() { ConstructionPart = ConstructionPartType.Ceiling, StageId = StageId });
                return;
            }
            if (Stairs == part.gameObject)
            {
                Stairs = null;
                StairsCollider.enabled = _constructionMode;
                if (OnPartDestroyedAction != null && !incoming)
                    OnPartDestroyedAction(new ConstrPartChangedMessage() { ConstructionPart = ConstructionPartType.Stairs, StageId = StageId });
                return;
            }
        }

        /// <summary>
        /// For each filled slot, first frees the slot and raises the destroyed event, then calls
        /// the part's SelfDestroy. That call invokes PartWasDestroyed again, but the slot is
        /// already null, so only one event is raised per part; the part is then refunded and
        /// destroyed. Finally this stage's GameObject is destroyed.
        /// </summary>
        public void FoundationDestroyed()
        {
            if (UWall != null)
            {
                var marker = UWall.GetComponent<ConstructionPartMarker>();
                // Must come before SelfDestroy. If the order were reversed, the part's own call
                // would clear the slot and this call would match nothing.
                PartWasDestroyed(marker);
                marker.SelfDestroy();
            }
            if (DWall != null)
            {
                var marker = DWall.GetComponent<ConstructionPartMarker>();
                PartWasDestroyed(marker);
                marker.SelfDestroy();
            }
            if (LWall != null)
            {
                var marker = LWall.GetComponent<ConstructionPartMarker>();
                PartWasDestroyed(marker);
                marker.SelfDestroy();
            }
            if (RWall != null)
            {
                var marker = RWall.GetComponent<ConstructionPartMarker>();
                PartWasDestroyed(marker);
                marker.SelfDestroy();
            }
            if (Ceiling != null)
            {
                var marker = Ceiling.GetComponent<ConstructionPartMarker>();
                PartWasDestroyed(marker);
                marker.SelfDestroy();
            }
            if (Stairs != null)
            {
                var marker = Stairs.GetComponent<ConstructionPartMarker>();
                PartWasDestroyed(marker);
                marker.SelfDestroy();
            }

            _parentSquare = null;

            Destroy(gameObject);
        }

        private void DestroyChildObject(GameObject go)
        {
            Destroy(go);
        }

        /// <summary>
        /// Destroys the collider components and any placed parts with no refunds or events. The
        /// stage's own GameObject is left to the caller. Unity objects that are already destroyed
        /// test as false, so the checks skip them.
        /// </summary>
        public void Clear()
        {
            if (UWallCollider)
            {
                Destroy(UWallCollider);
            }
            if (DWallCollider)
            {
                Destroy(DWallCollider);
            }
            if (LWallCollider)
            {
                Destroy(LWallCollider);
            }
            if (RWallCollider)
            {
                Destroy(RWallCollider);
            }
            if (CeilingCollider)
            {
                Destroy(CeilingCollider);
            }
            if (StairsCollider)
            {
                Destroy(StairsCollider);
            }

            if (UWall)
            {
                Destroy(UWall);
            }
            if (DWall)
            {
                Destroy(DWall);
            }
            if (LWall)
            {
                Destroy(LWall);
            }
            if (RWall)
            {
                Destroy(RWall);
            }
            if (Ceiling)
            {
                Destroy(Ceiling);
            }
            if (Stairs)
            {
                Destroy(Stairs);
            }
        }

        /// <summary>
        /// For removals received from others: frees the slot quietly, removes the part without a
        /// refund, then sets every empty slot's collider by the construction mode.
        /// </summary>
        public void ClearPart(ConstructionPartType partType)
        {
            GameObject partObj = null;

            // A slot is chosen only when the requested type matches it and the slot holds a part.
            if (partType == ConstructionPartType.UWall && UWall)
            {
                partObj = UWall;
            }
            if (partType == ConstructionPartType.DWall && DWall)
            {
                partObj = DWall;
            }
            if (partType == ConstructionPartType.LWall && LWall)
            {
                partObj = LWall;
            }
            if (partType == ConstructionPartType.RWall && RWall)
            {
                partObj = RWall;
            }
            if (partType == ConstructionPartType.Ceiling && Ceiling)
            {
                partObj = Ceiling;
            }
            if (partType == ConstructionPartType.Stairs && Stairs)
            {
                partObj = Stairs;
            }

            // If the requested slot is empty, the call does nothing.
            if (partObj) 
            {
                var marker = partObj.GetComponent<ConstructionPartMarker>();
                // Passing true keeps the removal from being broadcast back to the network.
                PartWasDestroyed(marker, true);
                marker.Clear();
                UpdateConstructionMode(_constructionMode);
            }
        }
    }
}
