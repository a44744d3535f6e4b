/*
 * Receives another player's decoded position and rotation, animation number or object action, each
 * with the sender's participant id.
 */
namespace Assets.Scripts.Multiplayer
{
	public interface MPUpdateListener
	{
		void UpdateReceived(string senderId, float posX, float posY, float posZ, float rotX, float rotY, float rotZ);
		void AnimationUpdateReceived(string senderId, int animationType);
		void ActionUpdateReceived(string senderId, int actionType, int targetObjectId);
	}
}
