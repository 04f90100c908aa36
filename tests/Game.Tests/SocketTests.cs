// The socket jobs: the desk hall, the online table, the matches, the socket lobby and the
// message server, from the start on the independent platform against the socket server stand-in.
// Another player is a plain client of the socket server (Other) that the test drives.
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Servers;
using UnityEngine;
using Xunit;

public class SocketTests
{
    // Another player's connection: one JSON text per line each way.
    sealed class Other : IDisposable
    {
        readonly TcpClient client = new TcpClient("127.0.0.1", Servers.Program.SocketPort);
        readonly StreamReader reader;

        public Other()
        {
            reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            client.ReceiveTimeout = 5000;
        }

        public void Send(string type, string tag, string body)
        {
            byte[] line = Encoding.UTF8.GetBytes("{\"type\":\"" + type + "\",\"tag\":\"" + tag + "\",\"body\":" + body + "}\n");
            client.GetStream().Write(line, 0, line.Length);
        }

        // Reads until a message of that tag comes; returns it.
        public JSONObject Read(string tag)
        {
            while (true)
            {
                JSONObject message = new JSONObject(reader.ReadLine());
                if (message["tag"].str == tag) return message;
            }
        }

        // player2 logged into the room (the server takes the account's password as well as the web
        // login's key).
        public static Other InRoom(string roomId)
        {
            Other other = new Other();
            other.Send("account", "login", "{\"uid\":\"10002\",\"password\":\"123456\",\"room_id\":\"" + roomId + "\",\"fixseat\":true}");
            other.Read("login_success");
            return other;
        }

        public void Dispose() { client.Close(); }
    }

