using System;

namespace Assets.Scripts.Controllers.PlayerActions
{
	/// <summary>
	/// A swing of a hand weapon or tool. OnAttackTime is called once, when the swing reaches its
	/// target halfway through.
	/// </summary>
	public class MeleeAttack : BasePlayerAction
	{
		public Action OnAttackTime;

		private const float AttackMoment = 0.4f;
		private bool _attacked;

		public MeleeAttack()
		{
			Duration = 0.8f;
		}

		public override void Init()
		{
			base.Init();
			_attacked = false;
		}

		public override void OnUpdate(float deltaTime)
		{
			if (IsDone)
				return;
			if (!_attacked && Elapsed + deltaTime >= AttackMoment)
			{
				_attacked = true;
				if (OnAttackTime != null)
					OnAttackTime();
			}
			base.OnUpdate(deltaTime);
		}
	}
}
