// Web server stand-in: the fishing game's items — each player's bag (by item type), an item's
// info, combining stones into what they make, selling stones back, the shop and buying with the
// bag's money — and the handsel (jackpot) ranking. Item ids, types and kinds are those of the
// client's item tables (Configer/*.csv) and Msg.ItemType / Msg.KindType.
using System;
using System.Collections.Generic;

namespace Servers
{
    public class ItemDef
    {
        public int Id;
        public string Name = "";
        /// <summary>Msg.ItemType: 1 fish, 2 stone, 3 fish food, 4 gun, 5 other, 6 diamond, 7 exchange card.</summary>
        public int Type;
        /// <summary>Msg.KindType of a stone: 1 fish stone, 2 gun stone.</summary>
        public int Kind;
        public string Desc = "";
        /// <summary>What one sells back for (stones).</summary>
        public long Price;
        /// <summary>What the stones combine into (0: nothing) and how many one takes.</summary>
        public int CombId;
        public int CombNeed;
        /// <summary>What the shop sells one for (0: not sold).</summary>
        public long ShopPrice;
    }

    public static class WebShop
    {
        public static readonly List<ItemDef> Items = new List<ItemDef>
        {
            new ItemDef { Id = 2060, Name = "小黄鱼石", Type = 2, Kind = 1, Desc = "合成小黄鱼", Price = 100, CombId = 3001, CombNeed = 10 },
            new ItemDef { Id = 2061, Name = "小草鱼石", Type = 2, Kind = 1, Desc = "合成小草鱼", Price = 100, CombId = 3002, CombNeed = 10 },
            new ItemDef { Id = 2083, Name = "水晶1", Type = 2, Kind = 2, Desc = "特殊炮弹药", Price = 200, CombId = 2100, CombNeed = 10 },
            new ItemDef { Id = 2084, Name = "水晶2", Type = 2, Kind = 2, Desc = "特殊炮弹药", Price = 200 },
            new ItemDef { Id = 3001, Name = "小黄鱼", Type = 1, Desc = "养殖鱼", Price = 500 },
            new ItemDef { Id = 3002, Name = "小草鱼", Type = 1, Desc = "养殖鱼", Price = 1000 },
            new ItemDef { Id = 2077, Name = "普通饲料", Type = 3, Desc = "增加10点能量", ShopPrice = 100 },
            new ItemDef { Id = 2078, Name = "优质饲料", Type = 3, Desc = "增加30点能量", ShopPrice = 300 },
            new ItemDef { Id = 2100, Name = "黄金炮", Type = 4, Desc = "黄金炮台", ShopPrice = 10000 },
            new ItemDef { Id = 2090, Name = "锁定卡", Type = 5, Desc = "锁定一条鱼", ShopPrice = 5000 },
            new ItemDef { Id = 2095, Name = "话费卡", Type = 7, Desc = "兑换话费" },
        };

        /// <summary>uid -> item id -> how many the bag holds.</summary>
        public static Dictionary<int, Dictionary<int, int>> Bags = new Dictionary<int, Dictionary<int, int>>();
        /// <summary>uid -> the money the player has won from the handsel (jackpot).</summary>
        public static Dictionary<int, long> Handsel = new Dictionary<int, long>();

        /// <summary>The seeded players' bags and handsel wins (Store.Reset calls it).</summary>
        public static void Seed()
        {
            Bags = new Dictionary<int, Dictionary<int, int>>();
            Handsel = new Dictionary<int, long>();
            User one = Store.ByUsername("player1"), two = Store.ByUsername("player2");
            Bags[one.Uid] = new Dictionary<int, int> { { 2060, 25 }, { 2061, 3 }, { 2083, 23 }, { 2084, 4 }, { 2077, 5 }, { 2090, 2 }, { 2095, 1 }, { 2100, 1 } };
            Handsel[one.Uid] = 120000;
            Handsel[two.Uid] = 86000;
        }

        static ItemDef Def(int id)
        {
            return Items.Find(item => item.Id == id);
        }

        static Dictionary<int, int> Bag(User user)
        {
            Dictionary<int, int> bag;
            if (!Bags.TryGetValue(user.Uid, out bag)) Bags[user.Uid] = bag = new Dictionary<int, int>();
            return bag;
        }

        static int Count(User user, int id)
        {
            int num;
            return Bag(user).TryGetValue(id, out num) ? num : 0;
        }

