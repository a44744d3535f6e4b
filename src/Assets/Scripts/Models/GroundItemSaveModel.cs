using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.Models 
{
	/// <summary>
	/// Save record for a placed item: its position, its rotation in degrees around each axis, its
	/// health and its contents.
	/// </summary>
	public class GroundItemSaveModel
	{
        #region Fields

        public string ItemName;

        public float CurrentHp;

        public bool IsActive;

        /// <summary>
        /// items now can be placed on any place (not island), so need island name for save them;
        /// remaining null from old version saves - set default value island
        /// </summary>
        string _islandName;
	    public string IslandName 
        {
            get 
            {
                if(string.IsNullOrEmpty(_islandName))
                    return "SmallIsland";

                return _islandName;
            }
            set
            {
                _islandName = value;
            }
        }

        public float PosX;
        public float PosY;
        public float PosZ;

        public float Pitch;
        public float Roll;
        public float Yaw;

        public InventoryBaseListSaveModel InventoryList;
	    #endregion
    }
}