    static bool Shows(string text, int maxFrames = 600)
    {
        return Play.Net(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text), maxFrames);
    }

    // player1 logged in, in the fishing lobby (the portal's lobby over the socket with socketLobby).
    static void ToLobby(bool socketLobby = false)
    {
        Servers.Program.StartAll();
        Store.Reset();
        if (socketLobby) Store.Settings["socket_lobby"] = "1";
        Play.LogIn("platform=PlatformIndependent");
        Assert.True(Play.Scene("FKBY_Select"));
        Play.Until(() => false, 2);
    }

    // The desk hall's wait ran out: back in the lobby, its scripts started.
    static bool BackInLobby()
    {
        bool back = Play.Scene("FKBY_Select", 900);
        Play.Until(() => false, 2);
        return back;
    }

    // From the lobby, the island at x (its rooms' type) and its room number index (listed: what
    // happens once the list is shown): the desk hall, its scripts started (the room's login under way).
    static FKBY_Desks ToDesks(float island, int index, Action listed = null)
    {
        FKBY_Rooms islands = UnityEngine.Object.FindObjectOfType<FKBY_Rooms>();
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(island, 0, 10)));
        Play.Click(islands.dragCamCollider);
        string entry = "GUI/Panel_RoomList/Scroll View/vRoom/" + index;
        Assert.True(Play.Net(() => GameObject.Find(entry) != null, 600));
        if (listed != null) listed();
        Play.Click(GameObject.Find(entry));
        Assert.True(Play.Scene("FKBY_Desks"));
        Play.Until(() => false, 2);
        return UnityEngine.Object.FindObjectOfType<FKBY_Desks>();
    }

    static User Me { get { return Store.ByUid(10001); } }

    // No error was logged, but the messages the table logs with Debug.LogError as it takes them
    // (enter, switch_cannon: the code's own).
    static void NoErrors()
    {
        string[] errors = Play.Errors.Where(e => !e.StartsWith("{\"type\"")).ToArray();
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }

    [Fact]
    public void DeskHallShowsSeatsOthersAndTablesAndSitsThePlayerAtATable()
    {
        ToLobby();
        // Fire storm island, room 1:1000 (at least 10000 in the bag).
        FKBY_Desks desks = ToDesks(3, 2);
        Assert.True(Play.Net(() => desks.mapDesk != null));
        Assert.Equal(SocketRooms.DeskCount, desks.mapDesk.Count);
        Transform desk2 = desks.mapDesk["2"];

        Transform seat = desk2.GetComponentsInChildren<DeskSeatInfo>(true).First(s => s.seatId == 1).transform;
        using (Other other = Other.InRoom(SocketConnectInfo.Instance.roomId))
        {
            other.Send("seatmatch", "sit", "[2,1]");
            other.Read("enter");
            Assert.True(Play.Net(() => seat.name == "Seat_10002"));
            Assert.True(seat.Find("ipad").gameObject.activeSelf);
            Assert.True(Play.Net(() => desk2.Find("Game").GetComponent<UISprite>().spriteName == "game_poker_p"));
            // A tap on the taken seat does nothing.
            Play.Tap(desks.mCamera.WorldToScreenPoint(seat.position));
            Assert.False(Play.Scene("Game", 60));
        }
        Assert.True(Play.Net(() => seat.name == "Seat_1"));
        Assert.False(seat.Find("ipad").gameObject.activeSelf);
        Assert.True(Play.Net(() => desk2.Find("Game").GetComponent<UISprite>().spriteName == "game_poker"));

        // The bag was spent elsewhere: the seat is refused.
        long bag = Me.BagMoney;
        lock (Store.Lock) Me.BagMoney = 5000;
        Play.Click(desks.kQuickPlayButton);
        Assert.True(Shows("您的金币不足"));
        lock (Store.Lock) Me.BagMoney = bag;

        // A tap on the seat, free again, sits the player at that desk and seat.
        Play.Tap(desks.mCamera.WorldToScreenPoint(seat.position));
        Assert.True(Play.Scene("Game"));
        BYMaster master = UnityEngine.Object.FindObjectOfType<BYMaster>();
        Assert.True(Play.Net(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey("10001")));
        Assert.Equal(1, master.playerSeatIndex["10001"]);
        Assert.Same(Me, SocketRooms.Get(SocketConnectInfo.Instance.roomId).Desks.Find(d => d.Id == 2).Seats[1].User);
        Assert.Equal(50000, master.PlayerWithId("10001").Score);
        NoErrors();
    }

    [Fact]
    public void RoomLoginRefusalsAreShownAndALoginElsewhereEndsTheHall()
    {
        ToLobby();
        // Each refusal of a room's server, from what it holds, is shown and the lobby comes back.
        Action<int, string, Action> refused = (index, text, listed) =>
        {
            ToDesks(3, index, listed);
            Assert.True(Shows(text));
            Assert.True(BackInLobby());
        };
        // Fire storm island: 1:100000 asks 1000000 coins in all, 1:10000 100000 in the bag.
        refused(0, "您的金币不足\n本房间最低需要金币：1000000", null);
        refused(1, "您的可用金币不足\n本房间最低需要金币：100000", null);

        // Its room 1:1000: closed for a while, full, the account not activated.
        Room info = Store.Rooms.First(r => r.RoomType == 15 && r.MinMoney == 10000);
        SocketRoom room;
        lock (Store.Lock)
        {
            room = SocketRooms.Get(info.RoomId.ToString());
            room.ClosedReason = "维护中";
        }
        refused(2, "房间已关闭原因：维护中", null);
        lock (Store.Lock)
        {
            room.ClosedReason = "";
            info.MaxOnline = 1;
        }
        using (Other.InRoom(info.RoomId.ToString())) refused(2, "房间人数已满", null);
        lock (Store.Lock)
        {
            info.MaxOnline = 200;
            Me.Active = false;
        }
        refused(2, "账号未激活", null);
        lock (Store.Lock) Me.Active = true;

        // The account plays at a table of another room (the practice room), on another connection.
        using (Other elsewhere = new Other())
        {
            elsewhere.Send("account", "login", "{\"uid\":\"10001\",\"password\":\"123456\",\"room_id\":\"" + Store.Rooms.First(r => r.RoomType == 13 && r.MinMoney == 0).RoomId + "\"}");
            elsewhere.Read("login_success");
            elsewhere.Send("seatmatch", "sit", "[1,0]");
            elsewhere.Read("enter");
            refused(2, "您正在其他房间游戏中", null);
        }

        // The same account comes to the room from elsewhere: the hall is told and closed.
        FKBY_Desks desks = ToDesks(3, 2);
        Assert.True(Play.Net(() => desks.mapDesk != null));
        using (Other elsewhere = new Other())
        {
            elsewhere.Send("account", "login", "{\"uid\":\"10001\",\"password\":\"123456\",\"room_id\":\"" + SocketConnectInfo.Instance.roomId + "\"}");
            elsewhere.Read("login_success");
            Assert.True(Shows("您的账号在别处登录"));
        }
        Assert.Null(SocketManager.Instance.socketListener);

        // Back to the lobby; the room is gone since the list was shown.
        Play.Click(desks.kBackButton);
        Assert.True(BackInLobby());
        refused(2, "房间不存在", () => { lock (Store.Lock) Store.Rooms.Remove(info); });

        // The lobby's web session ends and the account logs in elsewhere: the room refuses the key
        // the lobby has (the island's room 2 is now 1:100).
        lock (Store.Lock)
        {
            foreach (string session in Store.Sessions.Where(s => s.Value == 10001).Select(s => s.Key).ToList()) Store.Sessions.Remove(session);
            Me.Token = "new";
        }
        ToDesks(3, 2);
        Assert.True(Shows("验证失败，请重新登录"));
        NoErrors();
    }

    // From the desk hall, quick play to the table; returns it once the player is seated.
    static BYMaster ToTable(FKBY_Desks desks)
    {
        Assert.True(Play.Net(() => desks.mapDesk != null));
        Play.Click(desks.kQuickPlayButton);
        Assert.True(Play.Scene("Game"));
        BYMaster master = UnityEngine.Object.FindObjectOfType<BYMaster>();
        Assert.True(Play.Net(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey("10001")));
        return master;
    }

    // A fish in view is aimed at with the mouse held down until it is caught (if it swims away, the
    // next one). Returns the caught fish, mouse up.
    static Game_Fish Catch(BYMaster master)
    {
        for (int tries = 0; tries < 10; tries++)
        {
            Game_Fish fish = null;
            Assert.True(Play.Net(() => (fish = master.FishList.LastOrDefault(f => f != null && !f.IsKilled && f.isViewInCam(0.9f, 0.9f))) != null));
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(fish.GetFishPos()));
            Input.SetMouseButton(0, true);
            Play.Until(() => fish.IsKilled || !fish.isViewInCam(), 1200);
            Input.SetMouseButton(0, false);
            if (fish.IsKilled) return fish;
        }
        throw new Exception("no fish was caught");
    }

    [Fact]
    public void TableOnlineFiresHitsAndPaysSeesOthersAndLeavingEndsTheConnection()
    {
        ToLobby();
        // The practice island's second room (no minimum).
        BYMaster master = ToTable(ToDesks(0, 1));
        Player me = master.PlayerWithId("10001");
        Assert.Equal(10, master.self.current_bullet_mulriple_);
        Assert.True(Play.Net(() => master.FishList.Count > 0));

        // Another player comes to the table and leaves it.
        using (Other other = Other.InRoom(SocketConnectInfo.Instance.roomId))
        {
            other.Send("seatmatch", "sit", "[1,2]");
            other.Read("enter");
            Assert.True(Play.Net(() => master.playerSeatIndex.ContainsKey("10002")));
            Assert.True(master.PlayerWithId("10002").gameObject.activeSelf);
        }
        Assert.True(Play.Net(() => !master.playerSeatIndex.ContainsKey("10002")));

        // The bet up: the server switches the cannon.
        Play.Click(master.self.button_add);
        Assert.True(Play.Net(() => me.CannonLevel == 20));

        // A fish in view, aimed at with the mouse held down until it is caught: the catch pays.
        Catch(master);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Game_Coin>());
        Assert.True(Play.Net(() => me.Score == Me.BagMoney));
        NoErrors();

        // Back to the desk hall: the table's connection ends and the game is in the records.
        UI_Match match = UnityEngine.Object.FindObjectOfType<UI_Match>();
        Play.Click(match.button_back);
        Play.Click(match.back.button_OK);
        Assert.True(Play.Scene("FKBY_Desks"));
        Assert.True(Play.Net(() => Store.Records.Any(r => r.Kind == "game" && r.Uid == 10001 && r.EndMoney == Me.BagMoney)));

        // With the bag spent elsewhere, the table refuses to fire.
        lock (Store.Lock) Me.BagMoney = 5;
        master = ToTable(UnityEngine.Object.FindObjectOfType<FKBY_Desks>());
        Input.SetMouseButton(0, true);
        Assert.True(Shows("余额不足"));
        Input.SetMouseButton(0, false);
        NoErrors();
    }

    // A tap on a fish in view: one shot at it. Returns the fish it caught once the table heard its
    // hit (the other player at the table hears the explode) and the seat has the server's score,
    // or an award to claim.
    static int Shot(BYMaster master, Other other)
    {
        Game_Fish fish = null;
        Assert.True(Play.Net(() => (fish = master.FishList.LastOrDefault(f => f != null && !f.IsKilled && f.isViewInCam(0.8f, 0.8f))) != null));
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(fish.GetFishPos()));
        Input.SetMouseButton(0, true);
        Play.Until(() => false, 1);
        Input.SetMouseButton(0, false);
        System.Threading.Tasks.Task<JSONObject> heard = System.Threading.Tasks.Task.Run(() => other.Read("explode"));
        Assert.True(Play.Net(() => heard.IsCompleted));
        Player me = master.PlayerWithId("10001");
        GameObject award = UnityEngine.Object.FindObjectOfType<UI_Match>().gameTask.buttonAward;
        Assert.True(Play.Net(() => { lock (Store.Lock) return me.Score == Me.BagMoney || award.activeSelf; }));
        JSONObject dead = heard.Result["body"]["fish"];
        return dead[0].type == JSONObject.Type.NULL ? 0 : dead.Count;
    }

    [Fact]
    public void TableGivesTasksCountsTheirCatchesPaysTheAwardAndTheJackpotPoolsRise()
    {
        ToLobby();
        BYMaster master = ToTable(ToDesks(0, 1));
        Player me = master.PlayerWithId("10001");
        UI_Match match = UnityEngine.Object.FindObjectOfType<UI_Match>();
        UI_Match.Tasks task = match.gameTask;

        // The task: a few of the table's fish (小黄鱼) to catch; the pools are empty.
        Assert.True(Play.Net(() => match.panel_task.activeSelf && task.labelTotal1.text != ""));
        Assert.Equal("小黄鱼", task.iconFish1.spriteName);
        Assert.Equal("0", task.labelKilled1.text);
        Assert.False(task.buttonAward.activeSelf);
        int total = int.Parse(task.labelTotal1.text.Substring(1));
        // The total's digits (as many as the number has).
        Func<int, bool> totalShows = number => FishingEventsTests.Shown(match.handsel.rollNumber, number.ToString().Length) == number;
        Assert.True(Play.Net(() => match.handsel.lb_myHandsel.text == "0" && totalShows(0)));

        using (Other other = Other.InRoom(SocketConnectInfo.Instance.roomId))
        {
            other.Send("seatmatch", "sit", "[1,2]");
            other.Read("enter");

            // Shots until the task is done: its count rises with the catches, my pool with the stakes.
            for (int caught = 0; caught < total; )
            {
                caught += Shot(master, other);
                Assert.True(Play.Net(() => task.labelKilled1.text == Math.Min(caught, total).ToString()));
            }
            Assert.True(Play.Net(() => task.buttonAward.activeSelf));

            // One more shot: the seat has the bag, the award not in either yet. Its button pays it to
            // the seat and claims it for the bag, once. A new task follows.
            Shot(master, other);
            long bag = 0;
            Assert.True(Play.Net(() => { lock (Store.Lock) bag = Me.BagMoney; return me.Score == bag; }));
            int mine = int.Parse(match.handsel.lb_myHandsel.text);
            Assert.True(mine > 0);
            Play.Click(task.buttonAward);
            Assert.True(me.Score > bag);
            Assert.True(Play.Net(() => task.labelKilled1.text == "0" && task.buttonTime.activeSelf));
            Assert.False(task.buttonAward.activeSelf);
            lock (Store.Lock) Assert.Equal(me.Score, Me.BagMoney);

            // The total is my pool; the other player's stakes raise it by its own pool, not mine.
            Assert.True(Play.Net(() => totalShows(mine), 31 * 60));
            int others = 0;
            for (int i = 0; i < 5; i++)
            {
                other.Send("fish", "shoot", "[0,1,0,0.5,0.5,100,-1,0]");
                others = (int)other.Read("mypool")["body"].n;
            }
            Assert.True(others > 0);
            Assert.True(Play.Net(() => totalShows(mine + others), 31 * 60));
            Assert.Equal(mine.ToString(), match.handsel.lb_myHandsel.text);
        }
        NoErrors();
    }

    // Another player signed up for the match room (a new account of that name).
    static Other SignedUp(string roomId, string name)
    {
        User user = Store.Add(new User { Username = name, Password = "123456", Nickname = name, BagMoney = 50000 });
        Other other = new Other();
        other.Send("account", "login", "{\"uid\":\"" + user.Uid + "\",\"password\":\"123456\",\"room_id\":\"" + roomId + "\"}");
        other.Read("apply");
        return other;
    }

    [Fact]
    public void MatchSignUpWaitsIsCancelledStartsAndItsPanelFollowsTheRound()
    {
        ToLobby();
        string roomId = Store.Rooms.First(r => r.RoomType == 6).RoomId.ToString();
        // Two others sign up for the daily match and play a round.
        Other first = SignedUp(roomId, "first"), second = SignedUp(roomId, "second");
        first.Read("enter");

        // The match island, the daily match: the app signs up while that round is played.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(9, 0, 10)));
        Play.Click(UnityEngine.Object.FindObjectOfType<FKBY_Rooms>().dragCamCollider);
        Assert.True(Play.Net(() => GameObject.Find("GUI/Panel_Match/matchs/Grid/match_cell(Clone)/0") != null));
        Play.Click(GameObject.Find("GUI/Panel_Match/matchs/Grid/match_cell(Clone)/0"));
        MatchsInfo panel = null;
        Assert.True(Play.Net(() => (panel = UnityEngine.Object.FindObjectOfType<MatchsInfo>()) != null));
        Transform infos = panel.transform.Find("Content 1/cell/Scroll View/Infos");
        Func<string, string> info = name => infos.Find(name).GetComponent<UILabel>().text;
        Assert.True(Shows("本轮轮空，请等待"));
        Assert.Equal("6秒", info("matchtime"));
        Assert.Equal("2/8", info("limit"));
        // The count of those signed up comes after (newcn).
        Assert.True(Play.Net(() => info("playercount") == "1"));
        Assert.Equal("第1名", panel.transform.Find("Content 2/cell/Scroll View/Awards/kAward/ranking").GetComponent<UILabel>().text);

        // Alone at the end of the sign-up: cancelled, still signed up; a third player comes.
        Assert.True(Shows("未达到最低开始人数2人,比赛取消", 6000));
        Other third = SignedUp(roomId, "third");
        Assert.True(Play.Net(() => info("playercount") == "2"));

        // The round starts: the table in match mode with its panel.
        Assert.True(Play.Net(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game", 6000));
        Assert.Equal(Global.GameMode.MATCH, Global.gameMode);
        Assert.True(Shows("加注倒计时2s", 3000));
        Assert.True(Shows("1s后加注", 3000));

        // The third player catches a fish: the ranks come.
        third.Send("game", "ready", "0");
        int fishId = (int)third.Read("newfish")["body"][0][0].n;
        for (int bullet = 0; ; )
        {
            third.Send("fish", "shoot", "[0,1,0,0.5,0.5,10,-1,0]");
            bullet = (int)third.Read("shoot")["body"][0].n;
            third.Send("fish", "hit", "[" + bullet + ",[" + fishId + "]]");
            if (third.Read("explode")["body"]["fish"][0].type != JSONObject.Type.NULL) break;
        }
        MatchManager match = UnityEngine.Object.FindObjectOfType<MatchManager>();
        UILabel best = match.vRanks.Find("rank1/name").GetComponent<UILabel>();
        Assert.True(Play.Net(() => best.text.StartsWith("1.")));
        Assert.Contains(match.vRanks.Find("rank2/name").GetComponent<UILabel>().text, new[] { "2.Player One", "2.third" });
        Assert.Matches("^[12]/2$", match.lb_rank.text);

        // The first stage ends: the time left comes, the table starts again; then the award.
        BYMaster stage1 = UnityEngine.Object.FindObjectOfType<BYMaster>();
        Assert.True(Play.Net(() => Match_Global.leftTime < 6 && UnityEngine.Object.FindObjectOfType<BYMaster>() != stage1, 6000));
        Assert.True(Play.Net(() => (match = UnityEngine.Object.FindObjectOfType<MatchManager>()) != null && match.panel_award.activeSelf, 6000));
        Assert.Matches("第[12]名", match.panel_award.transform.Find("cell/rank").GetComponent<UILabel>().text);
        first.Dispose();
        second.Dispose();
        third.Dispose();
        NoErrors();
    }

    // The portal runs its lobby over the socket: from the start, once the app has its configuration,
    // the portal's hall (its own login screen is not in this code) and the module of that button.
    static T SocketLobbyModule<T>(string button, string scene) where T : Component
    {
        ToLobby(true);
        Assert.True(Play.Net(() => PlatformGameDefine.playform.IsSocketLobby));
        UnityEngine.SceneManagement.SceneManager.LoadScene("Hall");
        Assert.True(Play.Scene("Hall"));
        Play.Until(() => false, 2);
        Play.Click(GameObject.Find("Hall/" + button));
        Assert.True(Play.Scene(scene));
        Play.Until(() => false, 2);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static string Label(Transform row, string child)
    {
        return row.Find(child).GetComponent<UILabel>().text;
    }

    [Fact]
    public void SocketLobbyMailIsListedReadDeletedAndWrittenAndRecordsCome()
    {
        MailSocket mail = SocketLobbyModule<MailSocket>("Button_Mail", "Module_Mail");
        Assert.True(Play.Net(() => mail.kInboxPage.text == "1/2" && mail.vInbox.childCount == 7));
        Play.Click(GameObject.Find("Mail/Button_NextRecord"));
        Assert.True(Play.Net(() => mail.kInboxPage.text == "2/2" && mail.vInbox.childCount == 2));
        Assert.Equal("你好1", Label(mail.vInbox.GetChild(0), "Label_Title"));
        Play.Click(mail.vInbox.GetChild(0).gameObject);
        Assert.True(Play.Net(() => mail.vDetail.activeSelf));
        Assert.Equal("邮件内容1", mail.kDetailContent.text);
        Play.Click(mail.vDetail.transform.Find("Button_Delete").gameObject);
        Assert.True(Play.Net(() => !mail.vDetail.activeSelf && mail.vInbox.childCount == 1));
        Assert.Equal(8, Store.Mails.Count(m => m.ToUid == 10001));

        mail.kSendNickname.text = "Nobody";
        mail.kSendTitle.text = "问候";
        mail.kSendContent.text = "周末一起捕鱼";
        Play.Click(GameObject.Find("Mail/Button_Send"));
        Assert.True(Shows("收件人不存在"));
        mail.kSendNickname.text = "Player Two";
        Play.Click(GameObject.Find("Mail/Button_Send"));
        Assert.True(Shows("操作成功"));
        Assert.Equal("周末一起捕鱼", Store.Mails.Single(m => m.ToUid == 10002).Content);

        // Back in the hall, the game records of the last month (yesterday's; the seeded ones are
        // older), over the same lobby socket.
        lock (Store.Lock) Store.Records.Add(new Servers.Record { Kind = "game", Uid = 10001, Time = DateTime.Now.AddDays(-1), ActionType = 1067, Money = 300, StartMoney = 50000, EndMoney = 50300, OtherUid = 15 });
        Play.Click(GameObject.Find("Mail/Button_Back"));
        Assert.True(Play.Scene("Hall"));
        Play.Until(() => false, 2);
        Play.Click(GameObject.Find("Hall/Button_GameRecord"));
        Assert.True(Play.Scene("Module_GameRecord"));
        GameRecordSocket records = UnityEngine.Object.FindObjectOfType<GameRecordSocket>();
        Assert.True(Play.Net(() => records.kRecordPage.text == "1/1" && records.vRecords.childCount == 1));
        Assert.Equal("捕鱼火焰风暴", Label(records.vRecords.GetChild(0), "Label_0"));
        Assert.Equal("300", Label(records.vRecords.GetChild(0), "Label_1"));
        NoErrors();
    }

    [Fact]
    public void SocketLobbyRegistersAndLogsTheNewAccountInAndChangesItsAvatar()
    {
        // A guest in the portal's hall is sent to register.
        Servers.Program.StartAll();
        Store.Reset();
        Store.Settings["socket_lobby"] = "1";
        Play.Boot("platform=PlatformIndependent");
        Play.Until(() => false, 2);
        Play.Click(UnityEngine.Object.FindObjectOfType<UI_Login>().button_visitor);
        Assert.True(Play.Scene("FKBY_Select"));
        Assert.True(Play.Net(() => PlatformGameDefine.playform.IsSocketLobby));
        UnityEngine.SceneManagement.SceneManager.LoadScene("Hall");
        Assert.True(Play.Scene("Hall"));
        Play.Until(() => false, 2);
        Play.Click(GameObject.Find("Hall/Button_Bank"));
        Assert.True(Play.Scene("Register"));
        Play.Until(() => false, 2);

        // The lobby refuses a short password; then registers, logs in and gives the account.
        Register register = UnityEngine.Object.FindObjectOfType<Register>();
        register.kUsername.value = "socket1";
        register.kNickname.value = "Socket";
        register.kPassword.value = register.kPasswordVerify.value = "123";
        Play.Click(GameObject.Find("Register/Button_Register"));
        Assert.True(Shows("密码至少6位"));
        register.kPassword.value = register.kPasswordVerify.value = "123456";
        Play.Click(GameObject.Find("Register/Button_Register"));
        Assert.True(Play.Net(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Hall"));
        Play.Until(() => false, 2);
        // The hall shows the account the lobby gave (get_account).
        Assert.Equal("Socket", UnityEngine.Object.FindObjectOfType<Hall>().nickname.text);
        Assert.Equal("ID:" + Store.ByUsername("socket1").Uid, UnityEngine.Object.FindObjectOfType<Hall>().uid.text);

        // The avatar, changed over the lobby socket.
        Play.Click(GameObject.Find("Hall/Button_UpdateAvatar"));
        Assert.True(Play.Scene("Module_UpdateAvatar"));
        Play.Until(() => false, 2);
        UpdateAvatar avatars = UnityEngine.Object.FindObjectOfType<UpdateAvatar>();
        Play.Click(avatars.vGirl.transform.Find("7").gameObject);
        Play.Click(GameObject.Find("UpdateAvatar/Button_Update"));
        Assert.True(Shows("操作成功"));
        Assert.Equal(7, ZentezaUser.Instance.avatarNo);
        Assert.Equal(7, Store.ByUsername("socket1").AvatarNo);
        NoErrors();
    }

    [Fact]
    public void LobbyListensToTheMessageServerForTheUsersMail()
    {
        ToLobby();
        MsgServer listener = UnityEngine.Object.FindObjectOfType<MsgServer>();
        Assert.True(Play.Net(() => SocketManager.MsgInstance.IsConnected && SocketManager.MsgInstance.socketListener == (SocketListener)listener));

        // player2 writes over the lobby socket to player1 and to itself: player1 hears of its mail.
        var heard = new System.Collections.Generic.List<string>();
        Application.LogCallback log = (condition, stackTrace, type) => heard.Add(condition);
        Application.logMessageReceived += log;
        Altelix.Debuger.Debuger.enableLog = true;
        try
        {
            using (Other other = new Other())
            {
                other.Send("AccountService", "login", "{\"username\":\"player2\",\"password\":\"123456\"}");
                other.Read("login");
                other.Send("AccountService", "mail_write", "{\"to_nickname\":\"Player Two\",\"mail_title\":\"a\",\"mail_content\":\"b\"}");
                Assert.Equal("不能给自己发邮件", other.Read("mail_write")["result"].str);
                other.Send("AccountService", "mail_write", "{\"to_nickname\":\"Player One\",\"mail_title\":\"比赛\",\"mail_content\":\"今晚八点\"}");
                Assert.Equal("ok", other.Read("mail_write")["result"].str);
            }
            Assert.True(Play.Net(() => heard.Any(line => line.Contains("\"tag\":\"mail\"") && line.Contains("比赛"))));
        }
        finally
        {
            Altelix.Debuger.Debuger.enableLog = false;
            Application.logMessageReceived -= log;
        }
        Assert.Single(heard, line => line.Contains("\"tag\":\"mail\""));
    }
}