        static void Add(User user, int id, int num)
        {
            Bag(user)[id] = Count(user, id) + num;
            if (Bag(user)[id] <= 0) Bag(user).Remove(id);
        }

        /// <summary>An item as the client reads it: {id, name, amount, type, kind, desc, price, comb_id, comb_need}.</summary>
        static Dictionary<string, object> Entry(ItemDef def, int amount)
        {
            return new Dictionary<string, object>
            {
                { "id", def.Id }, { "name", def.Name }, { "amount", amount }, { "type", def.Type }, { "kind", def.Kind },
                { "desc", def.Desc }, { "price", def.Price }, { "comb_id", def.CombId }, { "comb_need", def.CombNeed },
            };
        }

        /// <summary>The bag's items of one type ("type").</summary>
        [WebRoute("/unity/fkby/bag/")]
        static object BagItems(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            int type = request.Int("type", -1);
            List<object> items = new List<object>();
            foreach (KeyValuePair<int, int> held in Bag(request.User))
            {
                ItemDef def = Def(held.Key);
                if (def != null && def.Type == type) items.Add(Entry(def, held.Value));
            }
            return WebServer.Ok(items);
        }

        /// <summary>"action": info (of "id"), combine, recover (sell) or buy ("props_id", "props_num").</summary>
        [WebRoute("/unity/fkby/bag/item/")]
        static object ItemAction(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            string action = request["action"];
            if (action == "info")
            {
                ItemDef item = Def(request.Int("id"));
                return item == null ? WebServer.Fail("物品不存在") : WebServer.Ok(Entry(item, Count(user, item.Id)));
            }
            ItemDef def = Def(request.Int("props_id"));
            int num = request.Int("props_num");
            if (def == null) return WebServer.Fail("物品不存在");
            if (num <= 0) return WebServer.Fail("数量有误");
            if (action == "combine")
            {
                // props_id names what is made; the stones it is made of are the caller's.
                ItemDef stone = Items.Find(item => item.CombId == def.Id && Count(user, item.Id) >= item.CombNeed * num);
                if (stone == null) return WebServer.Fail("碎片不足");
                Add(user, stone.Id, -stone.CombNeed * num);
                Add(user, def.Id, num);
                return WebServer.Ok(new Dictionary<string, object> { { "props_id", def.Id }, { "combine_num", num }, { "props_num", stone.CombNeed * num } });
            }
            if (action == "recover")
            {
                if (def.Price <= 0) return WebServer.Fail("该物品不能回收");
                if (Count(user, def.Id) < num) return WebServer.Fail("物品数量不足");
                Add(user, def.Id, -num);
                user.BagMoney += def.Price * num;
                return WebServer.Ok(new Dictionary<string, object> { { "props_id", def.Id }, { "props_num", num } });
            }
            if (action == "buy")
            {
                if (def.ShopPrice <= 0) return WebServer.Fail("该物品不出售");
                if (user.BagMoney < def.ShopPrice * num) return WebServer.Fail("金币不足");
                user.BagMoney -= def.ShopPrice * num;
                Add(user, def.Id, num);
                return WebServer.Ok(new Dictionary<string, object> { { "props_id", def.Id }, { "buy_num", num } });
            }
            return WebServer.Fail("未知操作");
        }

        /// <summary>What the shop sells: [{id, name, price}].</summary>
        [WebRoute("/unity/fkby/shop/")]
        static object Shop(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            List<object> items = new List<object>();
            foreach (ItemDef def in Items)
            {
                if (def.ShopPrice > 0) items.Add(new Dictionary<string, object> { { "id", def.Id }, { "name", def.Name }, { "price", def.ShopPrice } });
            }
            return WebServer.Ok(items);
        }

        /// <summary>The players who won most from the handsel: [[nickname, money, uid, avatar_no], ...].</summary>
        [WebRoute("/unity/fkby/handsel_rank/")]
        static object HandselRank(WebRequest request)
        {
            List<KeyValuePair<int, long>> wins = new List<KeyValuePair<int, long>>(Handsel);
            wins.Sort((a, b) => b.Value.CompareTo(a.Value));
            List<object> rank = new List<object>();
            foreach (KeyValuePair<int, long> win in wins)
            {
                User user = Store.ByUid(win.Key);
                if (user != null) rank.Add(new object[] { user.Nickname, win.Value, user.Uid, user.AvatarNo });
            }
            return WebServer.Ok(rank);
        }
    }
}
