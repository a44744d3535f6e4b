namespace Assets.Scripts.Controllers.PlayerActions
{
	/// <summary>
	/// A player action that lasts a set time, such as one swing of an attack. While it runs the
	/// player starts no other action.
	/// </summary>
	public abstract class BasePlayerAction
	{
		protected float Duration;
		protected float Elapsed;

		public bool IsDone { get; protected set; }

		public virtual void Init()
		{
			Elapsed = 0f;
			IsDone = false;
		}

		public virtual void OnUpdate(float deltaTime)
		{
			if (IsDone)
				return;
			Elapsed += deltaTime;
			if (Elapsed >= Duration)
				IsDone = true;
		}
	}
}
