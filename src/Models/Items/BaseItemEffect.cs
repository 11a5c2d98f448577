/*
 * Pairs an effect type string with an integer points value.
 */
namespace Assets.Scripts.Models.Items {
	public class BaseItemEffect {
		public string EffectType;
		public int EffectPoints;
	}
}
