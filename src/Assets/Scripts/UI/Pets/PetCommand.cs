namespace Assets.Scripts.UI.Pets
{
	/// <summary>
	/// Commands the player gives the pet.
	/// </summary>
	public enum PetCommand
	{
		Sit,
		Stand,
		GoOutside,
		Down,
		Come,
		Heel,
		Die,
		Good
	}
}
