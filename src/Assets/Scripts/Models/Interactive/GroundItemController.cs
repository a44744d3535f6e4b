using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// Класс нужен для того момента пока запихиваем итем в инвентарь из земли, пока поднимаем итем с земли, в этот момент времени объеккт перестает существовать,
    /// а сами данные остаются
    /// </summary>
    public class GroundItemController : MonoBehaviour
    {
        /// <summary>
        /// Set from outside. This class does not read it.
        /// </summary>
        public string IslandName { get; set; }
   }
}
