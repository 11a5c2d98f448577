/*
 * Runs a timed player action: OnUpdate adds frame time until CurrentActionTime reaches ActionTime,
 * then sets IsDone and ignores further updates.
 */
namespace Assets.Scripts.Controllers.PlayerActions
{
	public class BasePlayerAction
	{
		protected float CurrentActionTime;
		protected float ActionTime;

		public bool IsDone { get; protected set; }

		public virtual void Init()
		{
			
		}

		public virtual void OnUpdate(float deltaTime)
		{
			if (IsDone) return;

			CurrentActionTime += deltaTime;
			if (CurrentActionTime >= ActionTime)
			{
				IsDone = true;
			}
		}
	}
}
