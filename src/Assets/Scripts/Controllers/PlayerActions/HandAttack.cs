namespace Assets.Scripts.Controllers.PlayerActions
{
	/// <summary>
	/// A punch with bare hands: it only takes its time.
	/// </summary>
	public class HandAttack : BasePlayerAction
	{
		public HandAttack()
		{
			Duration = 0.5f;
		}
	}
}
