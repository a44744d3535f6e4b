namespace Assets.Scripts.Models
{
	/// <summary>
	/// States of the first-person hands. Each one has a trigger of the same name in the hands
	/// animator; a weapon attack plays the right-hand attack, with or without the torch.
	/// </summary>
	public enum HandsStates
	{
		IdleWeapon,
		IdleWeaponWidthTorch,
		EmptyIdle,
		EmptyIdleWidthTorch,
		Run,
		RightHandAttack1,
		RightHandAttackWidthTorch,
		LeftHandAttack,
		RightHandBit,
		LeftHandBit,
		ChangeWeapon,
		AttackWeapon = RightHandAttack1,
		AttackWeaponWithTorch = RightHandAttackWidthTorch
	}
}
