namespace Assets.Scripts.Models
{
	/// <summary>
	/// Player animations sent to the other players as numbers.
	/// </summary>
	public enum PlayerAnimationType
	{
		Idle,
		Walk,
		Run,
		MeleeAttack,
		Jump,
		BowAttack
	}
}
