/*
 * Fixed shop pack IDs with their counts and prices. The constructor fills items with one entry per
 * pack, mapping each pack ID to its count, so items["shop_pack_2"] gives 25. Prices and the
 * currency ID are kept only as constants and are not added to the dictionary.
 */
using System.Collections.Generic;

public class mStoreInventory
{
    public const string SHOP_PACK_0_ID = "shop_pack_0";
    /// <summary>
    /// Pack 0 maps to a count of 0 and has no price constant.
    /// </summary>
    public const int SHOP_PACK_0_COUNT = 0;


    public const string SHOP_PACK_1_ID = "shop_pack_1";
    public const int SHOP_PACK_1_COUNT = 10; 
    public const float SHOP_PACK_1_PRICE = 0.99f;

    public const string SHOP_PACK_2_ID = "shop_pack_2";
    public const int SHOP_PACK_2_COUNT = 25;
    public const float SHOP_PACK_2_PRICE = 1.99f;

    public const string SHOP_PACK_3_ID = "shop_pack_3";
    public const int SHOP_PACK_3_COUNT = 50;
    public const float SHOP_PACK_3_PRICE = 2.99f;

    public const string SHOP_PACK_4_ID = "shop_pack_4";
    public const int SHOP_PACK_4_COUNT = 100;
    public const float SHOP_PACK_4_PRICE = 3.99f;

    public const string SHOP_CURRENCY_ID = "currency_shop";

    public Dictionary<string, int> items;
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so every pack ID must be distinct.
    /// </summary>
    public mStoreInventory()
    {
        items = new Dictionary<string, int>();
        items.Add(SHOP_PACK_0_ID, SHOP_PACK_0_COUNT);
        items.Add(SHOP_PACK_1_ID, SHOP_PACK_1_COUNT);
        items.Add(SHOP_PACK_2_ID, SHOP_PACK_2_COUNT);
        items.Add(SHOP_PACK_3_ID, SHOP_PACK_3_COUNT);
        items.Add(SHOP_PACK_4_ID, SHOP_PACK_4_COUNT);
    }
}
