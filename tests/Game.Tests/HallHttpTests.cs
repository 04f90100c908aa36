// The hall and account screens online: from the start on the independent
// platform, against the web server stand-in, with clicks as NGUI delivers them.
using System.Linq;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HallHttpTests
{
    // Starts the servers with their seeded data and the app up to its login screen.
    static UI_Login Start(bool captcha = false)
    {
        Servers.Program.StartAll();
        Store.Reset();
        // The "yan" setting decides whether the login screen asks for a captcha; it is set after
        // the reset so the seeded value does not replace it.
        Store.Settings["yan"] = captcha ? "1" : "0";
        // Play.Boot stops at the login screen, where HallHttpMoreTests goes straight to the lobby
        // with Play.LogIn.
        Play.Boot("platform=PlatformIndependent");
        Play.Until(() => false, 2);
        return Object.FindObjectOfType<UI_Login>();
    }

    // Loads the scene and lets its scripts start.
    static bool Scene(string name)
    {
        bool loaded = Play.Scene(name);
        Play.Until(() => false, 2);
        return loaded;
    }

    // True once an active label shows text (a toast, a prompt, a screen's label).
    static bool Shows(string text, int maxFrames = 300)
    {
        return Play.Until(() => Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text), maxFrames);
    }

    // player1 in the fishing lobby.
    static void ToLobby()
    {
        // ToLobby logs in without a captcha, since Start is called with its default.
        LogIn(Start(), "player1", "123456");
        Assert.True(Scene("FKBY_Select"));
    }

    // The lobby's log out, back to the login screen.
    static UI_Login LogOut()
    {
        // Button 7 is the lobby's log out; this file also uses 4 for the bank and 6 for quick
        // play.
        Play.Click(Object.FindObjectOfType<UI_Select>().button[7]);
        Assert.True(Scene("FKBY_Login"));
        return Object.FindObjectOfType<UI_Login>();
    }

    // The lobby's bank panel, opened by the lobby's bank button.
    static FKBY_Bank OpenLobbyBank()
    {
        ToLobby();
        Play.Click(Object.FindObjectOfType<UI_Select>().button[4]);
        Play.Until(() => false, 2);
        // The bank panel sits under the Bank object rather than Menu; Transform.Find reaches it
        // even while inactive, and the activeSelf check confirms the click opened it.
        FKBY_Bank bank = GameObject.Find("Bank").transform.Find("Panel_Bank").GetComponent<FKBY_Bank>();
        Assert.True(bank.gameObject.activeSelf);
        return bank;
    }

    // player1 in the portal's hall, opened as the portal's own login screen (not in this code)
    // would open it.
    static Hall ToHall()
    {
        ToLobby();
        SceneManager.LoadScene("Hall");
        Assert.True(Scene("Hall"));
        return Object.FindObjectOfType<Hall>();
    }

    static void LogIn(UI_Login login, string username, string password)
    {
        // The inputs' values are set directly, then the login button is clicked as NGUI would
        // deliver it.
        login.kUsername.value = username;
        login.kPassword.value = password;
        Play.Click(login.button_login);
    }

    [Fact]
    public void AccountLoginRefusesAWrongPasswordAndOpensTheLobby()
    {
        UI_Login login = Start();
        // Three tries on the same screen: an empty password is caught first, a wrong one is
        // refused, and the right one passes.
        LogIn(login, "player1", "");
        Assert.True(Shows("请输入密码"));
        LogIn(login, "player1", "nope");
        Assert.True(Shows("用户名或密码错误"));
        LogIn(login, "player1", "123456");

        Assert.True(Scene("FKBY_Select"));
        Assert.Equal("Player One", ZentezaUser.Instance.nickname);
        // bagMoney is held as a string, so the balance is compared as text.
        Assert.Equal("50000", ZentezaUser.Instance.bagMoney);
        Assert.Empty(Play.Errors);
        // Remember-password was not ticked: the password is not kept.
        Assert.Equal("", LogOut().kPassword.value);
    }

    [Fact]
    public void GuestComesBackAsTheSameUserAndANewDeviceIsVerified()
    {
        UI_Login login = Start();
        Play.Click(login.button_visitor);
        Assert.True(Scene("FKBY_Select"));
        string guest = ZentezaUser.Instance.uid;
        Assert.True(ZentezaUser.Instance.isGuest);
        Play.Click(LogOut().button_visitor);
        Assert.True(Scene("FKBY_Select"));
        // A guest who logs in again from the same device gets the uid it had before.
        Assert.Equal(guest, ZentezaUser.Instance.uid);

        // player2 has played on another phone only: the code sent to the phone lets this one in.
        login = LogOut();
        LogIn(login, "player2", "123456");
        // The verification code goes out as one recorded SMS, which this test reads back as the
        // code sent to the phone.
        Assert.True(Play.Until(() => Store.SentSms.Count == 1, 60));
        Assert.True(login.verifyView.activeSelf);
        login.verifyCode.value = Store.SentSms[0].Code;
        Play.Click(login.button_verifyOk);
        Assert.True(Scene("FKBY_Select"));
        Assert.Equal("Player Two", ZentezaUser.Instance.nickname);
        Assert.Empty(Play.Errors);
        // The verified login is the one remembered.
        Assert.Equal("player2", LogOut().kUsername.value);
    }

    [Fact]
    public void CaptchaIsAskedWhenThePortalSaysSoAndForgetPasswordOpensThePage()
    {
        UI_Login login = Start(captcha: true);
        UITexture image = login.kYanImg.GetComponent<UITexture>();
        Assert.True(Play.Until(() => image.mainTexture != null, 60));
        Assert.True(login.yanView.activeSelf);
        // The first texture is kept so a replacement after the failed login can be detected.
        Texture first = image.mainTexture;
        login.kYanZheng.value = "x";
        LogIn(login, "player1", "123456");
        Assert.True(Shows("验证码错误"));
        // The failure shows a new captcha: a person reads it off the image.
        Assert.True(Play.Until(() => image.mainTexture != first, 60));
        login.kYanZheng.value = Store.Captchas.Values.Single();
        // The remember toggle is clicked before the successful login, so the logout below shows
        // both fields filled.
        Play.Click(login.kRememberPs.gameObject);
        LogIn(login, "player1", "123456");
        Assert.True(Scene("FKBY_Select"));

        login = LogOut();
        // The login just made is remembered.
        Assert.Equal("player1", login.kUsername.value);
        Assert.Equal("123456", login.kPassword.value);
        Play.Click(login.button_forget);
        // Forget-password opens the site's page in the browser rather than a screen of the app.
        Assert.Equal("http://127.0.0.1:8765/forget_password/", Application.LastOpenedURL);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RegisterByUsernameLogsInAndByPhoneTextsThePassword()
    {
        UI_Login login = Start();
        Play.Click(login.button_register);
        FKBY_Register register = login.panel_register.GetComponent<FKBY_Register>();
        Play.Until(() => false, 2);
        register.kUsername.value = "newbie";
        // The nickname belongs to an existing player and the passwords differ; the mismatch is
        // reported first, and the nickname only once they match.
        register.kNickname.value = "Player One";
        register.kPassword.value = "abcdef";
        register.kPasswordVerify.value = "abcdeg";
        Play.Click(register.button_register);
        Assert.True(Shows("两次输入的密码不一致"));
        register.kPasswordVerify.value = "abcdef";
        Play.Click(register.button_register);
        Assert.True(Shows("昵称已存在"));
        register.kNickname.value = "Newbie";
        Play.Click(register.button_register);
        Assert.True(Scene("FKBY_Select"));
        Assert.Equal("Newbie", ZentezaUser.Instance.nickname);

        login = LogOut();
        Play.Click(login.button_register);
        register = login.panel_register.GetComponent<FKBY_Register>();
        Play.Until(() => false, 2);
        // A seven-digit number is refused as malformed; the eleven-digit one is accepted.
        register.kPhoneNumber.value = "1390000";
        register.kPhoneNickname.value = "Phoner";
        Play.Click(register.button_phoneRegister);
        Assert.True(Shows("手机号码格式错误"));
        register.kPhoneNumber.value = "13900000009";
        Play.Click(register.button_phoneRegister);
        Assert.True(Shows(ZPLocalization.Instance.Get("RegisterPhoneSucess")));
        // Phone registration texts the password: the phone number logs in as username with the one
        // SMS code as password.
        LogIn(login, "13900000009", Store.SentSms.Single().Code);
        Assert.True(Scene("FKBY_Select"));
        Assert.Equal("Phoner", ZentezaUser.Instance.nickname);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void LobbyShowsTheUserAndUnreadMailAndQuickPlayJoinsTheFirstRoomItAffords()
    {
        ToLobby();
        UI_Select select = Object.FindObjectOfType<UI_Select>();
        Assert.Equal("Player One", select.nickName.text);
        // The id label is "ID:" followed by player1's uid, 10001.
        Assert.Equal("ID:10001", select.label_id.text);
        // The unread-mail marker is set only after the server answers, hence the wait.
        Assert.True(Play.Until(() => select.mailState.activeSelf, 60));
        Assert.Empty(Play.Errors);
        // The first practice room asks more than player1 has.
        Play.Click(select.button[6]);
        Assert.True(Play.Scene("Game"));
        Assert.Equal("13002", SocketConnectInfo.Instance.roomId);
    }

    [Fact]
    public void PortalHallShowsNoticesAndGivesTheInstallAwardOnce()
    {
        Hall hall = ToHall();
        Assert.Equal("Player One", hall.nickname.text);
        // The install award shows once the server answers, offering 2000.
        Assert.True(Play.Until(() => hall.vAward.activeSelf, 60));
        Assert.Equal("2000欢乐豆", hall.kAwardInfo.text);
        Assert.Equal(2, hall.vNotices.childCount);
        // The second notice opens its news page in the browser.
        Play.Click(hall.vNotices.GetChild(1).gameObject);
        Assert.Equal("http://127.0.0.1:8765/unity/news/1/", Application.LastOpenedURL);

        Play.Click(GameObject.Find("Hall/Button_GetAward"));
        Assert.True(Shows("操作成功"));
        // Taking the award adds it to the balance: 50000 + 2000 = 52000.
        Assert.Equal("52000", ZentezaUser.Instance.bagMoney);
        Assert.False(hall.vAward.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DeviceInstallAward"));
        // Installed again on this device: the server says the device has had its award.
        PlayerPrefs.DeleteKey("DeviceInstallAward");
        SceneManager.LoadScene("Hall");
        Assert.True(Scene("Hall"));
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("DeviceInstallAward") == 1, 60));
        Assert.False(Object.FindObjectOfType<Hall>().vAward.activeSelf);
        Assert.Empty(Play.Errors);
        Play.Click(GameObject.Find("Hall/Button_Quick"));
        Assert.True(Play.Scene("Game"));
        Assert.Equal("13002", SocketConnectInfo.Instance.roomId);
    }

    [Fact]
    public void LobbyBankDepositsAndWithdrawsOnceTheBankPasswordIsRight()
    {
        FKBY_Bank bank = OpenLobbyBank();
        bank.kDealMoney.value = "60000";
        Play.Click(bank.button_save);
        // 60000 is more than the 50000 in the bag, so the deposit is refused before any request.
        Assert.True(Shows(GameConfig.get("BankErrorAmount")));
        bank.kDealMoney.value = "20000";
        Play.Click(bank.button_save);
        // Depositing 20000 moves it from bag to bank: 100000 + 20000 = 120,000 in the bank and
        // 30000 in the bag.
        Assert.True(Play.Until(() => bank.kSaveBankMoney.text == "120,000", 60));
        Assert.Equal("30000", ZentezaUser.Instance.bagMoney);

        bank.kDealMoney.value = "5000";
        // A withdrawal needs the bank password; without one, the prompt asks for it.
        Play.Click(bank.button_take);
        Assert.True(Shows(GameConfig.get("BankPassword")));
        bank.kDealMoney.value = "5000";
        bank.kBankPassword.value = "111111";
        Play.Click(bank.button_take);
        Assert.True(Shows("保险箱密码错误"));
        bank.kBankPassword.value = "888888";
        Play.Click(bank.button_take);
        // The right password withdraws 5000: 120,000 − 5000 = 115,000 in the bank and 35000 in the
        // bag.
        Assert.True(Play.Until(() => bank.kSaveBankMoney.text == "115,000", 60));
        Assert.Equal("35000", ZentezaUser.Instance.bagMoney);

        Play.Click(bank.kRecordToggle.gameObject);
        // Eight records are listed newest first, so the first row is the withdrawal just made.
        Assert.True(Play.Until(() => bank.vRecords.childCount == 8, 60));
        Assert.Equal("取出", bank.vRecords.GetChild(0).Find("Label_Type").GetComponent<UILabel>().text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PortalBankPagesItsRecords()
    {
        ToHall();
        Play.Click(GameObject.Find("Hall/Button_Bank"));
        Assert.True(Scene("Module_Bank"));
        Bank bank = Object.FindObjectOfType<Bank>();
        // The portal shows bank amounts without separators, unlike the lobby's 120,000.
        Assert.Equal("100000", bank.kBankMoney.text);
        bank.kSaveMoney.value = "1000";
        Play.Click(GameObject.Find("Bank/Button_Save"));
        Assert.True(Play.Until(() => bank.kBankMoney.text == "101000", 60));

        Play.Click(bank.kGetToggle.gameObject);
        Assert.True(Play.Until(() => bank.vBankPassword.activeSelf, 60));
        bank.kGetMoney.value = "500";
        bank.kBankPassword.value = "888888";
        Play.Click(GameObject.Find("Bank/Button_Get"));
        // Withdrawing 500 gives a bank of 100500, and the bag 50000 − 1000 + 500 = 49500.
        Assert.True(Play.Until(() => bank.kBankMoney.text == "100500", 60));
        Assert.Equal("49500", bank.kBagMoney.text);

        Play.Click(bank.kRecordToggle.gameObject);
        // Five rows on page one and three on page two: eight records paged five at a time.
        Assert.True(Play.Until(() => bank.kRecordPage.text == "1/2", 60));
        Assert.Equal(5, bank.vRecords.childCount);
        Play.Click(GameObject.Find("Bank/Button_NextRecord"));
        Assert.True(Play.Until(() => bank.kRecordPage.text == "2/2", 60));
        Play.Until(() => false, 2);
        Assert.Equal(3, bank.vRecords.childCount);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void LobbyGiftShowsTheReceiverAndDeliversFromTheSafe()
    {
        FKBY_Bank bank = OpenLobbyBank();
        Play.Click(bank.kGiftToggle.gameObject);
        FKBY_Gift gift = bank.Gift.GetComponent<FKBY_Gift>();
        // The gift tab shows its bank password field once it opens.
        Assert.True(Play.Until(() => gift.vBankPassword.activeSelf, 60));
        gift.kGiftID.value = "10002";
        Play.Click(gift.button_gift);
        // An id without an amount is refused with the missing-amount prompt.
        Assert.True(Shows(GameConfig.get("GiftMoney")));
        gift.kGiftMoney.value = "12345";
        gift.kBankPassword.value = "888888";
        Play.Click(gift.button_gift);
        Assert.True(Play.Until(() => gift.vConfirm.activeSelf, 60));
        Assert.Equal("Player Two", gift.kConfirmNickname.text);
        // The confirm view spells the amount with the ten-thousand unit; the success view groups
        // digits by four.
        Assert.Equal("1万2345", gift.kConfirmMoneyZh.text);
        Play.Click(gift.button_confirm);
        Assert.True(Play.Until(() => gift.vSucess.activeSelf, 60));
        Assert.Equal("1,2345", gift.kSucessMoney.text);
        // The receiver's bank rises by the 12345 gift, from 20000 to 32345.
        Assert.Equal(32345, Store.ByUid(10002).BankMoney);
        // An unknown receiver next: the last receiver's name is not shown beside the new id.
        gift.kGiftID.value = "99999";
        gift.kGiftMoney.value = "300";
        Play.Click(gift.button_gift);
        Assert.True(Play.Until(() => gift.vConfirm.activeSelf, 60));
        // For an unknown id the confirm view still opens, with the nickname left empty.
        Assert.Equal("", gift.kConfirmNickname.text);

        Play.Click(gift.kRecordToggle.gameObject);
        Assert.True(Play.Until(() => gift.vRecords.childCount == 6, 60));
        // The gift records list six rows, newest first: the 12345 gift.
        Assert.Equal("12345", gift.vRecords.GetChild(0).Find("Label_1").GetComponent<UILabel>().text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PortalGiftRefusesAnUnknownReceiverAndPagesItsRecords()
    {
        ToHall();
        Play.Click(GameObject.Find("Hall/Button_Gift"));
        Assert.True(Scene("Module_Gift"));
        Gift gift = Object.FindObjectOfType<Gift>();
        Assert.True(Play.Until(() => gift.vBankPassword.activeSelf, 60));
        gift.kGiftID.value = "99999";
        gift.kGiftMoney.value = "300";
        gift.kBankPassword.value = "888888";
        Play.Click(GameObject.Find("Gift/Button_Gift"));
        // An unknown receiver still reaches the confirm view; the refusal comes only after
        // confirming.
        Assert.True(Play.Until(() => gift.vConfirm.activeSelf, 60));
        Play.Click(GameObject.Find("Gift/Button_Confirm"));
        Assert.True(Shows("用户不存在"));
        Play.Click(GameObject.Find("Gift/Button_Cancel"));
        gift.kGiftID.value = "10002";
        Play.Click(GameObject.Find("Gift/Button_Gift"));
        Assert.True(Play.Until(() => gift.vConfirm.activeSelf, 60));
        Assert.Equal("Player Two", gift.kConfirmNickname.text);
        Play.Click(GameObject.Find("Gift/Button_Confirm"));
        Assert.True(Play.Until(() => gift.vSucess.activeSelf, 60));
        // The 300 gift comes out of player1's bank: 100000 − 300 = 99700.
        Assert.Equal(99700, Store.ByUid(10001).BankMoney);

        Play.Click(gift.kRecordToggle.gameObject);
        Assert.True(Play.Until(() => gift.kRecordPage.text == "1/2", 60));
        Play.Click(GameObject.Find("Gift/Button_NextRecord"));
        Assert.True(Play.Until(() => gift.kRecordPage.text == "2/2", 60));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PortalRoomListOpensTheChosenRoomsDesks()
    {
        ToHall();
        Play.Click(GameObject.Find("Hall/Button_Rooms"));
        Assert.True(Scene("Module_Rooms"));
        Rooms rooms = Object.FindObjectOfType<Rooms>();
        Assert.True(Play.Until(() => rooms.vRooms.childCount == 2, 60));
        Assert.Equal("高手练习场", rooms.vRooms.GetChild(0).Find("Label_Title").GetComponent<UILabel>().text);
        // Each room's count label shows a load word rather than a number.
        Assert.Equal("(流畅)", rooms.vRooms.GetChild(0).Find("Label_Count").GetComponent<UILabel>().text);
        Assert.Equal("(正常)", rooms.vRooms.GetChild(1).Find("Label_Count").GetComponent<UILabel>().text);
        // The child named "0" of the first row opens room 13001 on the socket server's port.
        Play.Click(rooms.vRooms.GetChild(0).Find("0").gameObject);
        Assert.True(Scene("Module_Desks"));
        Assert.Equal("13001", SocketConnectInfo.Instance.roomId);
        Assert.Equal(Servers.Program.SocketPort, SocketConnectInfo.Instance.roomPort);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void PortalRegisterSendsAGuestToRegisterAndLogsTheNewAccountIn()
    {
        Play.Click(Start().button_visitor);
        Assert.True(Scene("FKBY_Select"));
        SceneManager.LoadScene("Hall");
        Assert.True(Scene("Hall"));
        // A guest has no bank: the menu sends it to register.
        Play.Click(GameObject.Find("Hall/Button_Bank"));
        Assert.True(Scene("Register"));
        Register register = Object.FindObjectOfType<Register>();
        register.kUsername.value = "portal1";
        register.kNickname.value = "Portal";
        // The chained assignment puts the same password in both fields, so only the length check
        // can fail.
        register.kPassword.value = register.kPasswordVerify.value = "123";
        Play.Click(GameObject.Find("Register/Button_Register"));
        Assert.True(Shows("密码至少6位"));
        register.kPassword.value = register.kPasswordVerify.value = "123456";
        Play.Click(GameObject.Find("Register/Button_Register"));
        Assert.True(Scene("Hall"));
        Assert.Equal("Portal", Object.FindObjectOfType<Hall>().nickname.text);
        Assert.False(ZentezaUser.Instance.isGuest);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void IslandRoomListAndMatchListComeFromTheServer()
    {
        ToLobby();
        FKBY_Rooms islands = Object.FindObjectOfType<FKBY_Rooms>();
        // A tap on the match island opens the match list.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(9, 0, 10)));
        Play.Click(islands.dragCamCollider);
        // Three hundred frames leave time for the island tap and the panel to be created.
        Assert.True(Play.Until(() => GameObject.Find("GUI/Panel_Match/matchs/Grid") != null, 300));
        Transform matches = GameObject.Find("GUI/Panel_Match/matchs/Grid").transform;
        Assert.True(Play.Until(() => matches.childCount == 3, 60));
        // The child named "2" of the third match row sets the match title.
        Play.Click(matches.GetChild(2).Find("2").gameObject);
        Assert.Equal("冠军赛", Match_Global.roomTitle);
        Play.Click(GameObject.Find("GUI/Panel_Match/Button_close"));

        // The practice island: its rooms, the second of which opens the desk hall.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(0, 0, 10)));
        Play.Click(islands.dragCamCollider);
        Assert.True(Play.Until(() => GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/1") != null, 300));
        Assert.Equal("练习场", GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/1/title").GetComponent<UILabel>().text);
        // The room row named "1", titled as the practice room, opens the desk hall for room 13002.
        Play.Click(GameObject.Find("GUI/Panel_RoomList/Scroll View/vRoom/1"));
        Assert.True(Scene("FKBY_Desks"));
        Assert.Equal("13002", SocketConnectInfo.Instance.roomId);
        Assert.Empty(Play.Errors);
    }
}
