namespace Assets.Scripts.Multiplayer
{
	public enum MultiplayerMode
	{
		None,
		Host,
		/// <summary>
		/// Slave receives the host's world when the constructions message arrives.
		/// </summary>
		Slave
	}
}
