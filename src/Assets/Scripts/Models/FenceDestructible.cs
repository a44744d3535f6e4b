/*
 * Gives a fence 2000 hit points, and each Hit lowers them by the striking item's DamagePoints. The
 * fence's game object is destroyed once they reach zero or below, so at 500 damage per hit it
 * takes four hits.
 */
using UnityEngine;

namespace Assets.Scripts.Models 
{
    public class FenceDestructible : MonoBehaviour, IDestructibleThing
    {

        private float _maxHp;
        private float _currentHp;

        void Start()
        {
            _maxHp = 2000f;
            _currentHp = _maxHp;
        }

        public void Hit(ItemHolder item)
        {
            _currentHp -=item.Item.DamagePoints;
            if(_currentHp <= 0)
                SelfDestroy();
        }

        public float GetHp()
        {
            return _currentHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        private void SelfDestroy()
        {
            GameObject.Destroy(gameObject);
        }
    }
}
