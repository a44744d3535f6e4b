/*
 * Runs the in-game multiplayer window, which has invite, show-invites and close buttons and is
 * registered as the lobby listener of the local multiplayer controller. Invite starts a friends
 * invitation as host only when the player is already authenticated. Show-invites accepts a friend
 * invite and switches the game to slave mode.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Multiplayer;
using UnityEngine;

namespace Assets.Scripts.UI.Menu.Open
{
	public class UiIngameMultiplayerView : UIView, MPLobbyListener
	{
	    public GameObject CloseWindowButton;
	    public GameObject InviteButton;
	    public GameObject ShowInvitesButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            UIEventListener.Get(InviteButton).onClick += OnInviteClicked;
            UIEventListener.Get(ShowInvitesButton).onClick += ShowInvitesClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            // Makes this view the receiver of lobby callbacks, so HideLobby from the controller
            // hides it.
            gameManager.Player.LocalMultiplayerController.LobbyListener = this;
        }

	    private void OnInviteClicked(GameObject go)
	    {
	        if (GameManager.Player.LocalMultiplayerController.IsAuthenticated())
	        {
                GameManager.Player.LocalMultiplayerController.StartFriendsInvitation();
                GameManager.CurrentMultiplayerMode = MultiplayerMode.Host;
            }
            else
	        {
	            // No invitation starts on this click and the mode stays unchanged, so the player
	            // has to press Invite again after signing in.
	            GameManager.Player.LocalMultiplayerController.TrySilentSignIn();
	        }
	    }

        private void ShowInvitesClicked(GameObject go)
        {
            GameManager.Player.LocalMultiplayerController.AcceptFriendInvite();
            GameManager.CurrentMultiplayerMode = MultiplayerMode.Slave;
        }

        private void OnCloseClicked(GameObject go)
	    {
	        Hide();
	    }

        public void SetLobbyStatusMessage(string message)
        {
            
        }

        public void HideLobby()
        {
            Hide();
        }
    }
}
