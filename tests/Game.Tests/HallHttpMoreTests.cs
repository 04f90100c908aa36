// The hall and account screens online: mail, game records, settings and the
// personal centre, recharge, bag and shop, the handsel ranking and the captcha gate. From the start
// on the independent platform, against the web server stand-in, with clicks as NGUI delivers them.
using System.Linq;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HallHttpMoreTests
{
    // player1 in the fishing lobby, from the start: servers with their seeded data, the login.
    static void ToLobby()
    {
        Servers.Program.StartAll();
        // Store.Reset puts the shared store back to its seeded data, so mails, bags and balances
        // changed by an earlier test do not carry into this one.
        Store.Reset();
        Play.LogIn("platform=PlatformIndependent");
        Assert.True(Scene("FKBY_Select"));
    }

    // A panel of the lobby's menu, shown by a click on its lobby button.
    static T ClickMenu<T>(int button, string name) where T : Component
    {
        // The index selects one of the lobby's menu buttons: this file uses 0 mail, 1 records, 2
        // settings, 3 personal centre, 5 bag, 8 shop, 9 sales and 10 handsel ranking.
        Play.Click(Object.FindObjectOfType<UI_Select>().button[button]);
        // The condition is never true, so this only lets two frames pass; the panel's scripts get
        // to start before its components are read.
        Play.Until(() => false, 2);
        // Transform.Find also reaches inactive children, which GameObject.Find does not, so the
        // panel is found even if the click failed; the activeSelf check then fails the test at
        // this point instead of later.
        GameObject panel = GameObject.Find("Menu").transform.Find(name).gameObject;
        Assert.True(panel.activeSelf);
        return panel.GetComponent<T>();
    }

    // player1 in the portal's hall (its own login screen is not in this code), then one of its menus.
    static T OpenModule<T>(string button, string scene) where T : Component
    {
        ToLobby();
        SceneManager.LoadScene("Hall");
        Assert.True(Scene("Hall"));
        Play.Click(GameObject.Find("Hall/" + button));
        Assert.True(Scene(scene));
        return Object.FindObjectOfType<T>();
    }

    static bool Scene(string name)
    {
        // The two extra frames let the new scene's Start methods run, so the callers can read
        // components straight away.
        bool loaded = Play.Scene(name);
        Play.Until(() => false, 2);
        return loaded;
    }

    // True once an active label shows text (a toast, a prompt, a screen's label).
    static bool Shows(string text, int maxFrames = 300)
    {
        // Every UILabel is scanned on each frame; only labels active in the hierarchy count, so a
        // hidden prompt still holding the same text does not satisfy the wait.
        return Play.Until(() => Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text), maxFrames);
    }

    static string Label(Transform row, string child)
    {
        // A missing child or UILabel throws here, which fails the test as plainly as a wrong text
        // would.
        return row.Find(child).GetComponent<UILabel>().text;
    }

    [Fact]
    public void MailPagesOpensDeletesAndSends()
    {
        MailSocket mail = OpenModule<MailSocket>("Button_Mail", "Module_Mail");
        // Seven rows on page one and two on page two: player1 has nine mails, paged seven at a
        // time.
        Assert.True(Play.Until(() => mail.kInboxPage.text == "1/2" && mail.vInbox.childCount == 7, 60));
        Play.Click(GameObject.Find("Mail/Button_NextRecord"));
        Assert.True(Play.Until(() => mail.kInboxPage.text == "2/2" && mail.vInbox.childCount == 2, 60));
        Assert.Equal("你好1", Label(mail.vInbox.GetChild(0), "Label_Title"));
        Play.Click(mail.vInbox.GetChild(0).gameObject);
        Assert.True(Play.Until(() => mail.vDetail.activeSelf, 60));
        Assert.Equal("邮件内容1", mail.kDetailContent.text);
        Play.Click(mail.vDetail.transform.Find("Button_Delete").gameObject);
        // Deleting from the detail view closes it and drops the row, and the store then holds 8 of
        // player1's mails (nine minus the deleted one).
        Assert.True(Play.Until(() => !mail.vDetail.activeSelf && mail.vInbox.childCount == 1, 60));
        Assert.Equal(8, Store.Mails.Count(m => m.ToUid == 10001));

        // The first send has every field empty, so the recipient check is the one reported.
        Play.Click(GameObject.Find("Mail/Button_Send"));
        Assert.True(Shows("请输入收件人昵称"));
        mail.kSendNickname.text = "Nobody";
        mail.kSendTitle.text = "问候";
        mail.kSendContent.text = "周末一起捕鱼";
        Play.Click(GameObject.Find("Mail/Button_Send"));
        // An unknown recipient is refused before anything is stored; the next send changes only
        // the nickname and keeps the title and content.
        Assert.True(Shows("收件人不存在"));
        mail.kSendNickname.text = "Player Two";
        Play.Click(GameObject.Find("Mail/Button_Send"));
        Assert.True(Shows("操作成功"));
        // A successful send clears the title input, so the sent content is checked in the store,
        // as the one mail addressed to uid 10002.
        Assert.Equal("", mail.kSendTitle.text);
        Assert.Equal("周末一起捕鱼", Store.Mails.Single(m => m.ToUid == 10002).Content);

        // The lobby's mail panel: every mail on one page; opening an unread one marks it read.
        ToLobby();
        FKBY_Mail lobbyMail = ClickMenu<FKBY_Mail>(0, "Panel_Mail");
        // Unlike the portal's seven-per-page inbox, the lobby panel puts every row in one list.
        Assert.True(Play.Until(() => lobbyMail.vInbox.childCount == 9, 60));
        Select select = Object.FindObjectOfType<Select>();
        // The lobby's unread-mail marker is on before any mail is opened.
        Assert.True(select.mailState.activeSelf);
        Play.Click(lobbyMail.vInbox.GetChild(0).gameObject);
        Assert.True(Play.Until(() => lobbyMail.vDetail.activeSelf, 60));
        Assert.Equal("邮件内容8", lobbyMail.kDetailContent.text);
        Assert.True(Store.Mails.Single(m => m.Id == 9).Read);
        // Closing the mail shuts only its detail view.
        Play.Click(lobbyMail.button_close2);
        Assert.True(Play.Until(() => !lobbyMail.vDetail.activeSelf, 60));
        Assert.True(lobbyMail.gameObject.activeSelf);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void GameRecordsComeByPages()
    {
        GameRecordSocket records = OpenModule<GameRecordSocket>("Button_GameRecord", "Module_GameRecord");
        // Five rows on page one and two on page two: seven game records, paged five at a time,
        // newest first.
        Assert.True(Play.Until(() => records.kRecordPage.text == "1/2" && records.vRecords.childCount == 5, 60));
        Transform newest = records.vRecords.GetChild(0);
        Assert.Equal("捕鱼火焰风暴", Label(newest, "Label_0"));
        // Label_1 holds the score change; the negative value on the second page's first row shows
        // it is signed.
        Assert.Equal("10500", Label(newest, "Label_1"));
        Assert.Equal("2026-01-07", Label(newest, "Label_4"));
        // Before the first page and past the last one nothing is asked.
        Play.Click(GameObject.Find("GameRecord/Button_LastRecord"));
        Play.Click(GameObject.Find("GameRecord/Button_NextRecord"));
        Assert.True(Play.Until(() => records.kRecordPage.text == "2/2" && records.vRecords.childCount == 2, 60));
        Play.Click(GameObject.Find("GameRecord/Button_NextRecord"));
        // Thirty idle frames give any request time to answer; the page label still reading 2/2
        // shows no further page was loaded.
        Play.Until(() => false, 30);
        Assert.Equal("2/2", records.kRecordPage.text);
        Assert.Equal("-800", Label(records.vRecords.GetChild(0), "Label_1"));

        // The lobby's records panel, with every other row's band hidden.
        ToLobby();
        Record record = ClickMenu<Record>(1, "Panel_Record");
        Assert.True(Play.Until(() => record.vRecords.childCount == 5, 60));
        // Row 1 has its translucence band hidden, so the bands alternate from row 0.
        Assert.False(record.vRecords.GetChild(1).Find("translucence").gameObject.activeSelf);
        Play.Click(GameObject.Find("Menu/Panel_Record/Button_NextRecord"));
        Assert.True(Play.Until(() => record.vRecords.childCount == 2, 60));
        // On the lobby's second page, Label_2 of the second row holds that record's amount.
        Assert.Equal("40000", Label(record.vRecords.GetChild(1), "Label_2"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SettingsAreKeptAndTheReferrerNicknameAndAvatarChange()
    {
        ToLobby();
        FKBY_Setting setting = ClickMenu<FKBY_Setting>(2, "Panel_Setting");
        // Two toggles are clicked and the effect toggle is left alone, so the checks below tell
        // apart changed and untouched settings.
        Play.Click(setting.button_Music_on_off);
        Play.Click(setting.button_Vibration_on_off);
        Assert.False(AudioHelper.getInstance().getMusicState());
        Assert.False(Global.Vibrate);
        Assert.True(Global.Effect);
        // The referrer is typed into the input's value directly; player1's own uid is refused, and
        // uid 10002 is then accepted and stored as player1's AgentId.
        setting.kTuiID.value = "10001";
        Play.Click(setting.button_tuiSend);
        Assert.True(Shows("不能推荐自己"));
        setting.kTuiID.value = "10002";
        Play.Click(setting.button_tuiSend);
        Assert.True(Shows(GameConfig.get("Agent_set_success")));
        Assert.Equal("10002", Store.ByUid(10001).AgentId);

        Personal personal = ClickMenu<Personal>(3, "Panel_Personal");
        // The coin balance is shown with a thousands separator: 50000 becomes 50,000.
        Assert.Equal("50,000", personal.holdCoin.text);
        Play.Click(personal.button_nickName);
        Play.Click(personal.button_OK);
        Assert.True(Shows(GameConfig.get("NicknameNull")));
        personal.inputNickName.value = "Player Two";
        Play.Click(personal.button_OK);
        Assert.True(Shows("昵称已存在"));
        personal.inputNickName.value = "Captain";
        Play.Click(personal.button_OK);
        // A rename costs coins in this data: 50,000 before, 40,000 after, both on screen and in
        // the store.
        Assert.True(Play.Until(() => personal.nickName.text == "Captain", 60));
        Assert.Equal("40,000", personal.holdCoin.text);
        Assert.Equal(40000, Store.ByUid(10001).BagMoney);
        Play.Click(personal.button_icon);
        // Sixteen avatars are offered; the fifth child (index 4) sets avatarNo 5, so the grid runs
        // in avatar-number order from 1.
        Assert.Equal(16, personal.vGrid.transform.childCount);
        Play.Click(personal.vGrid.transform.GetChild(4).gameObject);
        Assert.True(Play.Until(() => ZentezaUser.Instance.avatarNo == 5, 60));
        Assert.Equal("avatar_5", personal.sprite_icon[0].spriteName);

        // The lobby again: the toggles are as they were left; the referrer can not change now.
        SceneManager.LoadScene("FKBY_Select");
        Assert.True(Scene("FKBY_Select"));
        // The reloaded lobby takes the referrer from the server's answer, so the wait holds until
        // agentID reads 10002.
        Assert.True(Play.Until(() => ZentezaUser.Instance.agentID == "10002", 60));
        setting = ClickMenu<FKBY_Setting>(2, "Panel_Setting");
        // The toggles' sprites show the kept states: music off from the click above, effects still
        // on.
        Assert.Equal("di_off", setting.button_Music_on_off.GetComponent<UIButton>().normalSprite);
        Assert.Equal("di_on", setting.button_Effect_on_off.GetComponent<UIButton>().normalSprite);
        // With a referrer already set, the referrer input is disabled and shows the stored id.
        Assert.False(setting.kTuiID.enabled);
        Assert.Equal("10002", setting.kTuiID.value);

        // The portal's settings and avatar screens.
        SceneManager.LoadScene("Hall");
        Assert.True(Scene("Hall"));
        Play.Click(GameObject.Find("Hall/Button_Setting"));
        Assert.True(Scene("Module_Setting"));
        Play.Click(GameObject.Find("Setting/Button_Tui"));
        // The portal refuses a referrer change for the same account.
        Assert.True(Shows("不允许改变推荐人"));
        Play.Click(GameObject.Find("Setting/Button_Back"));
        Assert.True(Scene("Hall"));
        Play.Click(GameObject.Find("Hall/Button_UpdateAvatar"));
        Assert.True(Scene("Module_UpdateAvatar"));
        UpdateAvatar avatars = Object.FindObjectOfType<UpdateAvatar>();
        // The boy group has ten avatars; avatar 5 is the one preselected in the girl group, and
        // choosing 7 there stores AvatarNo 7.
        Assert.Equal(10, avatars.vBoy.transform.childCount);
        Assert.True(avatars.vGirl.transform.Find("5").GetComponent<UIToggle>().value);
        avatars.vGirl.transform.Find("7").GetComponent<UIToggle>().value = true;
        Play.Click(GameObject.Find("UpdateAvatar/Button_Update"));
        Assert.True(Shows("操作成功"));
        Assert.Equal(7, Store.ByUid(10001).AvatarNo);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RechargeShowsRatesAndCardsAndEveryPayStaysUnpaid()
    {
        Recharge recharge = OpenModule<Recharge>("Button_Recharge", "Module_Recharge");
        // UnityMoney is the currency name appended to every amount label checked below.
        string money = PlatformGameDefine.playform.UnityMoney;
        Transform yh = recharge.YH_cells.transform;
        // The rate cells fill from the server's answer, so this waits for a known cell's text.
        Assert.True(Play.Until(() => yh.Find("cell1/money").GetComponentInChildren<UILabel>().text == "200000" + money, 60));
        Assert.Equal("120000" + money, recharge.ZFB_cells.transform.Find("cellz0/money").GetComponent<UILabel>().text);
        UIPopupList cards = recharge.kalei.transform.Find("first_list").GetComponent<UIPopupList>();
        UIPopupList amounts = recharge.kalei.transform.Find("second_list").GetComponent<UIPopupList>();
        Assert.Equal(new[] { "移动充值卡", "联通充值卡" }, cards.items);
        cards.value = "联通充值卡";
        // Choosing the second card type refills the amount list with that card's values.
        Assert.Equal(new[] { "20元=170000" + money, "50元=425000" + money }, amounts.items);
        // Buy opens the pay page in the browser, and Application.LastOpenedURL records it; the
        // query holds the username, amount 20 and the card's bank code.
        Play.Click(GameObject.Find("Recharge/kalei/Button_Buy"));
        string pay = "http://127.0.0.1:8765/recharge/?username=player1&money_amount=";
        Assert.Equal(pay + "20&bank_type_code=UNICOM", Application.LastOpenedURL);
        // The bank cell that shows 200000 asks for the same amount, 20, under its own bank code.
        Play.Click(GameObject.Find("Recharge/YH/YH_cells/cell1/Button_Buy"));
        Assert.Equal(pay + "20&bank_type_code=YEEPAY1KEY", Application.LastOpenedURL);

        // Another amount: a leading zero is refused and the panel stays open.
        Play.Click(GameObject.Find("Recharge/ZFB/Button_Other"));
        Transform other = recharge.panel_ZFB_other.transform;
        // The amount is written into the input's label text, which is what the panel reads here.
        other.Find("Input_money/Label").GetComponent<UILabel>().text = "05";
        Play.Click(other.Find("Button_Buy").gameObject);
        Assert.True(recharge.panel_ZFB_other.activeSelf);
        other.Find("Input_money/Label").GetComponent<UILabel>().text = "25";
        Play.Click(other.Find("Button_Buy").gameObject);
        Assert.Equal(pay + "25&bank_type_code=ALIPAY", Application.LastOpenedURL);
        Assert.False(recharge.panel_ZFB_other.activeSelf);

        // WeChat: the server makes an order, the pay bridge answers that nothing was paid, so no
        // confirmation is asked and no money comes.
        Play.Click(GameObject.Find("Recharge/WX/WXPay_cells/cellz3/Button_Buy"));
        // The server's order number arrives asynchronously; once it is set, the same number keys
        // an order in WebRecharge.WeChatOrders.
        Assert.True(Play.Until(() => WXPayUtil.out_trade_no.Length > 0, 60));
        Assert.True(WebRecharge.WeChatOrders.ContainsKey(WXPayUtil.out_trade_no));
        // After thirty more frames the balance is unchanged at 50000 in the store and in the
        // client's string copy.
        Play.Until(() => false, 30);
        Assert.Equal(50000, Store.ByUid(10001).BagMoney);
        Assert.Equal("50000", ZentezaUser.Instance.bagMoney);
        Assert.Empty(Play.Errors);
    }

    static void Confirm()
    {
        // The wait for the frame to close keeps the next FindObjectOfType or click from hitting a
        // dialog that is still shutting.
        UIConfirmFrame frame = Object.FindObjectOfType<UIConfirmFrame>();
        Play.Click(frame.buttonConfirm);
        Assert.True(Play.Until(() => !frame.gameObject.activeSelf, 60));
    }

    [Fact]
    public void BagCombinesAndSellsStonesAndTheShopSellsForGameMoney()
    {
        Play.Fresh(typeof(BagData));
        ToLobby();
        Bag bag = ClickMenu<Bag>(5, "Panel_Bag");
        // The bag's grids fill from the server's answer; waiting on the gun grid, then reading the
        // others, assumes one answer fills them all.
        Assert.True(Play.Until(() => bag.grid_gun.transform.childCount == 1, 60));
        Assert.Equal(2, bag.grid_fishStone.transform.childCount);
        ShopStoneItem crystal = bag.grid_gunStone.transform.GetChild(0).GetComponent<ShopStoneItem>();
        // The crystal's label reads held over needed: 23 fragments, 10 per piece.
        Assert.Equal("23/10", crystal.LabelText.text);

        // A tap on a stone shows its info in the bag's place.
        Play.Click(bag.grid_fishStone.transform.GetChild(0).GetComponent<ShopStoneItem>().ButtonEnter.gameObject);
        // Opening a stone's info hides the bag panel itself, not only its grids.
        Assert.False(bag.gameObject.activeSelf);
        UI_MoreFishStoneInfo info = GameObject.Find("Menu").transform.Find("Panel_MoreStoneInfo").GetComponent<UI_MoreFishStoneInfo>();
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("[b]小黄鱼石", info.lb_name.text);
        Assert.Equal("25", info.lb_num.text);
        Play.Until(() => false, 2);
        Play.Click(info.bt_make.gameObject);
        // A fish stone's make button does not combine here; it shows a pointer prompt instead.
        Assert.True(Shows("请到养鱼池里面直接合成"));
        // Reopening the bag reuses the same objects, so the crystal reference still points at a
        // live item.
        ClickMenu<Bag>(5, "Panel_Bag");
        Play.Click(crystal.ButtonEnter.gameObject);
        Assert.False(bag.gameObject.activeSelf);
        Assert.Equal("[b]水晶1", info.lb_name.text);
        Assert.Equal("23", info.lb_num.text);
        Play.Click(info.bt_make.gameObject);
        Assert.True(Shows("当前兑换需要1×10碎片，是否兑换？"));
        Play.Until(() => false, 2);
        UIConfirmFrame frame = Object.FindObjectOfType<UIConfirmFrame>();
        // Two clicks on plus leave the count at 2, the number of pieces checked below.
        Play.Click(frame.buttonPuls);
        Play.Click(frame.buttonPuls);
        Assert.Equal("2", frame.lbbel_num.text);
        Confirm();
        // Two pieces use 20 of the 23 fragments, leaving the 3 shown in the info panel.
        Assert.Equal("3", info.lb_num.text);
        // Both bag entries of player1 read 3 in the store, and the gun in the bag grid shows 3 as
        // well.
        Assert.Equal(3, WebShop.Bags[10001][2083]);
        Assert.Equal(3, WebShop.Bags[10001][2100]);
        Assert.Equal("3", bag.grid_gun.transform.GetChild(0).GetComponent<MyBagItem>().LabelText.text);
        // A dialog opened while the last one closes stays open.
        Play.Click(info.bt_sale.gameObject);
        Play.Click(frame.buttonClose);
        // The second sale click comes right after the close click, while the same frame is still
        // closing; thirty frames later it is still open.
        Play.Click(info.bt_sale.gameObject);
        Play.Until(() => false, 30);
        Assert.True(frame.gameObject.activeSelf);
        Confirm();
        // Selling one piece takes the count from 3 to 2 and adds 200 coins: 50000 + 200 = 50200 in
        // the client and the store.
        Assert.Equal("2", info.lb_num.text);
        Assert.Equal(50200, BagData.Gold);
        Assert.Equal(50200, Store.ByUid(10001).BagMoney);

        // The shop's items and its gun tab (Sales), filled from the shop's list.
        UI_Shop shop = ClickMenu<UI_Shop>(8, "Panel_Shop");
        // The shop grid lists three items and its gun grid one.
        Assert.True(Play.Until(() => shop.grid.transform.childCount == 3, 60));
        Assert.Equal(1, shop.gunGrid.transform.childCount);
        UI_ShopItem food = shop.grid.transform.GetChild(0).GetComponent<UI_ShopItem>();
        Assert.Equal("普通饲料", food.LabelName.text);
        Play.Click(food.ButtonEnter.gameObject);
        Assert.True(Shows("是否花费100金币购买普通饲料"));
        Confirm();
        // The feed costs 100 coins: 50200 − 100 = 50100, and player1's bag entry for it reaches 6.
        Assert.Equal(50100, BagData.Gold);
        Assert.Equal(6, WebShop.Bags[10001][2077]);
        Sales sales = ClickMenu<Sales>(9, "Panel_Sales");
        Assert.True(Play.Until(() => sales.grid_gun.transform.childCount == 1, 60));
        // Only the store's balance is lowered; the client's BagData.Gold still reads 50100 and
        // stays there after the refusal.
        Store.ByUid(10001).BagMoney = 3000;
        Play.Click(sales.grid_gun.transform.GetChild(0).GetComponent<UI_ShopItem>().ButtonEnter.gameObject);
        Confirm();
        Assert.True(Shows("金币不足"));
        Assert.Equal(50100, BagData.Gold);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void HandselRankingListsTheWinnersAndTheCaptchaGatesTheDesks()
    {
        ToLobby();
        HandselRanking ranking = ClickMenu<HandselRanking>(10, "Panel_HandselRank");
        // The ranking lists two winners; the first row shows player1's nickname, score 120000 and
        // the first rank sprite.
        Assert.True(Play.Until(() => ranking.grid.transform.childCount == 2, 60));
        UI_HandselRankMsg first = ranking.grid.transform.GetChild(0).GetComponent<UI_HandselRankMsg>();
        Assert.Equal("Player One", first.lb_name.text);
        Assert.Equal("120000", first.lb_score.text);
        Assert.Equal("pai_m_01", first.sp_no.spriteName);
        Assert.Equal("avatar_1", ranking.grid.transform.GetChild(1).GetComponent<UI_HandselRankMsg>().sp_icon.spriteName);

        // The captcha before the desks (the portal opens it): a wrong answer brings a new image.
        SceneManager.LoadScene("SCaptcha");
        Assert.True(Scene("SCaptcha"));
        SCaptcha captcha = Object.FindObjectOfType<SCaptcha>();
        // Both the stored captcha and the loaded image are awaited, so the key read next belongs
        // to the image on screen.
        Assert.True(Play.Until(() => Store.Captchas.Count == 1 && captcha.kYanImg.GetComponent<UITexture>().mainTexture != null, 60));
        string shown = Store.Captchas.Keys.Single();
        captcha.kYanZheng.value = "0000x";
        Play.Click(GameObject.Find("SCaptcha/Button_Check"));
        // A wrong answer replaces the entry: the store still holds one captcha, under a different
        // key.
        Assert.True(Play.Until(() => Store.Captchas.Count == 1 && Store.Captchas.Keys.Single() != shown, 60));
        // The stored value is the expected answer, so reading it acts as the person reading the
        // image.
        captcha.kYanZheng.value = Store.Captchas.Values.Single();
        Play.Click(GameObject.Find("SCaptcha/Button_Check"));
        Assert.True(Scene("Module_Desks"));
        Assert.Empty(Play.Errors);
    }
}
