/*
 * Runs a 0.6-second melee attack that fires OnAttackTime once, on the first update where elapsed
 * time exceeds 0.4 seconds; Init must run first to set both times.
 */
using System;

namespace Assets.Scripts.Controllers.PlayerActions
{
	public class MeleeAttack : BasePlayerAction
	{
		public Action OnAttackTime;
		private float _attackTime;
		private bool _attacked;

		public override void Init()
		{
			base.Init();
			ActionTime = 0.6f;
			_attackTime = 0.4f;
			CurrentActionTime = 0;
		}

		public override void OnUpdate(float deltaTime)
		{
			base.OnUpdate(deltaTime);
			if (!_attacked && CurrentActionTime > _attackTime)
			{
				_attacked = true;
				if (OnAttackTime != null) OnAttackTime();
			}
		}
	}
}
