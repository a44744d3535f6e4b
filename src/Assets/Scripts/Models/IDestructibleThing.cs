namespace Assets.Scripts.Models
{
	/// <summary>
	/// An object that loses health points when hit and breaks at zero.
	/// </summary>
	public interface IDestructibleThing
	{
		void Hit(ItemHolder item);

		float GetHp();

		float GetMaxHp();
	}
}
