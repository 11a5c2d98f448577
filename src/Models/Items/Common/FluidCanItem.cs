/*
 * Item base that adds a held liquid, a capacity and a fill level.
 */
namespace Assets.Scripts.Models.Items.Common
{
    public class FluidCanItem : ItemBase
    {
        public LiquidItem LiquidItem;
        public float MaxFluidAmount;
        public float FluidAmount;
    }
}
