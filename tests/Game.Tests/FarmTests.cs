// The fish farm: from the start, online, the lobby's farm button to the pond, against the
// farm of the socket server stand-in (the player's pond seeded by each test).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

public class FarmTests
{
    // Runs frames until the condition holds, giving the servers' replies time to come (a reply
    // comes back in a few frames, not in a few hundred of game seconds).
    static bool Wait(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            Play.Until(() => false, 1);
            Thread.Sleep(5);
        }
        return condition();
    }

    // Logs player1 in, sets the pond up as the test wants and goes from the lobby to the farm;
    // returns once its fish swim.
    static FishingFarmMaster Enter(Action<User, Farm> seed = null)
    {
        // The last test's bag and farm screens went with its run (without OnDestroy).
        Play.Fresh(typeof(BagData));
        Play.Fresh(typeof(FishingFarmMaster));
        Servers.Program.StartAll();
        Store.Reset();
        Play.LogIn("platform=PlatformIndependent");
        if (!Play.Scene("FKBY_Select")) throw new Exception("no lobby: " + string.Join("; ", Play.Errors));
        Play.Until(() => false, 2);
        User user = Store.ByUsername("player1");
        lock (Store.Lock)
        {
            Farm farm = SocketFarm.FarmOf(user);
            if (seed != null) seed(user, farm);
        }
        int count = SocketFarm.FarmOf(user).Fish.Count;
        Play.Click(UnityEngine.Object.FindObjectOfType<UI_Select>().button[12]);
        if (!Play.Scene("FKBY_GameFarm")) throw new Exception("no farm: " + string.Join("; ", Play.Errors));
        FishingFarmMaster master = UnityEngine.Object.FindObjectOfType<FishingFarmMaster>();
        if (!Wait(() => master.AllFishList.Count == count && master.CurrentFarmData.FarmLevel > 0))
            throw new Exception("the pond did not fill: " + string.Join("; ", Play.Errors));
        return master;
    }

    // A fish of the pond's kind (0..2 in the table) with this power, age and time since its
    // produce.
    static FarmFish Put(Farm farm, int kind, double power, double age = 0, double sinceOutput = 0)
    {
        DateTime now = DateTime.UtcNow;
        FarmFish fish = farm.Add(FarmTables.Fish[kind], now.AddSeconds(-age));
        fish.SetPower(power, now);
        fish.LastOutput = now.AddSeconds(-sinceOutput);
        return fish;
    }

    // A click, and a frame for what it opens to start.
    static void Click(GameObject button)
    {
        Play.Click(button);
        Play.Until(() => false, 1);
    }

    // A tap on the fish (the pond's fish of a kind swim on their own paths, apart from the others).
    static void Tap(Game_Fish fish)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(fish.GetFishPos()));
        Input.SetMouseButton(0, true);
        Play.Until(() => false, 1);
        Input.SetMouseButton(0, false);
    }

    static bool Shows(string text)
    {
        return Wait(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text));
    }

    static bool Marked(Game_Fish fish, EnumFishState state)
    {
        FishCondition bar = fish.BarItem.GetComponent<FishCondition>();
        return fish.State == state && bar.hungry.activeSelf == (state == EnumFishState.Hungry)
            && bar.mature.activeSelf == (state == EnumFishState.Mature) && bar.coin.activeSelf == (state == EnumFishState.Coin);
    }

    [Fact]
    public void EnteringTheFarmFillsThePond()
    {
        FishingFarmMaster master = Enter((user, farm) =>
        {
            farm.Add(FarmTables.Fish[1], DateTime.UtcNow);
            farm.Lv = 2;
        });
        Assert.Equal(new[] { 1, 1, 2 }, master.AllFishList.Select(f => f.fishId).ToArray());
        Assert.Equal(2, master.CommonList.Count);
        Assert.Single(master.ValuableList);
        foreach (Game_Fish fish in master.AllFishList)
        {
            Assert.StartsWith("farm", fish.transform.root.name);
            Assert.NotNull(fish.BarItem.GetComponent<FishCondition>());
            Assert.True(fish.BarItem.activeSelf);
        }
        UI_Farm ui = UnityEngine.Object.FindObjectOfType<UI_Farm>();
        Assert.Equal("[b]2", ui.LabelLevel.text);
        Assert.Equal("4/10", ui.labelFarmSize.text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void FishGetHungryGrowUpAndHaveProduce()
    {
        FishingFarmMaster master = Enter((user, farm) =>
        {
            farm.Fish.Clear();
            farm.Lv = 3;
            Put(farm, 0, 64);
            Put(farm, 1, 21);
            Put(farm, 2, 100, age: 1800);
            Put(farm, 0, 100, sinceOutput: 3600);
            Put(farm, 1, 100, age: 1197);
        });
        Game_Fish[] fish = master.AllFishList.ToArray();
        // A fish uses its power up at its row's GrowPowerTotal / GrowCycle, one a second here.
        float power = fish[0].CurrentPower;
        Play.Until(() => false, 60);
        Assert.InRange(fish[0].CurrentPower, power - 1.01f, power - 0.99f);
        Assert.True(Play.Until(() => Marked(fish[0], EnumFishState.Hungry), 600));
        // Deeply hungry (below 20), it shows hungry and stops using power.
        Assert.True(Play.Until(() => fish[1].DeepHungry(), 300));
        power = fish[1].CurrentPower;
        Play.Until(() => false, 60);
        Assert.Equal(power, fish[1].CurrentPower);
        Assert.True(Marked(fish[1], EnumFishState.Hungry));
        // Grown when the pond was entered, or while the player is there.
        Assert.True(Marked(fish[2], EnumFishState.Mature));
        Assert.True(Wait(() => Marked(fish[4], EnumFishState.Mature), 1500));
        Assert.True(Marked(fish[3], EnumFishState.Coin));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void FeedingCollectingAndCatching()
    {
        FishingFarmMaster master = Enter((user, farm) =>
        {
            farm.Fish.Clear();
            farm.Lv = 3;
            Put(farm, 0, 40);
            Put(farm, 0, 50);
            Put(farm, 1, 100, sinceOutput: 7200);
            Put(farm, 2, 100, age: 1800);
        });
        Game_Fish[] fish = master.AllFishList.ToArray();
        UI_Farm ui = UnityEngine.Object.FindObjectOfType<UI_Farm>();
        int uid = Store.ByUsername("player1").Uid;
        Assert.True(Wait(() => Marked(fish[2], EnumFishState.Coin) && Marked(fish[3], EnumFishState.Mature) && fish[1].State == EnumFishState.Hungry));

        // A grown fish is caught into the bag; its experience goes to the pond.
        Tap(fish[3]);
        Assert.True(Wait(() => !master.AllFishList.Contains(fish[3]) && ui.LabelExp.text == "30/600"));
        Assert.Equal(1, WebShop.Bags[uid][3003]);

        // A fish's produce falls from it; then there is none left to collect.
        Tap(fish[2]);
        Assert.True(Wait(() => fish[2].State == EnumFishState.Normal));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UI_FishDorp>(), d => d.gameObject.activeInHierarchy);
        Click(ui.buttonCollect);
        Assert.True(Shows("没有宝物产出"));

        // The food tool: the common food's cursor feeds the tapped fish, the feed button all the
        // hungry ones.
        Func<string> food = () => WebShop.Bags[uid][2077].ToString();
        string held = food();
        Click(ui.buttonTool);
        Assert.True(Wait(() => ui.labelsSiliao[0].text == held));
        Click(ui.buttonsSiliao[0]);
        Tap(fish[1]);
        Assert.True(Wait(() => fish[1].CurrentPower > 99f && fish[1].State == EnumFishState.Normal));
        // Ten power an item: half a fish's power takes five or six.
        Assert.InRange(int.Parse(held) - int.Parse(food()), 5, 6);
        Assert.Equal(food(), ui.labelsSiliao[0].text);
        held = food();
        Click(ui.buttonFeed);
        Assert.True(Wait(() => fish[0].CurrentPower > 99f));
        Assert.InRange(int.Parse(held) - int.Parse(food()), 6, 7);
        Assert.Equal(food(), ui.labelsSiliao[0].text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SellingExchangingBuyingAndAGrowingPond()
    {
        FishingFarmMaster master = Enter((user, farm) =>
        {
            farm.Fish.Clear();
            farm.Lv = 2;
            farm.Exp = 290;
            Put(farm, 0, 100);
            WebShop.Bags[user.Uid][3001] = 2;
        });
        UI_Farm ui = UnityEngine.Object.FindObjectOfType<UI_Farm>();
        Dictionary<int, int> bag = WebShop.Bags[Store.ByUsername("player1").Uid];
        Func<UIConfirmFrame> confirm = () => UnityEngine.Object.FindObjectOfType<UIConfirmFrame>();
        // OK on the dialog, which then closes (its close takes 0.3 s).
        Action confirmed = () =>
        {
            Click(confirm().buttonConfirm);
            Assert.True(Wait(() => confirm() == null));
        };

        // My fish, a fish's details, sold: its experience takes the pond to the next level, its price
        // to the gold.
        Click(ui.buttonMyFish);
        Assert.True(Wait(() => ui.panelMyFish.GetComponentsInChildren<MyFishItem>().Length == 1));
        Click(ui.panelMyFish.GetComponentInChildren<MyFishItem>().gameObject);
        UI_MoreFishInfo info = ui.panelMoreInfo.GetComponent<UI_MoreFishInfo>();
        Assert.True(ui.panelMoreInfo.activeSelf);
        Assert.Equal("2", info.lb_num.text);
        Click(info.bt_sale.gameObject);
        confirmed();
        Assert.True(Wait(() => bag[3001] == 1 && ui.LabelLevel.text == "[b]3" && ui.LabelExp.text == "0/600" && ui.LabelGold[0].text == "50,500"));
        Assert.Equal("1条", ui.panelMyFish.GetComponent<UI_MyFish>().grid_myFish.GetComponentInChildren<MyFishItem>(true).LabelText.text);

        // The bag's stones: twenty fish stones make two fish in the pond (the count raised once),
        // ten crystals a cannon.
        UI_MoreFishStoneInfo stone = ui.panelMoreStoneInfo.GetComponent<UI_MoreFishStoneInfo>();
        foreach (int id in new[] { 2060, 2083 })
        {
            Click(ui.buttonBag);
            Assert.True(Wait(() => ui.gridStone.GetComponentsInChildren<ShopStoneItem>().Length == 4));
            ShopStoneItem item = ui.gridStone.GetComponentsInChildren<ShopStoneItem>().First(i => i.LabelName.text == FarmTables.Name(id));
            Click(item.ButtonEnter.gameObject);
            Click(stone.bt_make.gameObject);
            if (id == 2060) Click(confirm().buttonPuls);
            confirmed();
        }
        Assert.True(Wait(() => master.AllFishList.Count == 3 && bag[2083] == 13 && bag[2100] == 2));
        Assert.Equal(5, bag[2060]);
        Assert.Equal(SocketFarm.FarmOf(Store.ByUsername("player1")).Fish.Select(f => f.Id).OrderBy(i => i), master.AllFishList.Select(f => f.FishNetId).OrderBy(i => i));

        // The shop's list; a bag of food bought with the bag's gold (50000, and 500 for the fish).
        Click(ui.buttonSales);
        Assert.True(Wait(() => ui.panelSales.GetComponentsInChildren<UI_ShopItem>().Length == 4));
        int food = bag[2077];
        Click(ui.panelSales.GetComponentsInChildren<UI_ShopItem>()[0].ButtonEnter.gameObject);
        confirmed();
        Assert.True(Wait(() => bag[2077] == food + 10 && ui.LabelGold[0].text == "50,400"));

        // The pond's extension to the next size, for its gold.
        Click(ui.buttonUpgradeFarmSize);
        UI_ExtendFarm extend = ui.panelUpgradeFarmSize.GetComponent<UI_ExtendFarm>();
        Assert.Equal("10000", extend.lb_needGold.text);
        Click(extend.bt_extend.gameObject);
        Assert.True(Wait(() => ui.labelFarmSize.text == "3/20" && ui.LabelGold[0].text == "40,400"));
        Assert.Equal("20000", extend.lb_needGold.text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TheFarmScreensAndBackToTheLobby()
    {
        FishingFarmMaster master = Enter((user, farm) =>
        {
            farm.Fish.Clear();
            farm.Lv = 3;
            Put(farm, 0, 100);
            Put(farm, 0, 100);
            Put(farm, 1, 100, sinceOutput: 7200);
            Put(farm, 2, 100, age: 1800);
        });
        UI_Farm ui = UnityEngine.Object.FindObjectOfType<UI_Farm>();
        Game_Fish[] fish = master.AllFishList.ToArray();

        // The fish by class, each with the time its power lasts before it is hungry (at most 40
        // power, at one a second).
        UI_FishState state = UnityEngine.Object.FindObjectOfType<UI_FishState>();
        Play.Until(() => false, 1);
        Assert.Equal("可养各种类：3种", state.lb_kind.text);
        Assert.Equal(new[] { 2, 1, 1 }, new[] { state.grid_common, state.grid_valuble, state.grid_rarity }.Select(g => g.GetComponentsInChildren<UI_FishStateInfo>().Length));
        UI_FishStateInfo rare = state.grid_rarity.GetComponentInChildren<UI_FishStateInfo>();
        Assert.Equal("热带黄鱼", rare.lb_fishName.text);
        Assert.Matches("^00:(3[0-9]|40)$", rare.lb_time.text);
        Click(state.GetComponent<UI_Farm_FishStateAnim>().bt_button.gameObject);
        Play.Until(() => false, 60);
        Assert.Equal(-240f, state.transform.localPosition.x);

        // A caught fish leaves the list; a fish's produce falls, flies to the labels and goes.
        Assert.True(Wait(() => fish[3].State == EnumFishState.Mature && fish[2].State == EnumFishState.Coin));
        Tap(fish[3]);
        Assert.True(Wait(() => state.grid_rarity.GetComponentsInChildren<UI_FishStateInfo>().Length == 0));
        Tap(fish[2]);
        UI_FishDorp drop = null;
        Assert.True(Wait(() => (drop = UnityEngine.Object.FindObjectOfType<UI_FishDorp>()) != null));
        Assert.True(drop.exp.activeSelf || drop.food.activeSelf || drop.stone.activeSelf || drop.diamind.activeSelf);
        Assert.True(Play.Until(() => !drop.gameObject.activeInHierarchy, 600));

        // My fish: the recipes (five 小黄鱼 make a 小草鱼); the close button hides the panel.
        Click(ui.buttonMyFish);
        UI_MyFish myFish = ui.panelMyFish.GetComponent<UI_MyFish>();
        Assert.True(Wait(() => myFish.grid_compFish.GetComponentsInChildren<FishMakeItem>().Length == 1));
        FishMakeItem recipe = myFish.grid_compFish.GetComponentInChildren<FishMakeItem>();
        Assert.Equal("小草鱼", recipe.LabelName.text);
        Assert.Equal("小黄鱼×5", recipe.lb_needItem.text);
        Click(ui.panelMyFishClose);
        Assert.True(Play.Until(() => !ui.panelMyFish.activeSelf, 120));

        // Back to the lobby: the farm's connection ends.
        Click(ui.buttonBack);
        Assert.True(Play.Scene("FKBY_Select"));
        Assert.True(Wait(() => !SocketServer.Sessions.Any(s => s.Room != null && s.Room.Game == "farm")));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RefusalsSayWhy()
    {
        FishingFarmMaster master = Enter((user, farm) =>
        {
            farm.Fish.Clear();
            for (int i = 0; i < 8; i++) Put(farm, 0, 100);
            Put(farm, 1, 40);
        });
        UI_Farm ui = UnityEngine.Object.FindObjectOfType<UI_Farm>();
        Game_Fish[] fish = master.AllFishList.ToArray();
        Assert.Equal("10/10", ui.labelFarmSize.text);

        // A fish that is not hungry is not fed; the valuable food is not in the bag.
        Click(ui.buttonsSiliao[0]);
        Tap(fish[7]);
        Assert.True(Shows("此鱼不需要喂食"));
        Click(ui.buttonsSiliao[1]);
        Assert.True(Wait(() => fish[8].State == EnumFishState.Hungry));
        Tap(fish[8]);
        Assert.True(Shows("您的饲料不够，请去商城购买"));

        // Stones make no fish in a full pond.
        Click(ui.buttonBag);
        Assert.True(Wait(() => ui.gridStone.GetComponentsInChildren<ShopStoneItem>().Length == 4));
        Click(ui.gridStone.GetComponentsInChildren<ShopStoneItem>().First(i => i.LabelName.text == FarmTables.Name(2060)).ButtonEnter.gameObject);
        Click(ui.panelMoreStoneInfo.GetComponent<UI_MoreFishStoneInfo>().bt_make.gameObject);
        Click(UnityEngine.Object.FindObjectOfType<UIConfirmFrame>().buttonConfirm);
        Assert.True(Shows("容量已满"));
        Assert.Equal(9, master.AllFishList.Count);

        // The pond grows no bigger than the farm's level: the screen says so, and the server.
        Click(ui.buttonUpgradeFarmSize);
        Click(ui.panelUpgradeFarmSize.GetComponent<UI_ExtendFarm>().bt_extend.gameObject);
        Assert.True(Shows("鱼场等级不足,请先升级鱼场"));
        Assert.True(Shows("等级限制错误"));
        Assert.Equal("10/10", ui.labelFarmSize.text);
        Assert.Empty(Play.Errors);
    }
}
