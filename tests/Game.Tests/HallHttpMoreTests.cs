// The hall and account screens online (issue 4, jobs 7-12): mail, game records, settings and the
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
        Store.Reset();
        Play.Boot("platform=PlatformIndependent");
        Play.Until(() => false, 2);
        UI_Login login = Object.FindObjectOfType<UI_Login>();
        login.kUsername.value = "player1";
        login.kPassword.value = "123456";
        Play.Click(login.button_login);
        Assert.True(Scene("FKBY_Select"));
    }

    // A panel of the lobby's menu, shown as the menu shows it.
    static T OpenPanel<T>(string name) where T : Component
    {
        GameObject panel = GameObject.Find("Menu").transform.Find(name).gameObject;
        panel.SetActive(true);
        Play.Until(() => false, 2);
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
        bool loaded = Play.Scene(name);
        Play.Until(() => false, 2);
        return loaded;
    }

    // True once an active label shows text (a toast, a prompt, a screen's label).
    static bool Shows(string text, int maxFrames = 300)
    {
        return Play.Until(() => Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text), maxFrames);
    }

    static string Label(Transform row, string child)
    {
        return row.Find(child).GetComponent<UILabel>().text;
    }

    [Fact]
    public void MailPagesOpensDeletesAndSends()
    {
        MailSocket mail = OpenModule<MailSocket>("Button_Mail", "Module_Mail");
        Assert.True(Play.Until(() => mail.kInboxPage.text == "1/2" && mail.vInbox.childCount == 7, 60));
        Play.Click(GameObject.Find("Mail/Button_NextRecord"));
        Assert.True(Play.Until(() => mail.kInboxPage.text == "2/2" && mail.vInbox.childCount == 2, 60));
        Assert.Equal("你好1", Label(mail.vInbox.GetChild(0), "Label_Title"));
        Play.Click(mail.vInbox.GetChild(0).gameObject);
        Assert.True(Play.Until(() => mail.vDetail.activeSelf, 60));
        Assert.Equal("邮件内容1", mail.kDetailContent.text);
        Play.Click(mail.vDetail.transform.Find("Button_Delete").gameObject);
        Assert.True(Play.Until(() => !mail.vDetail.activeSelf && mail.vInbox.childCount == 1, 60));
        Assert.Equal(8, Store.Mails.Count(m => m.ToUid == 10001));

        Play.Click(GameObject.Find("Mail/Button_Send"));
        Assert.True(Shows("请输入收件人昵称"));
        mail.kSendNickname.text = "Nobody";
        mail.kSendTitle.text = "问候";
        mail.kSendContent.text = "周末一起捕鱼";
        Play.Click(GameObject.Find("Mail/Button_Send"));
        Assert.True(Shows("收件人不存在"));
        mail.kSendNickname.text = "Player Two";
        Play.Click(GameObject.Find("Mail/Button_Send"));
        Assert.True(Shows("操作成功"));
        Assert.Equal("", mail.kSendTitle.text);
        Assert.Equal("周末一起捕鱼", Store.Mails.Single(m => m.ToUid == 10002).Content);

        // The lobby's mail panel: every mail on one page; opening an unread one marks it read.
        ToLobby();
        FKBY_Mail lobbyMail = OpenPanel<FKBY_Mail>("Panel_Mail");
        Assert.True(Play.Until(() => lobbyMail.vInbox.childCount == 9, 60));
        Select select = Object.FindObjectOfType<Select>();
        Assert.True(select.mailState.activeSelf);
        Play.Click(lobbyMail.vInbox.GetChild(0).gameObject);
        Assert.True(Play.Until(() => lobbyMail.vDetail.activeSelf, 60));
        Assert.Equal("邮件内容8", lobbyMail.kDetailContent.text);
        Assert.True(Store.Mails.Single(m => m.Id == 9).Read);
        Assert.Empty(Play.Errors);
    }
}
