/*
 * Equipment item that doesn't stack and is held using the CameraItem in-hand prefab.
 */
namespace Assets.Scripts.Models.Items.Other
{
    public class CameraItem : ItemBase
    {
        public CameraItem() : base("CameraItem", ItemCategory.Equipment)
        {
            IsStackable = false;
            InHandPrefab = "Prefabs/InHands/CameraItem";
        }
    }
}
