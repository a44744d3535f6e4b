namespace Assets.Scripts.Models
{
	/// <summary>
	/// What an animal or a hunter is doing now.
	/// </summary>
	public enum AnimalState
	{
		Idle,
		Walk,
		Run,
		Attack,
		Dead
	}
}
