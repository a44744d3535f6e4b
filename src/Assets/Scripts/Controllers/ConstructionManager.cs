/*
 * Keeps the building grid for the loaded scene: a list of square records, each placed at a world
 * position snapped down to a multiple of SquareSize, and a map from each record to the foundation
 * controller spawned for it. Local placement uses GetConstrItemPos and IsPlaceBusy, then
 * PlaceFoundation, which only records a square. Network messages create single foundations,
 * rebuild every square with its stage parts, add or clear single parts, and mark squares
 * destroyed. The part methods act only on squares that have an entry in SqToContrLink, and in this
 * class only CreateFoundation and RebuildMapConstructions fill it. Loaded prefabs are cached by
 * item name, and each spawned controller calls RefreshMapConstructions when it is destroyed, so
 * flagged squares leave the list.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class ConstructionManager : MonoBehaviour
    {
        /// <summary>
        /// Null until Init runs. Every foundation controller spawned by CreateFoundation or
        /// RebuildMapConstructions receives it, so Init has to come first.
        /// </summary>
        private GameManager _gameManager;

        /// <summary>
        /// Found by linear scans on PosX and PosZ. PlaceFoundation and CreateFoundation add without
        /// checking for an existing square in the same cell, so GetSquare returns the first match.
        /// </summary>
        public List<ConstructionSquare> ConstructionSquares = new List<ConstructionSquare>();
        /// <summary>
        /// Keyed by the square record, not its position. Entries are written when a foundation is
        /// spawned and are never removed in this class.
        /// </summary>
        public Dictionary<ConstructionSquare, ConstructionFoundationController> SqToContrLink = new Dictionary<ConstructionSquare, ConstructionFoundationController>();
        /// <summary>
        /// Prefabs loaded from Resources, keyed by item name, so each name is loaded at most once.
        /// A failed load stores null under the name, and AddConstructionPart checks for that.
        /// </summary>
        public Dictionary<string, GameObject> ConstructionPrefabsDict = new Dictionary<string, GameObject>();

        /// <summary>
        /// Holds the prefab of the last foundation built by CreateFoundation and is overwritten on
        /// each call.
        /// </summary>
        private GameObject _foundationPrefab;

        /// <summary>
        /// Public and static, and every snapping step in this class divides by it, so changing it
        /// moves the cell that any position maps to.
        /// </summary>
        public static float SquareSize = 4.0f; //size of construction square

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Snaps a world sample to the item's nearest allowed point inside the sample's square.
        /// With SquareSize 4, a sample at x 9.7 gives square x 8 and local x 1.7; if the item lists
        /// points at local x 0 and 2, the second is nearer and the result x is 10. Distance is
        /// measured in 3D, so the sample's y is compared against each point's y, yet the returned
        /// height is always the sample's. An item with no points returns Vector3.zero.
        /// </summary>
        public static Vector3 GetConstrItemPos(ConstructionItem item, Vector3 samplePos)
        {
            //sample position on whole world
            var sampleX = Mathf.Floor(samplePos.x);
            // Rounds down to a multiple of SquareSize on both sides of zero: 9.7 floors to 9 and
            // gives 8, and -1.5 floors to -2 and gives -4.
            sampleX = Mathf.Floor(sampleX / SquareSize) * SquareSize;
            var sampleZ = Mathf.Floor(samplePos.z);
            sampleZ = Mathf.Floor(sampleZ / SquareSize) * SquareSize;

            //sample position on one square coordinate system
            var sampleSquare = new Vector3(samplePos.x - sampleX, samplePos.y,  samplePos.z - sampleZ);

            if (item.PositionsInBuildSquare == null || item.PositionsInBuildSquare.Count == 0)
                return Vector3.zero;

            // Starts from the first point. A later point must be strictly closer to replace it, so
            // on a tie the earlier point in the list wins.
            Vector3 minPointInSquare = item.PositionsInBuildSquare[0];
            float minCurrentDist = (sampleSquare - minPointInSquare).magnitude;

            //calculate nearest position in item
            foreach (var point in item.PositionsInBuildSquare)
            {
                float nextDist = (sampleSquare - point).magnitude;
                if (nextDist < minCurrentDist)
                {
                    minCurrentDist = nextDist;
                    minPointInSquare = point;
                }
            }

            return new Vector3(sampleX + minPointInSquare.x, samplePos.y, sampleZ + minPointInSquare.z);
        }

        /// <summary>
        /// Reports whether any recorded square sits in the cell that holds the sample. Only the
        /// snapped x and z are compared, so height plays no part. The check is a linear scan over
        /// all squares.
        /// </summary>
        public bool IsPlaceBusy(Vector3 samplePos)
        {
            //sample position on whole world
            var sampleX = Mathf.Floor(samplePos.x);
            sampleX = Mathf.Floor(sampleX / SquareSize) * SquareSize;
            var sampleZ = Mathf.Floor(samplePos.z);
            sampleZ = Mathf.Floor(sampleZ / SquareSize) * SquareSize;
            // Flooring first makes the cast exact, so these ints match the PosX and PosZ that
            // PlaceFoundation stores for the same cell.
            int sampleXInt = (int) sampleX;
            int sampleZInt = (int) sampleZ;

            foreach (var currentSquare in ConstructionSquares)
            {
                if (currentSquare.PosX == sampleXInt && currentSquare.PosZ == sampleZInt)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Records a square for the item at the snapped cell, keeps the unsnapped height and
        /// returns the record. No prefab is spawned and no controller is added to SqToContrLink, so
        /// the part methods ignore this square until a controller is linked to it. Unlike
        /// CreateFoundation, it does not set StagesList.
        /// </summary>
        public ConstructionSquare PlaceFoundation(Vector3 pos, ConstructionItem item)
        {
            //sample position on whole world
            var sampleX = Mathf.Floor(pos.x);
            sampleX = Mathf.Floor(sampleX / SquareSize) * SquareSize;
            var sampleZ = Mathf.Floor(pos.z);
            sampleZ = Mathf.Floor(sampleZ / SquareSize) * SquareSize;
            int sampleXInt = (int)sampleX;
            int sampleZInt = (int)sampleZ;
            
            ConstructionSquare newSquare = new ConstructionSquare();
            newSquare.SetPosition(sampleXInt, sampleZInt);
            newSquare.Height = pos.y;
            // IslandName is the name of the scene that is loaded at the time of the call.
            newSquare.IslandName = Application.loadedLevelName;
            newSquare.ItemName = item.Name;
            ConstructionSquares.Add(newSquare);

            return newSquare;
        }

        /// <summary>
        /// Builds the foundation of the item the sender used (wooden for a name it does not know)
        /// from a network message, and links its controller so that destroying it prunes the square
        /// list.
        /// </summary>
        public void CreateFoundation(JM_CreateFoundation message)
        {
            if (message == null)
                return;

            // The as-cast turns a non-construction item into null, so both that case and a null
            // factory result fall back to WoodFoundation.
            var foundation = FactoryManager.ItemBaseFactory.GetItem(message.ItemName) as ConstructionItem ?? new WoodFoundation();
            // Loaded from Resources on every call, without going through ConstructionPrefabsDict.
            _foundationPrefab = Resources.Load<GameObject>(foundation.ConstructionPrefab);


            ConstructionSquare newSquare = new ConstructionSquare();
            // The message's PosX and PosZ are stored as given, with no snapping, so GetSquare
            // finds this square only by those exact values.
            newSquare.SetPosition(message.PosX, message.PosZ);
            newSquare.Height = message.Height;
            newSquare.IslandName = Application.loadedLevelName;
            newSquare.ItemName = foundation.Name;
            newSquare.StagesList = new List<Dictionary<string, string>>();
            ConstructionSquares.Add(newSquare);

            // Spawned at the origin and moved only after the controller's Init, so Init runs
            // before the object reaches its final position.
            var foundationObject = Instantiate(_foundationPrefab, Vector3.zero, Quaternion.identity);
            
            // Assigning by index rather than calling Add means a square already in the map gets
            // its controller overwritten instead of throwing.
            SqToContrLink[newSquare] = foundationObject.GetComponent<ConstructionFoundationController>();
            SqToContrLink[newSquare].Init(newSquare, _gameManager, foundation);
            SqToContrLink[newSquare].OnDestroyAction += RefreshMapConstructions;

            // The object sits at the square origin plus the first allowed point. It assumes the
            // item lists at least one point.
            foundationObject.transform.localPosition = new Vector3(newSquare.PosX + foundation.PositionsInBuildSquare[0].x, newSquare.Height, newSquare.PosZ + foundation.PositionsInBuildSquare[0].z);
        }

        /// <summary>
        /// Spawns a foundation and all saved parts for every square. When a message is given, the
        /// square list is first replaced with fresh records built from it; without one, the current
        /// list is respawned as it stands. The foundation prefab is chosen by exact item name, and
        /// any name other than the two checked falls back to wood. Records built from the message
        /// do not get an IslandName.
        /// </summary>
        public void RebuildMapConstructions(JM_CreateConstructions incomingInfo = null)
        {
            if (incomingInfo != null)
            {
                // A new list object, so any code still holding the old list keeps the old squares.
                ConstructionSquares = new List<ConstructionSquare>();
                foreach (var square in incomingInfo.Constructions)
                {   
                    ConstructionSquare newSquare = new ConstructionSquare();
                    newSquare.SetPosition(square.PosX, square.PosZ);
                    newSquare.Height = square.Height;
                    newSquare.ItemName = square.ItemName;
                    newSquare.StagesList = square.StagesList;
                    ConstructionSquares.Add(newSquare);
                }
            }

            // Reachable only without a message, because a message always leaves a new list. An
            // empty list is put in place and nothing is spawned.
            if (ConstructionSquares == null)
            {
                ConstructionSquares = new List<ConstructionSquare>();
                return;
            }

            // Each foundation type's prefab is loaded once per call and shared by all squares.
            WoodFoundation woodFoundation = new WoodFoundation();
            GameObject woodPrefab = Resources.Load<GameObject>(woodFoundation.ConstructionPrefab);
            StoneFoundation stoneFoundation = new StoneFoundation();
            GameObject stonePrefab = Resources.Load<GameObject>(stoneFoundation.ConstructionPrefab);
            BrickFoundation brickFoundation = new BrickFoundation();
            GameObject brickPrefab = Resources.Load<GameObject>(brickFoundation.ConstructionPrefab);

            foreach (var constSquare in ConstructionSquares)
            {
                ConstructionItem buildingType = null;
                GameObject prefabNeeded = null;
                // Names are compared exactly, so any difference in case or spacing lands in the
                // wood branch.
                if (constSquare.ItemName == "Stone Foundation")
                {
                    buildingType = stoneFoundation;
                    prefabNeeded = stonePrefab;
                }
                else if (constSquare.ItemName == "BrickFoundation")
                {
                    buildingType = brickFoundation;
                    prefabNeeded = brickPrefab;
                }
                else
                {
                    buildingType = woodFoundation;
                    prefabNeeded = woodPrefab;
                }

                var foundationObject = Instantiate(prefabNeeded, Vector3.zero, Quaternion.identity);

                SqToContrLink[constSquare] = foundationObject.GetComponent<ConstructionFoundationController>();
                SqToContrLink[constSquare].Init(constSquare, _gameManager, buildingType);
                SqToContrLink[constSquare].OnDestroyAction += RefreshMapConstructions;

                // Same placement as CreateFoundation: the square origin plus the chosen type's
                // first allowed point, at the saved height.
                foundationObject.transform.localPosition = new Vector3(constSquare.PosX + buildingType.PositionsInBuildSquare[0].x, constSquare.Height, constSquare.PosZ + buildingType.PositionsInBuildSquare[0].z);

                // The stage index, kept in step with StagesList so that entry i fills
                // StagesControllers[i]. Entries past the controller's stage count place nothing.
                // Each stage dictionary must hold all six slot keys, because a missing key makes
                // the indexer throw.
                int i = 0;
                
                foreach (var stage in constSquare.StagesList)
                {
                    // Each part slot is rebuilt only when its name is a construction item's and the
                    // controller has a matching stage. The same steps repeat for each slot that
                    // follows.
                    if (!String.IsNullOrEmpty(stage[ConstructionSquare.Lwall]) && IsConstructionItem(stage[ConstructionSquare.Lwall]) && SqToContrLink[constSquare].StagesControllers.Count > i)
                    {
                        var name = stage[ConstructionSquare.Lwall];
                        //Create part
                        var buildingItem = ItemHolderFactory.GetItem(name, 1, -1).Item as ConstructionItem;

                        if (!ConstructionPrefabsDict.ContainsKey(name))
                        {
                            ConstructionPrefabsDict[name] = Resources.Load<GameObject>(buildingItem.ConstructionPrefab);
                        }

                        // Spawned at the origin, then moved onto the slot collider's world
                        // position and given its rotation.
                        var prefabObj = Instantiate(ConstructionPrefabsDict[name], Vector3.zero, Quaternion.identity);

                        SqToContrLink[constSquare].StagesControllers[i].LWall = prefabObj;
                        prefabObj.transform.position = SqToContrLink[constSquare].StagesControllers[i].LWallCollider.transform.position;
                        prefabObj.transform.localRotation = SqToContrLink[constSquare].StagesControllers[i].LWallCollider.transform.localRotation;

                        var partMarker = prefabObj.GetComponent<ConstructionPartMarker>();
                        partMarker.Init(SqToContrLink[constSquare].StagesControllers[i]);

                        // Adds a door or window piece when the item names one.
                        AddAdditionalItem(partMarker, buildingItem.AdditionalItemPrefab);
                    }


                    if (!String.IsNullOrEmpty(stage[ConstructionSquare.Rwall]) && IsConstructionItem(stage[ConstructionSquare.Rwall]) && SqToContrLink[constSquare].StagesControllers.Count > i)
                    {
                        var name = stage[ConstructionSquare.Rwall];
                        //Create part
                        var buildingItem = ItemHolderFactory.GetItem(name, 1, -1).Item as ConstructionItem;

                        if (!ConstructionPrefabsDict.ContainsKey(name))
                        {
                            ConstructionPrefabsDict[name] = Resources.Load<GameObject>(buildingItem.ConstructionPrefab);
                        }

                        var prefabObj = Instantiate(ConstructionPrefabsDict[name], Vector3.zero, Quaternion.identity);

                        SqToContrLink[constSquare].StagesControllers[i].RWall = prefabObj;
                        prefabObj.transform.position = SqToContrLink[constSquare].StagesControllers[i].RWallCollider.transform.position;
                        prefabObj.transform.localRotation = SqToContrLink[constSquare].StagesControllers[i].RWallCollider.transform.localRotation;

                        var partMarker = prefabObj.GetComponent<ConstructionPartMarker>();
                        partMarker.Init(SqToContrLink[constSquare].StagesControllers[i]);

                        AddAdditionalItem(partMarker, buildingItem.AdditionalItemPrefab);
                    }

                    if (!String.IsNullOrEmpty(stage[ConstructionSquare.Uwall]) && IsConstructionItem(stage[ConstructionSquare.Uwall]) && SqToContrLink[constSquare].StagesControllers.Count > i)
                    {
                        var name = stage[ConstructionSquare.Uwall];
                        //Create part
                        var buildingItem = ItemHolderFactory.GetItem(name, 1, -1).Item as ConstructionItem;

                        if (!ConstructionPrefabsDict.ContainsKey(name))
                        {
                            ConstructionPrefabsDict[name] = Resources.Load<GameObject>(buildingItem.ConstructionPrefab);
                        }

                        var prefabObj = Instantiate(ConstructionPrefabsDict[name], Vector3.zero, Quaternion.identity);

                        SqToContrLink[constSquare].StagesControllers[i].UWall = prefabObj;
                        prefabObj.transform.position = SqToContrLink[constSquare].StagesControllers[i].UWallCollider.transform.position;
                        prefabObj.transform.localRotation = SqToContrLink[constSquare].StagesControllers[i].UWallCollider.transform.localRotation;

                        var partMarker = prefabObj.GetComponent<ConstructionPartMarker>();
                        partMarker.Init(SqToContrLink[constSquare].StagesControllers[i]);

                        AddAdditionalItem(partMarker, buildingItem.AdditionalItemPrefab);
                    }

                    if (!String.IsNullOrEmpty(stage[ConstructionSquare.Dwall]) && IsConstructionItem(stage[ConstructionSquare.Dwall]) && SqToContrLink[constSquare].StagesControllers.Count > i)
                    {
                        var name = stage[ConstructionSquare.Dwall];
                        //Create part
                        var buildingItem = ItemHolderFactory.GetItem(name, 1, -1).Item as ConstructionItem;

                        if (!ConstructionPrefabsDict.ContainsKey(name))
                        {
                            ConstructionPrefabsDict[name] = Resources.Load<GameObject>(buildingItem.ConstructionPrefab);
                        }

                        var prefabObj = Instantiate(ConstructionPrefabsDict[name], Vector3.zero, Quaternion.identity);

                        SqToContrLink[constSquare].StagesControllers[i].DWall = prefabObj;
                        prefabObj.transform.position = SqToContrLink[constSquare].StagesControllers[i].DWallCollider.transform.position;
                        prefabObj.transform.localRotation = SqToContrLink[constSquare].StagesControllers[i].DWallCollider.transform.localRotation;

                        var partMarker = prefabObj.GetComponent<ConstructionPartMarker>();
                        partMarker.Init(SqToContrLink[constSquare].StagesControllers[i]);

                        AddAdditionalItem(partMarker, buildingItem.AdditionalItemPrefab);
                    }
                    if (!String.IsNullOrEmpty(stage[ConstructionSquare.Ceil]) && IsConstructionItem(stage[ConstructionSquare.Ceil]) && SqToContrLink[constSquare].StagesControllers.Count > i)
                    {
                        var name = stage[ConstructionSquare.Ceil];
                        //Create part
                        var buildingItem = ItemHolderFactory.GetItem(name, 1, -1).Item as ConstructionItem;

                        if (!ConstructionPrefabsDict.ContainsKey(name))
                        {
                            ConstructionPrefabsDict[name] = Resources.Load<GameObject>(buildingItem.ConstructionPrefab);
                        }

                        var prefabObj = Instantiate(ConstructionPrefabsDict[name], Vector3.zero, Quaternion.identity);

                        SqToContrLink[constSquare].StagesControllers[i].Ceiling = prefabObj;
                        prefabObj.transform.position = SqToContrLink[constSquare].StagesControllers[i].CeilingCollider.transform.position;
                        prefabObj.transform.localRotation = SqToContrLink[constSquare].StagesControllers[i].CeilingCollider.transform.localRotation;

                        var partMarker = prefabObj.GetComponent<ConstructionPartMarker>();
                        partMarker.Init(SqToContrLink[constSquare].StagesControllers[i]);

                        AddAdditionalItem(partMarker, buildingItem.AdditionalItemPrefab);
                    }
                    if (!String.IsNullOrEmpty(stage[ConstructionSquare.Stairs]) && IsConstructionItem(stage[ConstructionSquare.Stairs]) && SqToContrLink[constSquare].StagesControllers.Count > i)
                    {
                        var name = stage[ConstructionSquare.Stairs];
                        //Create part
                        var buildingItem = ItemHolderFactory.GetItem(name, 1, -1).Item as ConstructionItem;

                        if (!ConstructionPrefabsDict.ContainsKey(name))
                        {
                            ConstructionPrefabsDict[name] = Resources.Load<GameObject>(buildingItem.ConstructionPrefab);
                        }

                        var prefabObj = Instantiate(ConstructionPrefabsDict[name], Vector3.zero, Quaternion.identity);

                        SqToContrLink[constSquare].StagesControllers[i].Stairs = prefabObj;
                        prefabObj.transform.position = SqToContrLink[constSquare].StagesControllers[i].StairsCollider.transform.position;
                        prefabObj.transform.localRotation = SqToContrLink[constSquare].StagesControllers[i].StairsCollider.transform.localRotation;

                        var partMarker = prefabObj.GetComponent<ConstructionPartMarker>();
                        partMarker.Init(SqToContrLink[constSquare].StagesControllers[i]);

                        AddAdditionalItem(partMarker, buildingItem.AdditionalItemPrefab);
                    }

                    // Runs once per stage after all six slots, so both calls see every part placed
                    // for this stage.
                    if (SqToContrLink.ContainsKey(constSquare) && SqToContrLink[constSquare].StagesControllers.Count > i)
                    {
                        SqToContrLink[constSquare].StagesControllers[i].UpdateColliders();
                        SqToContrLink[constSquare].StagesControllers[i].CheckMaxStage();
                    }

                    i++;
                }
            }
        }

        /// <summary>
        /// Applies each part listed in a network message. A change whose position has no square
        /// gets null from GetSquare, and the overload's HasStage check then drops it.
        /// </summary>
        public void AddConstructionPart(JM_CreateConstructionPart message)
        {
            if (message == null || message.ConstructionParts == null)
                return;

            foreach (var change in message.ConstructionParts)
            {
                ConstructionSquare constSquare = GetSquare(change.PosX, change.PosZ);
                // PartId is cast directly to ConstructionPartType. A number outside the enum
                // matches no switch case, so nothing is placed.
                AddConstructionPart(constSquare, change.Stage, change.ItemName, (ConstructionPartType)change.PartId);
            }
        }

        /// <summary>
        /// Spawns one part into a stage slot. It returns without placing anything when the square
        /// has no linked controller or the stage index is out of range, when the name is empty or
        /// is not a construction item, or when its prefab fails to load. The part is spawned at the
        /// slot's collider, handed together with that collider to the stage controller through
        /// SetConstructionPart, and then snapped to the collider's position and rotation.
        /// </summary>
        public void AddConstructionPart(ConstructionSquare constSquare, int stageId, string itemName, ConstructionPartType partType)
        {
            if (!HasStage(constSquare, stageId) || String.IsNullOrEmpty(itemName))
                return;

            var itemHolder = ItemHolderFactory.GetItem(itemName, 1, -1);
            if (itemHolder == null)
                return;
            var buildingItem = itemHolder.Item as ConstructionItem;
            if (buildingItem == null)
                return;

            if (!ConstructionPrefabsDict.ContainsKey(itemName))
            {
                ConstructionPrefabsDict[itemName] = Resources.Load<GameObject>(buildingItem.ConstructionPrefab);
            }

            // A null from Resources.Load stays cached under the name, so later calls for that name
            // also stop here without reloading.
            if (ConstructionPrefabsDict[itemName] == null)
                return;

            GameObject objCollider = null;

            // HasStage has already confirmed that stageId is in range for this square's
            // controller.
            var stageCont = SqToContrLink[constSquare].StagesControllers[stageId];

            //place GameObject

            switch (partType)
            {
                case ConstructionPartType.Ceiling:
                    objCollider = stageCont.CeilingCollider.gameObject;
                    break;
                case ConstructionPartType.DWall:
                    objCollider = stageCont.DWallCollider.gameObject;
                    break;
                case ConstructionPartType.UWall:
                    objCollider = stageCont.UWallCollider.gameObject;
                    break;
                case ConstructionPartType.RWall:
                    objCollider = stageCont.RWallCollider.gameObject;
                    break;
                case ConstructionPartType.LWall:
                    objCollider = stageCont.LWallCollider.gameObject;
                    break;
                case ConstructionPartType.Stairs:
                    objCollider = stageCont.StairsCollider.gameObject;
                    break;

            }

            if (objCollider != null)
            {
                var prefabObj = Instantiate(ConstructionPrefabsDict[itemName], objCollider.transform.position, Quaternion.identity);

                var partMarker = prefabObj.GetComponent<ConstructionPartMarker>();
                var collider = objCollider.GetComponent<BoxCollider>();

                AddAdditionalItem(partMarker, buildingItem.AdditionalItemPrefab);
                stageCont.SetConstructionPart(prefabObj, collider, true);

                // Position is set again and rotation is set only here, after SetConstructionPart,
                // so the part ends on the slot's pose once that call returns.
                prefabObj.transform.position = objCollider.transform.position;
                prefabObj.transform.localRotation = objCollider.transform.localRotation;
            }
        }

        /// <summary>
        /// Mirrors the add path: each change is looked up by position and cleared. Unknown
        /// positions and stage indices are ignored.
        /// </summary>
        public void DestroyConstructionPart(JM_DestroyConstructionPart message)
        {
            if (message == null || message.ConstructionParts == null)
                return;

            foreach (var change in message.ConstructionParts)
            {
                ConstructionSquare constSquare = GetSquare(change.PosX, change.PosZ);
                DestroyConstructionPart(constSquare, change.Stage, (ConstructionPartType) change.PartId);
            }
        }

        /// <summary>
        /// Only ClearPart on the one stage runs. The square, its controller and the other stages
        /// are left in place.
        /// </summary>
        public void DestroyConstructionPart(ConstructionSquare constSquare, int stageId, ConstructionPartType partType)
        {
            if (!HasStage(constSquare, stageId))
                return;

            var stageCont = SqToContrLink[constSquare].StagesControllers[stageId];
            stageCont.ClearPart(partType);
        }

        /// <summary>
        /// True only when the square is non-null, has a non-null controller in SqToContrLink, and
        /// stageId is between 0 and the stage count minus 1. With three stages, indices 0 to 2 pass
        /// and 3 fails.
        /// </summary>
        private bool HasStage(ConstructionSquare constSquare, int stageId)
        {
            if (constSquare == null || !SqToContrLink.ContainsKey(constSquare) || SqToContrLink[constSquare] == null)
                return false;
            var stages = SqToContrLink[constSquare].StagesControllers;
            return stages != null && stageId >= 0 && stageId < stages.Count;
        }

        /// <summary>
        /// True when the name is a known construction item, as AddConstructionPart requires.
        /// </summary>
        private static bool IsConstructionItem(string itemName)
        {
            var itemHolder = ItemHolderFactory.GetItem(itemName, 1, -1);
            return itemHolder != null && itemHolder.Item is ConstructionItem;
        }

        /// <summary>
        /// For each position in the message, clears the controller of every square at that position
        /// and calls ClearDestroy on the square. The squares stay in ConstructionSquares here, and
        /// RefreshMapConstructions later removes those with IsDestroyed set. Every matching square
        /// needs a controller entry, because the dictionary indexer throws for a missing key.
        /// Without a message, the method does nothing.
        /// </summary>
        public void DestroyMapConstructions(JM_DestroyConstructions incomingInfo = null)
        {
            if (incomingInfo != null)
            {
                foreach (var square in incomingInfo.Constructions)
                {
                    foreach (var currentSquare in ConstructionSquares)
                    {
                        if (currentSquare.PosX == square.PosX && currentSquare.PosZ == square.PosZ)
                        {
                            SqToContrLink[currentSquare].Clear();
                            currentSquare.ClearDestroy();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the item's extra prefab under the marker's door placer, or under its window
        /// placer when there is no door placer. Its local position and rotation are zeroed so it
        /// sits exactly at the placer. Nothing is added when the name is empty or the marker has
        /// neither placer.
        /// </summary>
        private void AddAdditionalItem(ConstructionPartMarker constPartMark, string prefabName)
        {
            if (constPartMark.DoorPlacer != null && !String.IsNullOrEmpty(prefabName))
            {
                var additObj = Resources.Load<GameObject>(prefabName);
                var additObjIns = Instantiate(additObj, Vector3.zero, Quaternion.identity);
                // Setting the parent keeps the world pose, which is why the local position and
                // rotation are reset afterwards.
                additObjIns.transform.parent = constPartMark.DoorPlacer.transform;
                additObjIns.transform.localPosition = Vector3.zero;
                additObjIns.transform.localRotation = Quaternion.identity;
            }
            else if (constPartMark.WindowPlacer != null && !String.IsNullOrEmpty(prefabName))
            {
                var additObj = Resources.Load<GameObject>(prefabName);
                var additObjIns = Instantiate(additObj, Vector3.zero, Quaternion.identity);
                additObjIns.transform.parent = constPartMark.WindowPlacer.transform;
                additObjIns.transform.localPosition = Vector3.zero;
                additObjIns.transform.localRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// Removes every square with IsDestroyed set. The squares are collected first because
        /// removing items inside a foreach over the same list would throw. Their SqToContrLink
        /// entries are left in place.
        /// </summary>
        public void RefreshMapConstructions()
        {
            var destroyedSquares = new List<ConstructionSquare>();
            foreach (var square in ConstructionSquares)
            {
                if (square.IsDestroyed)
                    destroyedSquares.Add(square);
            }
            foreach (var destroyedSquare in destroyedSquares)
            {
                ConstructionSquares.Remove(destroyedSquare);
            }
        }

        /// <summary>
        /// Matches the integer cell origin exactly, so callers must pass snapped coordinates.
        /// Returns the first match, or null when there is none.
        /// </summary>
        public ConstructionSquare GetSquare(int posX, int posZ)
        {
            foreach (var square in ConstructionSquares)
            {
                if (square.PosX == posX && square.PosZ == posZ)
                    return square;
            }
            return null;
        }
    }
}
