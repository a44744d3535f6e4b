using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// Использовать как базовый клас для всех итемов которые лежат на земле, можно разрушить бросив Лаунчером. В инспекторе необходимо
    /// заполнить StrengthPoints для того чтобы добавить возможность разрушить итем.
    /// </summary>
    public class GroundDestouableItemController : GroundItemController, IDestructibleThing
    {
        public float StrengthPoints;
        private float _maxHp;

        // Use this for initialization
        void Start()
        {
            // Max HP is the inspector value, taken before any hit.
            _maxHp = StrengthPoints;
        }

        /// <summary>
        /// If StrengthPoints is left at 0, the first hit destroys the item, as 0 minus the damage
        /// is never above 0.
        /// </summary>
        public void Hit(ItemHolder item)
        {
            StrengthPoints -= item.Item.DamagePoints;

            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        private void SelfDestroy()
        {
            Destroy(this.gameObject);
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }
    }
}
