/*
 * Item effect whose EffectType is set to a fixed display label when it is constructed.
 */
namespace Assets.Scripts.Models.Items.ItemEffects
{
    public class ItemEffectDamageResistance : BaseItemEffect
    {
        public ItemEffectDamageResistance()
        {
            EffectType = "Damage Res.";
        }
    }
}
