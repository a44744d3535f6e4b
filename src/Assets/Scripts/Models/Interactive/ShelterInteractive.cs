/*
 * A destructible shelter. Each Hit subtracts the item's DamagePoints from StrengthPoints and
 * destroys the object at zero or below. The starting strength is kept as the maximum returned by
 * GetMaxHp.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
	public class ShelterInteractive : MonoBehaviour, IDestructibleThing
	{
		public float StrengthPoints;

		private float _maxHp;

		private void Start()
		{
			_maxHp = StrengthPoints;
		}

		public void Hit(ItemHolder item)
		{
			StrengthPoints -= item.Item.DamagePoints;

			if (StrengthPoints <= 0)
			{
				SelfDestroy();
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

		private void SelfDestroy()
		{
			Destroy(gameObject);
		}
	}
}
