// Socket server stand-in: the fish farm (the room of game 1068, messages of type "yyc"). Each
// player has a pond (Farm): its fish, the pond's experience, level and size level; the items are
// the player's bag of the web server (WebShop.Bags), the money the bag money. The rules read the
// farm's tables, the files the client reads (FarmTables): a fish uses its power up at
// GrowPowerTotal / GrowCycle a second until it is below 20, is grown (can be caught) GrowCycle
// seconds after it came, has produce ProduceTimesPerDay times a day and starves GrowCycle * 0.8
// seconds after its power fell below 20. A reply goes back under the request's tag; a refusal is
// that tag with a code as the body: 1001 too few items (or too little money), 1002 the wrong kind,
// 1003 no such exchange, 1004 the pond's level too low, 1005 the pond full, 1007 no fish to feed,
// 1009 no produce. Sent unasked: come (on entering), fish_mature, fish_dead, lv_up.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Servers
{
    public class FarmFish
    {
        public int Id;
        public FarmTables.FishRow Row;
        /// <summary>The power it had at At (it falls from there).</summary>
        public double Stamina;
        public DateTime At;
        public DateTime Born;
        /// <summary>When its produce was last taken (Born before the first).</summary>
        public DateTime LastOutput;

        public bool Grown(DateTime now) { return (now - Born).TotalSeconds >= Row.GrowCycle; }

        public bool HasOutput(DateTime now) { return Row.ProduceTimes > 0 && (now - LastOutput).TotalSeconds >= 86400.0 / Row.ProduceTimes; }

        public bool Hungry(DateTime now) { return Power(now) < Row.Power * 0.6; }

        public double Power(DateTime now)
        {
            if (Stamina < 20) return Stamina;
            return Math.Max(Stamina - Row.GrowPower / (double)Row.GrowCycle * (now - At).TotalSeconds, 19.99);
        }

        /// <summary>Dead when it has been below 20 for GrowCycle * 0.8 seconds.</summary>
        public bool Starved(DateTime now)
        {
            double rate = Row.GrowPower / (double)Row.GrowCycle;
            double below20 = Stamina < 20 ? 0 : (Stamina - 20) / rate;
            return (now - At).TotalSeconds > below20 + Row.GrowCycle * 0.8;
        }

        public void SetPower(double power, DateTime now)
        {
            Stamina = power;
            At = now;
        }
    }

    public class Farm
    {
        public List<FarmFish> Fish = new List<FarmFish>();
        public int Exp;
        public int Lv = 1;
        public int PondLv = 1;
        public int NextId = 1;

        public FarmFish Find(int id) { return Fish.Find(f => f.Id == id); }

        public int SpaceUsed
        {
            get
            {
                int space = 0;
                foreach (FarmFish fish in Fish) space += fish.Row.Space;
                return space;
            }
        }

        public FarmFish Add(FarmTables.FishRow row, DateTime now)
        {
            FarmFish fish = new FarmFish { Id = NextId++, Row = row, Stamina = row.Power, At = now, Born = now, LastOutput = now };
            Fish.Add(fish);
            return fish;
        }
    }

    public static class SocketFarm
    {
        static readonly ConditionalWeakTable<User, Farm> s_Farms = new ConditionalWeakTable<User, Farm>();
        static readonly Random s_Random = new Random();

        /// <summary>The user's pond; a new one holds two small fish, and the bag some common food.</summary>
        public static Farm FarmOf(User user)
        {
            Farm farm;
            if (s_Farms.TryGetValue(user, out farm)) return farm;
            farm = new Farm();
            DateTime now = DateTime.UtcNow;
            FarmTables.FishRow first = FarmTables.Fish[0];
            farm.Add(first, now);
            farm.Add(first, now);
            FarmTables.FoodRow food = FarmTables.Food[0];
            Add(user, food.Id, 2 * food.PerBag);
            s_Farms.Add(user, farm);
            return farm;
        }

        static Dictionary<int, int> Bag(User user)
        {
            Dictionary<int, int> bag;
            if (!WebShop.Bags.TryGetValue(user.Uid, out bag)) WebShop.Bags[user.Uid] = bag = new Dictionary<int, int>();
            return bag;
        }

        static int Count(User user, int itemId)
        {
            int num;
            return Bag(user).TryGetValue(itemId, out num) ? num : 0;
        }

        /// <summary>Adds (or with a negative num takes) items; gives the new count.</summary>
        static int Add(User user, int itemId, int num)
        {
            int count = Count(user, itemId) + num;
            if (count > 0) Bag(user)[itemId] = count;
            else Bag(user).Remove(itemId);
            return count;
        }

        static void Refuse(SocketMessage m, int code)
        {
            m.Session.Send("yyc", m.Tag, code);
        }

        static Dictionary<string, object> Pool(Farm farm)
        {
            return new Dictionary<string, object> { { "exp", farm.Exp }, { "exp_lv", farm.Lv } };
        }

        /// <summary>Experience to the pond: reaching the next level's NeedXP goes up a level and starts again at 0.</summary>
        static void AddExp(Farm farm, int exp)
        {
            farm.Exp += exp;
            FarmTables.LevelRow next;
            if (FarmTables.Levels.TryGetValue(farm.Lv + 1, out next) && farm.Exp >= next.NeedXp)
            {
                farm.Lv++;
                farm.Exp = 0;
            }
        }

        /// <summary>Fish that starved leave the pond (the player is told when there).</summary>
        static void Sweep(SocketSession session, Farm farm)
        {
            DateTime now = DateTime.UtcNow;
            List<object> dead = new List<object>();
            foreach (FarmFish fish in farm.Fish.ToArray())
            {
                if (!fish.Starved(now)) continue;
                farm.Fish.Remove(fish);
                dead.Add(new Dictionary<string, object> { { "id", fish.Id } });
            }
            if (dead.Count > 0 && session != null) session.Send("yyc", "fish_dead", dead);
        }

        static Farm FarmOf(SocketMessage m)
        {
            Farm farm = FarmOf(m.User);
            Sweep(m.Session, farm);
            return farm;
        }

        [SocketRoute("connection", "joined", Game = "farm")]
        static void Joined(SocketMessage m)
        {
            m.Session.Send("yyc", "come", new Dictionary<string, object>());
        }

        /// <summary>{"fish_result": [{id, stamina, item_id, state: 0 growing | 1 grown}]}; a growing fish
        /// is announced (fish_mature) when it is grown, if the player is still there.</summary>
        [SocketRoute("yyc", "get_fish", Game = "farm")]
        static void GetFish(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            DateTime now = DateTime.UtcNow;
            List<object> list = new List<object>();
            foreach (FarmFish fish in farm.Fish)
            {
                list.Add(new Dictionary<string, object> { { "id", fish.Id }, { "stamina", fish.Power(now) }, { "item_id", fish.Row.ItemId }, { "state", fish.Grown(now) ? 1 : 0 } });
                if (!fish.Grown(now)) WhenGrown(m.Session, farm, fish);
            }
            m.Session.Send("yyc", "get_fish", new Dictionary<string, object> { { "fish_result", list } });
        }

        static void WhenGrown(SocketSession session, Farm farm, FarmFish fish)
        {
            SocketServer.After(fish.Row.GrowCycle - (DateTime.UtcNow - fish.Born).TotalSeconds, () =>
            {
                if (farm.Fish.Contains(fish)) session.Send("yyc", "fish_mature", new object[] { new Dictionary<string, object> { { "id", fish.Id } } });
            });
        }

        [SocketRoute("yyc", "get_fish_pool", Game = "farm")]
        static void GetPool(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            Dictionary<string, object> pool = Pool(farm);
            pool["pond_lv"] = farm.PondLv;
            m.Session.Send("yyc", "get_fish_pool", pool);
        }

        /// <summary>[{id, output_state: 1}] for the fish that have produce (1009 when none has).</summary>
        [SocketRoute("yyc", "out_put_state", Game = "farm")]
        static void OutputState(SocketMessage m)
        {
            DateTime now = DateTime.UtcNow;
            List<object> list = new List<object>();
            foreach (FarmFish fish in FarmOf(m).Fish)
            {
                if (fish.HasOutput(now)) list.Add(new Dictionary<string, object> { { "id", fish.Id }, { "output_state", 1 } });
            }
            if (list.Count == 0) Refuse(m, 1009);
            else m.Session.Send("yyc", "out_put_state", list);
        }

        /// <summary>
        /// Takes a fish's produce: ItemTypesOneTime of experience (item -1), its food, its stone and
        /// diamonds, each in its row's range. Gives [[item id, num]] (the items are in the bag, the
        /// experience in the pond).
        /// </summary>
        static List<int[]> TakeOutput(User user, Farm farm, FarmFish fish, DateTime now)
        {
            FarmTables.FishRow row = fish.Row;
            List<int[]> kinds = new List<int[]>();
            kinds.Add(new[] { -1, s_Random.Next(row.ExpMin, row.ExpMax + 1) });
            FarmTables.FoodRow food = FarmTables.Food.Find(f => f.Level == row.FoodLevel2);
            if (food != null && row.FoodMax > 0) kinds.Add(new[] { food.Id, s_Random.Next(row.FoodMin, row.FoodMax + 1) });
            FarmTables.StoneRow stone = FarmTables.Stones.Find(s => s.StoneType == 1 && s.FishId == row.FishId);
            if (stone != null && row.StoneMax > 0) kinds.Add(new[] { stone.Id, s_Random.Next(row.StoneMin, row.StoneMax + 1) });
            if (FarmTables.DiamondId != 0 && row.DiamondMax > 0) kinds.Add(new[] { FarmTables.DiamondId, s_Random.Next(row.DiamondMin, row.DiamondMax + 1) });
            while (kinds.Count > Math.Max(1, row.ItemTypes)) kinds.RemoveAt(s_Random.Next(kinds.Count));
            foreach (int[] item in kinds)
            {
                if (item[0] == -1) AddExp(farm, item[1]);
                else Add(user, item[0], item[1]);
            }
            fish.LastOutput = now;
            return kinds;
        }

        /// <summary>
        /// Every fish's produce: {"output": {"<fish id>": [{item_id, num}]}, "item_lst": [id, count, ...],
        /// "fish_pool": {exp, exp_lv}}.
        /// </summary>
        [SocketRoute("yyc", "fish_output", Game = "farm")]
        static void OutputAll(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            DateTime now = DateTime.UtcNow;
            Dictionary<string, object> output = new Dictionary<string, object>();
            HashSet<int> items = new HashSet<int>();
            foreach (FarmFish fish in farm.Fish)
            {
                if (!fish.HasOutput(now)) continue;
                List<object> list = new List<object>();
                foreach (int[] item in TakeOutput(m.User, farm, fish, now))
                {
                    list.Add(new Dictionary<string, object> { { "item_id", item[0] }, { "num", item[1] } });
                    if (item[0] != -1) items.Add(item[0]);
                }
                output[fish.Id.ToString()] = list;
            }
            if (output.Count == 0)
            {
                Refuse(m, 1009);
                return;
            }
            m.Session.Send("yyc", "fish_output", new Dictionary<string, object> { { "output", output }, { "item_lst", Counts(m.User, items) }, { "fish_pool", Pool(farm) } });
        }

        static List<int> Counts(User user, IEnumerable<int> items)
        {
            List<int> list = new List<int>();
            foreach (int id in items)
            {
                list.Add(id);
                list.Add(Count(user, id));
            }
            return list;
        }

        /// <summary>
        /// [fish id]: that fish's produce: {fish_id, type_lst: [0 experience | 1 food | 2 stone | 3
        /// diamond], item_lst: [id, count, ...], fish_pool}.
        /// </summary>
        [SocketRoute("yyc", "get_fish_output", Game = "farm")]
        static void OutputOne(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            DateTime now = DateTime.UtcNow;
            FarmFish fish = farm.Find((int)m.Number(0));
            if (fish == null || !fish.HasOutput(now))
            {
                Refuse(m, 1009);
                return;
            }
            List<int> types = new List<int>();
            List<int> items = new List<int>();
            foreach (int[] item in TakeOutput(m.User, farm, fish, now))
            {
                if (item[0] == -1) types.Add(0);
                else
                {
                    types.Add(item[0] == FarmTables.DiamondId ? 3 : FarmTables.ItemType(item[0]) == FarmTables.Stone ? 2 : 1);
                    items.Add(item[0]);
                }
            }
            m.Session.Send("yyc", "get_fish_output", new Dictionary<string, object> { { "fish_id", fish.Id }, { "type_lst", types }, { "item_lst", Counts(m.User, items) }, { "fish_pool", Pool(farm) } });
        }

        /// <summary>The food item that feeds: its shop row; food below the fish's level is refused.</summary>
        static FarmTables.FoodRow FoodFor(FarmFish fish, int foodId)
        {
            FarmTables.FoodRow food = FarmTables.Food.Find(f => f.Id == foodId);
            return food != null && food.Level >= fish.Row.FoodLevel ? food : null;
        }

        /// <summary>Feeds num of the food, each giving its power, up to the fish's full power.</summary>
        static int Feed(User user, FarmFish fish, FarmTables.FoodRow food, int num, DateTime now)
        {
            fish.SetPower(Math.Min(fish.Row.Power, fish.Power(now) + num * food.Power), now);
            return Add(user, food.Id, -num);
        }

        /// <summary>[fish id, food id, num] (a fish short of its full power): {fish: {id, stamina}, need_item: [food id, count]}.</summary>
        [SocketRoute("yyc", "feed_fish", Game = "farm")]
        static void FeedOne(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            DateTime now = DateTime.UtcNow;
            FarmFish fish = farm.Find((int)m.Number(0));
            int foodId = (int)m.Number(1);
            int num = (int)m.Number(2);
            if (fish == null || fish.Power(now) >= fish.Row.Power) Refuse(m, 1007);
            else if (num <= 0 || Count(m.User, foodId) < num) Refuse(m, 1001);
            else if (FoodFor(fish, foodId) == null) Refuse(m, 1002);
            else
            {
                int left = Feed(m.User, fish, FoodFor(fish, foodId), num, now);
                m.Session.Send("yyc", "feed_fish", new Dictionary<string, object>
                {
                    { "fish", new Dictionary<string, object> { { "id", fish.Id }, { "stamina", fish.Stamina } } },
                    { "need_item", new[] { foodId, left } },
                });
            }
        }

        /// <summary>
        /// Feeds each hungry fish to full with the lowest food it eats that the bag holds:
        /// {hungry_lst: [{id, stamina, state}], cost_lst: [{item_id, num (the count left)}]}.
        /// </summary>
        [SocketRoute("yyc", "feed_all_fish", Game = "farm")]
        static void FeedAll(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            DateTime now = DateTime.UtcNow;
            List<object> fed = new List<object>();
            Dictionary<int, int> left = new Dictionary<int, int>();
            bool hungry = false;
            foreach (FarmFish fish in farm.Fish)
            {
                if (!fish.Hungry(now)) continue;
                hungry = true;
                FarmTables.FoodRow food = FarmTables.Food.Find(f => f.Level >= fish.Row.FoodLevel && Count(m.User, f.Id) > 0);
                if (food == null) continue;
                int need = (int)Math.Ceiling((fish.Row.Power - fish.Power(now)) / food.Power);
                left[food.Id] = Feed(m.User, fish, food, Math.Min(need, Count(m.User, food.Id)), now);
                fed.Add(new Dictionary<string, object> { { "id", fish.Id }, { "stamina", fish.Stamina }, { "state", fish.Grown(now) ? 1 : 0 } });
            }
            if (!hungry) Refuse(m, 1007);
            else if (fed.Count == 0) Refuse(m, 1001);
            else
            {
                List<object> cost = new List<object>();
                foreach (KeyValuePair<int, int> food in left) cost.Add(new Dictionary<string, object> { { "item_id", food.Key }, { "num", food.Value } });
                m.Session.Send("yyc", "feed_all_fish", new Dictionary<string, object> { { "hungry_lst", fed }, { "cost_lst", cost } });
            }
        }

        /// <summary>
        /// [fish id]: a grown fish goes to the bag and its experience to the pond: {fish: {id}, add_item:
        /// [item id, count]}, then lv_up {exp, exp_lv}.
        /// </summary>
        [SocketRoute("yyc", "catch_fish", Game = "farm")]
        static void Catch(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            FarmFish fish = farm.Find((int)m.Number(0));
            if (fish == null || !fish.Grown(DateTime.UtcNow))
            {
                Refuse(m, 1002);
                return;
            }
            farm.Fish.Remove(fish);
            int count = Add(m.User, fish.Row.ItemId, 1);
            AddExp(farm, fish.Row.Exp);
            m.Session.Send("yyc", "catch_fish", new Dictionary<string, object> { { "fish", new Dictionary<string, object> { { "id", fish.Id } } }, { "add_item", new[] { fish.Row.ItemId, count } } });
            m.Session.Send("yyc", "lv_up", Pool(farm));
        }

        /// <summary>[fish item id, num]: sold at the row's price, with its experience: {need_item: [id, count], lv, exp, money}.</summary>
        [SocketRoute("yyc", "sell_fish", Game = "farm")]
        static void Sell(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            int itemId = (int)m.Number(0);
            int num = (int)m.Number(1);
            FarmTables.FishRow row = FarmTables.Fish.Find(f => f.ItemId == itemId);
            if (row == null) Refuse(m, 1002);
            else if (num <= 0 || Count(m.User, itemId) < num) Refuse(m, 1001);
            else
            {
                int left = Add(m.User, itemId, -num);
                m.User.BagMoney += (long)row.Price * num;
                AddExp(farm, row.Exp * num);
                m.Session.Send("yyc", "sell_fish", new Dictionary<string, object> { { "need_item", new[] { itemId, left } }, { "lv", farm.Lv }, { "exp", farm.Exp }, { "money", m.User.BagMoney } });
            }
        }

        /// <summary>The shop: the fish food, [{item_id, name, need_coins, note}].</summary>
        [SocketRoute("yyc", "get_shop_lst", Game = "farm")]
        static void ShopList(SocketMessage m)
        {
            List<object> list = new List<object>();
            foreach (FarmTables.FoodRow food in FarmTables.Food)
            {
                list.Add(new Dictionary<string, object> { { "item_id", food.Id }, { "name", food.Name }, { "need_coins", food.Price }, { "note", food.Remarks } });
            }
            m.Session.Send("yyc", "get_shop_lst", list);
        }

        /// <summary>[item id]: one unit of it (a bag holds NumberPerBag) for its price: {target_item: [id, count], money}.</summary>
        [SocketRoute("yyc", "shop_buy", Game = "farm")]
        static void Buy(SocketMessage m)
        {
            FarmTables.FoodRow food = FarmTables.Food.Find(f => f.Id == (int)m.Number(0));
            if (food == null) Refuse(m, 1002);
            else if (m.User.BagMoney < food.Price) Refuse(m, 1001);
            else
            {
                m.User.BagMoney -= food.Price;
                int count = Add(m.User, food.Id, food.Unit == 2 ? food.PerBag : 1);
                m.Session.Send("yyc", "shop_buy", new Dictionary<string, object> { { "target_item", new[] { food.Id, count } }, { "money", m.User.BagMoney } });
            }
        }

        /// <summary>
        /// [fish item id, num, stone id]: num x the stone's NeedNumber stones make num fish of the stone's
        /// kind in the pond, a reply for each (the client puts in the one fish a reply names):
        /// {target_fish: [item id, 1], fish_id, need_item: [[stone id, count]]}.
        /// </summary>
        [SocketRoute("yyc", "fish_exchange", Game = "farm")]
        static void ExchangeFish(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            int itemId = (int)m.Number(0);
            int num = (int)m.Number(1);
            FarmTables.StoneRow stone = FarmTables.Stones.Find(s => s.Id == (int)m.Number(2) && s.StoneType == 1);
            FarmTables.FishRow row = FarmTables.Fish.Find(f => f.ItemId == itemId);
            FarmTables.LevelRow level = FarmTables.Levels[farm.Lv];
            if (stone == null || row == null || row.FishId != stone.FishId || num <= 0) Refuse(m, 1003);
            else if (Count(m.User, stone.Id) < stone.NeedNumber * num) Refuse(m, 1001);
            else if (!level.Fishs.Contains(row.FishId)) Refuse(m, 1004);
            else if (farm.SpaceUsed + row.Space * num > FarmTables.Sizes[farm.PondLv].Capacity) Refuse(m, 1005);
            else
            {
                int left = Add(m.User, stone.Id, -stone.NeedNumber * num);
                for (int i = 0; i < num; i++)
                {
                    FarmFish fish = farm.Add(row, DateTime.UtcNow);
                    WhenGrown(m.Session, farm, fish);
                    m.Session.Send("yyc", "fish_exchange", new Dictionary<string, object>
                    {
                        { "target_fish", new[] { itemId, 1 } }, { "fish_id", fish.Id }, { "need_item", new[] { new[] { stone.Id, left } } },
                    });
                }
            }
        }

        /// <summary>[gun item id, num, stone id]: gun stones (crystals) make cannons: {target_item: [gun id, count], need_item: [stone id, count], money}.</summary>
        [SocketRoute("yyc", "cannon_exchange", Game = "farm")]
        static void ExchangeGun(SocketMessage m)
        {
            int gunId = (int)m.Number(0);
            int num = (int)m.Number(1);
            FarmTables.StoneRow stone = FarmTables.Stones.Find(s => s.Id == (int)m.Number(2) && s.StoneType == 2);
            if (stone == null || FarmTables.ItemType(gunId) != FarmTables.Gun || num <= 0) Refuse(m, 1003);
            else if (Count(m.User, stone.Id) < stone.NeedNumber * num) Refuse(m, 1001);
            else
            {
                int left = Add(m.User, stone.Id, -stone.NeedNumber * num);
                int count = Add(m.User, gunId, num);
                m.Session.Send("yyc", "cannon_exchange", new Dictionary<string, object> { { "target_item", new[] { gunId, count } }, { "need_item", new[] { stone.Id, left } }, { "money", m.User.BagMoney } });
            }
        }

        /// <summary>The next pond size, for its gold, up to the pond's level and at most 10: {pond_lv, money}.</summary>
        [SocketRoute("yyc", "expand_fish_pool", Game = "farm")]
        static void Expand(SocketMessage m)
        {
            Farm farm = FarmOf(m);
            FarmTables.SizeRow next;
            if (farm.PondLv >= farm.Lv || farm.PondLv >= 10 || !FarmTables.Sizes.TryGetValue(farm.PondLv + 1, out next)) Refuse(m, 1004);
            else if (m.User.BagMoney < next.Gold) Refuse(m, 1001);
            else
            {
                m.User.BagMoney -= next.Gold;
                farm.PondLv++;
                m.Session.Send("yyc", "expand_fish_pool", new Dictionary<string, object> { { "pond_lv", farm.PondLv }, { "money", m.User.BagMoney } });
            }
        }
    }
}
