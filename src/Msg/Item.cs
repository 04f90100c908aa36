/*
 * Models inventory and shop records. The base Item is filled from a dictionary of string fields or
 * set member by member. Subclasses fix their Type and Kind in their constructors, and ShopItem
 * reads parsed JSON instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace Msg
{
    public class Item
    {

        public Item(Dictionary<string, string> dict)
        {
            this.Id = int.Parse(dict["id"]);
            this.Name = Regex.Unescape(dict["name"]);
            this.Num = int.Parse(dict["amount"]);
            this.Type = (ItemType)int.Parse(dict["type"]);
            this.Kind = (KindType)int.Parse(dict["kind"]);
            this.Desc = Regex.Unescape(dict["desc"]);
         }

        public Item()
        {

        }
        public int Id { get; set; }
        public string Name { get; set; }
        public int Num { get; set; }
        public KindType Kind { get; set; }
        public ItemType Type { get; set; }
        public int Price { get; set; }

        public string Desc { get; set; }


        public int CombId { get; set; }

        public int CombNeedStone { get; set; }

    }

    public class FishStoneItem : Item
    {
        /// <summary>
        /// The base constructor parses first, and the Type and Kind read from the dictionary are
        /// then replaced with the fish stone values.
        /// </summary>
        public FishStoneItem(Dictionary<string, string> dict) : base(dict)
        {
            this.Type = ItemType.Stone;
            this.Kind = KindType.FishStone;
        }
        public FishStoneItem()
        {
            this.Type = ItemType.Stone;
            this.Kind = KindType.FishStone;
        }
    }

    public class FishItem : Item
    {
        public FishItem()
        {
            this.Type = ItemType.Fish;
            this.Kind = KindType.defind0;
        }
    }

    public class GunStoneItem : Item
    {
        public GunStoneItem()
        {
            this.Type = ItemType.Stone;
            this.Kind = KindType.GunStone;
        }
    }


    public class GunItem : Item
    {
        public GunItem()
        {
            this.Type = ItemType.Gun;
            this.Kind = KindType.defind0;
        }
    }

    public class FoodItem : Item
    {
        public FoodItem()
        {

        }
    }

    public class ShopItem : Item
    {
         public ShopItem(JSONObject data)
        {
            // JSON numbers are read as float and truncated to int, so 12.9 becomes 12.
            this.Id = (int) data["id"].f;
            this.Name = Regex.Unescape( data["name"].str);
            this.Price = (int) data["price"].f;
        }


         /// <summary>
         /// The flag only selects this overload, which reads the farm field names and keeps the
         /// name without unescaping it.
         /// </summary>
         public ShopItem(JSONObject data,bool farm)
         {
            this.Id = (int)data["item_id"].f;
            this.Name = data["name"].str;
            this.Price = (int)data["need_coins"].f;
            this.Desc = data["note"].str;
         }

    }
}
