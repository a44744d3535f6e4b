/*
 * Receives lobby status keys and the call that hides the lobby.
 */
namespace Assets.Scripts.Multiplayer
{
	public interface MPLobbyListener
	{
		void SetLobbyStatusMessage(string message);
		void HideLobby();
	}
}
