namespace Assets.Scripts.Models.Interactive
{
	/// <summary>
	/// An object in the world that the player uses with the use button.
	/// </summary>
	public interface IBaseInteractive
	{
		/// <summary>
		/// Localization key of the message shown when Use refuses; null for the default one.
		/// </summary>
		string IsNotUsingLocalization { get; }

		bool Use();

		bool IsUsing();

		void Hide();
	}
}
