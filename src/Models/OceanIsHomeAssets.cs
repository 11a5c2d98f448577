/*
 * Supplies the store library with its asset catalogue through IStoreAssets. The catalogue holds
 * six single-use goods, each bought through the market with a product id that doubles as its item
 * id.
 */
using Soomla.Store;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Defines the game's store assets: the single-use money packs sold
    /// through the market. No currencies, currency packs or categories are used.
    /// </summary>
    public class OceanIsHomeAssets : IStoreAssets
    {

        /// <summary>
        /// Each constant is both the good's item id and the market product id given to
        /// PurchaseWithMarket, so changing one changes both.
        /// </summary>
        public const string BUY_800_DOLLARS_NEW_ID = "buy_1_id";
        public const string BUY_4400_DOLLARS_NEW_ID = "buy_2_id";
        public const string BUY_12000_DOLLARS_NEW_ID = "buy_3_id";
        public const string BUY_21500_DOLLARS_NEW_ID = "buy_4_id";
        public const string BUY_45000_DOLLARS_NEW_ID = "buy_5_id";
        public const string BUY_100000_DOLLARS_NEW_ID = "buy_6_id";


        // Purchase Types
        public static VirtualGood BUY_800_NEW_SUVG = new SingleUseVG("+800", "+800 dollars", BUY_800_DOLLARS_NEW_ID, new PurchaseWithMarket(BUY_800_DOLLARS_NEW_ID, 0.99));
        /// <summary>
        /// Each good pairs a name, a description, its id and a market price. Prices rise from 0.99
        /// to 99.99 across the six goods.
        /// </summary>
        public static VirtualGood BUY_4400_NEW_SUVG = new SingleUseVG("+4400", "+4400 dollars", BUY_4400_DOLLARS_NEW_ID, new PurchaseWithMarket(BUY_4400_DOLLARS_NEW_ID, 5.99));

        /// <summary>
        /// This description alone contains a line break between the number and the word.
        /// </summary>
        public static VirtualGood BUY_12000_NEW_SUVG = new SingleUseVG("+12000", "+12000 \n dollars", BUY_12000_DOLLARS_NEW_ID, new PurchaseWithMarket(BUY_12000_DOLLARS_NEW_ID, 14.99));

        public static VirtualGood BUY_21500_NEW_SUVG = new SingleUseVG("+21500", "+21500 dollars", BUY_21500_DOLLARS_NEW_ID, new PurchaseWithMarket(BUY_21500_DOLLARS_NEW_ID, 24.99));

        public static VirtualGood BUY_45000_NEW_SUVG = new SingleUseVG("+45000", "+45000 dollars", BUY_45000_DOLLARS_NEW_ID, new PurchaseWithMarket(BUY_45000_DOLLARS_NEW_ID, 49.99));

        public static VirtualGood BUY_100000_NEW_SUVG = new SingleUseVG("+100000", "+100000 dollars", BUY_100000_DOLLARS_NEW_ID, new PurchaseWithMarket(BUY_100000_DOLLARS_NEW_ID, 99.99));

        /** IStoreAssets Methods **/

        public int GetVersion()
        {
            return 9;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            // The empty interface results are returned as empty arrays rather than null, so
            // callers can iterate without a null check.
            return new VirtualCurrency[]{};
        }

        public VirtualGood[] GetGoods()
        {
            // All six static goods are listed, in order of rising price.
            return new VirtualGood[] { BUY_800_NEW_SUVG, BUY_4400_NEW_SUVG, BUY_12000_NEW_SUVG, BUY_21500_NEW_SUVG, BUY_45000_NEW_SUVG, BUY_100000_NEW_SUVG };
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[] { };
        }

        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] { };
        }
    }
}
