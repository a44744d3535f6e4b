/// <summary>
/// States of the firearm held in the hands.
/// </summary>
public enum FireWeaponStates
{
	Idle,
	Walk,
	Run,
	Fire,
	Reload1,
	Reload2
}
