// Socket server stand-in: the farm's tables, the same files the client reads
// (src/StreamingAssets/gamefkby/Configer/Fish*Data.csv, copied to Configer/ beside this program):
// the farm fish, the pond's levels and sizes, the shop (fish food, diamonds), the stones, and the
// cannon, prop and ticket items; and what kind of bag item an id is (the client's Msg.ItemType) and
// its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace Servers
{
    public static class FarmTables
    {
        public class FishRow
        {
            public int ItemId, FishId, GrowCycle, Power, Space, Exp, GrowPower, Price, FoodLevel, ItemTypes, ProduceTimes;
            public int ExpMin, ExpMax, FoodLevel2, FoodMin, FoodMax, StoneMin, StoneMax, DiamondMin, DiamondMax;
            public string Name;
        }

        public class LevelRow
        {
            public int NeedXp;
            public List<int> Fishs = new List<int>();
        }

        public class SizeRow
        {
            public int Capacity, Gold;
        }

        /// <summary>A fish food of the shop (item type 4): its price, unit (2 a bag of PerBag), power per item and level.</summary>
        public class FoodRow
        {
            public int Id, Price, Unit, Power, PerBag, Level;
            public string Name, Remarks;
        }

        public class StoneRow
        {
            public int Id, FishId, StoneType, NeedNumber;
        }

        // The client's Msg.ItemType values.
        public const int Gold = 0, FishItem = 1, Stone = 2, FishFood = 3, Gun = 4, Other = 5, Diamond = 6, ExchangeCard = 7;

        public static readonly List<FishRow> Fish = new List<FishRow>();
        public static readonly Dictionary<int, LevelRow> Levels = new Dictionary<int, LevelRow>();
        public static readonly Dictionary<int, SizeRow> Sizes = new Dictionary<int, SizeRow>();
        /// <summary>The food in the shop's order (from the cheapest).</summary>
        public static readonly List<FoodRow> Food = new List<FoodRow>();
        public static readonly List<StoneRow> Stones = new List<StoneRow>();
        /// <summary>Item id -> name of the other bag items (cannons, props, tickets, diamonds).</summary>
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        static readonly Dictionary<int, int> s_Types = new Dictionary<int, int>();
        /// <summary>The diamonds' item id (0 when the shop table has none).</summary>
        public static int DiamondId;

        static FarmTables()
        {
            foreach (string[] r in Rows("FishData.csv"))
            {
                Fish.Add(new FishRow
                {
                    ItemId = Int(r[0]), Name = r[1], FishId = Int(r[2]), GrowCycle = Int(r[3]), Power = Int(r[4]), Space = Int(r[5]), Exp = Int(r[6]),
                    GrowPower = Int(r[7]), Price = Int(r[8]), FoodLevel = Int(r[9]), ItemTypes = Int(r[13]), ProduceTimes = Int(r[14]),
                    ExpMin = Int(r[15]), ExpMax = Int(r[16]), FoodLevel2 = Int(r[17]), FoodMin = Int(r[19]), FoodMax = Int(r[20]),
                    StoneMin = Int(r[22]), StoneMax = Int(r[23]), DiamondMin = Int(r[24]), DiamondMax = Int(r[25]),
                });
                s_Types[Int(r[0])] = FishItem;
            }
            foreach (string[] r in Rows("FishFarmData.csv"))
            {
                LevelRow level = new LevelRow { NeedXp = Int(r[1]) };
                foreach (string id in r[2].Split('.', StringSplitOptions.RemoveEmptyEntries)) level.Fishs.Add(Int(id));
                Levels[Int(r[0])] = level;
            }
            foreach (string[] r in Rows("FishFarmSizeData.csv")) Sizes[Int(r[0])] = new SizeRow { Capacity = Int(r[1]), Gold = Int(r[2]) };
            foreach (string[] r in Rows("FishStoneData.csv"))
            {
                Stones.Add(new StoneRow { Id = Int(r[0]), FishId = Int(r[1]), StoneType = Int(r[4]), NeedNumber = Int(r[7]) });
                s_Types[Int(r[0])] = Stone;
                s_Names[Int(r[0])] = r[2];
            }
            foreach (string[] r in Rows("FishShopData.csv"))
            {
                // Item type 4 is fish food, 2 diamonds.
                if (Int(r[2]) == 4)
                {
                    Food.Add(new FoodRow { Id = Int(r[0]), Name = r[1], Price = Int(r[3]), Unit = Int(r[4]), Power = Int(r[5]), PerBag = Int(r[6]), Level = Int(r[7]), Remarks = r[8] });
                    s_Types[Int(r[0])] = FishFood;
                }
                else if (Int(r[2]) == 2)
                {
                    DiamondId = Int(r[0]);
                    s_Types[DiamondId] = Diamond;
                }
                s_Names[Int(r[0])] = r[1];
            }
            Food.Sort((a, b) => a.Level.CompareTo(b.Level));
            AddItems("FishBatteryData.csv", Gun);
            AddItems("FishPropData.csv", Other);
            AddItems("FishTicketData.csv", ExchangeCard);
        }

        static void AddItems(string file, int type)
        {
            foreach (string[] r in Rows(file))
            {
                s_Types[Int(r[0])] = type;
                s_Names[Int(r[0])] = r[1];
            }
        }

        /// <summary>The kind of bag item an id is (Gold for an unknown id).</summary>
        public static int ItemType(int itemId)
        {
            int type;
            return s_Types.TryGetValue(itemId, out type) ? type : Gold;
        }

        public static string Name(int itemId)
        {
            string name;
            if (s_Names.TryGetValue(itemId, out name)) return name;
            FishRow fish = Fish.Find(f => f.ItemId == itemId);
            return fish != null ? fish.Name : "";
        }

        static int Int(string text)
        {
            int value;
            return int.TryParse(text.Trim(), out value) ? value : 0;
        }

        /// <summary>A table's rows below its header line, split at commas.</summary>
        static List<string[]> Rows(string file)
        {
            List<string[]> rows = new List<string[]>();
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Configer", file));
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length > 0) rows.Add(lines[i].Split(','));
            }
            return rows;
        }
    }
}
