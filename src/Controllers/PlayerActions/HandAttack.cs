/*
 * Runs a 1.3-second hand attack that fires OnAttackTime once, on the first update where elapsed
 * time exceeds 1.0 second; Init must run first to set both times.
 */
using System;

namespace Assets.Scripts.Controllers.PlayerActions
{
	public class HandAttack : BasePlayerAction
	{
		public Action OnAttackTime;
		private float _attackTime;
		private bool _attacked;

		public override void Init()
		{
			base.Init();
			ActionTime = 1.3f;
			_attackTime = 1.0f;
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
