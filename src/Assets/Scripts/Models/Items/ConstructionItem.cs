/*
 * Base for building parts: from one prefab name the constructor builds both the built-object path
 * and the template path, and it chooses the snap points by part type. For example, "WoodWall"
 * gives "Prefabs/Constructions/WoodWall" and "Prefabs/Constructions/Templates/WoodWall".
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A building part. PositionsInBuildSquare are the points of a 4x4 build square it snaps to.
    /// </summary>
    public class ConstructionItem : ItemBase
    {
        public ConstructionObjectType ConstructionType { get; protected set; }
        public string ConstructionPrefab { get; protected set; }
        public string ConstructionPrefabTemplate { get; protected set; }
        public string AdditionalItemPrefab { get; protected set; }
        public List<Vector3> PositionsInBuildSquare { get; protected set; }

        protected ConstructionItem(string name, ConstructionObjectType type, string prefab) : base(name, ItemCategory.Construction)
        {
            ConstructionType = type;
            ConstructionPrefab = "Prefabs/Constructions/" + prefab;
            ConstructionPrefabTemplate = "Prefabs/Constructions/Templates/" + prefab;
            switch (type)
            {
                case ConstructionObjectType.Wall:
                    // Midpoints of the four square edges, one for each side a wall can stand on.
                    PositionsInBuildSquare = new List<Vector3> { new Vector3(2, 0, 0), new Vector3(4, 0, 2), new Vector3(2, 0, 4), new Vector3(0, 0, 2) };
                    break;
                case ConstructionObjectType.Pillar:
                    // The four corners of the 4x4 square.
                    PositionsInBuildSquare = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 0, 4), new Vector3(0, 0, 4) };
                    break;
                default:
                    // Foundation, Ceiling and Stairs all use the single centre point.
                    PositionsInBuildSquare = new List<Vector3> { new Vector3(2, 0, 2) };
                    break;
            }
        }
    }
}
