namespace Assets.Scripts.Models.Interactive
{
	/// <summary>
	/// An object that the player can pick up, carry and put down again.
	/// </summary>
	public interface IMoveable
	{
		bool LockMove { get; }

		bool Grab(PlayerViewController player);

		bool Place();
	}
}
