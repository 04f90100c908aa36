// The hall and account screens online (issue 4, jobs 1-6): from the start on the independent
// platform, against the web server stand-in, with clicks as NGUI delivers them.
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

public class HallHttpTests
{
    // Starts the servers with their seeded data and the app up to its login screen.
    static UI_Login Start(bool captcha = false)
    {
        Servers.Program.StartAll();
        Store.Reset();
        Store.Settings["yan"] = captcha ? "1" : "0";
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

    static void LogIn(UI_Login login, string username, string password)
    {
        login.kUsername.value = username;
        login.kPassword.value = password;
        Play.Click(login.button_login);
    }

    [Fact]
    public void AccountLoginOpensTheLobbyAndIsRemembered()
    {
        UI_Login login = Start();
        LogIn(login, "player1", "");
        Assert.True(Shows("请输入密码"));
        LogIn(login, "player1", "nope");
        Assert.True(Shows("用户名或密码错误"));
        LogIn(login, "player1", "123456");

        Assert.True(Scene("FKBY_Select"));
        Assert.Equal("Player One", ZentezaUser.Instance.nickname);
        Assert.Equal("50000", ZentezaUser.Instance.bagMoney);
        Assert.Equal("player1", PlayerPrefs.GetString("AllUser"));
        Assert.Equal("123456", PlayerPrefs.GetString("player1"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void GuestComesBackAsTheSameUserAndANewDeviceIsVerified()
    {
        UI_Login login = Start();
        Play.Click(login.button_visitor);
        Assert.True(Scene("FKBY_Select"));
        string guest = ZentezaUser.Instance.uid;
        Assert.True(ZentezaUser.Instance.isGuest);
        Play.Click(Object.FindObjectOfType<UI_Select>().button[7]);
        Assert.True(Scene("FKBY_Login"));
        Play.Click(Object.FindObjectOfType<UI_Login>().button_visitor);
        Assert.True(Scene("FKBY_Select"));
        Assert.Equal(guest, ZentezaUser.Instance.uid);

        // player2 has played on another phone only: the code sent to the phone lets this one in.
        Play.Click(Object.FindObjectOfType<UI_Select>().button[7]);
        Assert.True(Scene("FKBY_Login"));
        login = Object.FindObjectOfType<UI_Login>();
        LogIn(login, "player2", "123456");
        Assert.True(Play.Until(() => Store.SentSms.Count == 1, 60));
        Assert.True(login.verifyView.activeSelf);
        login.verifyCode.value = Store.SentSms[0].Code;
        Play.Click(login.button_verifyOk);
        Assert.True(Scene("FKBY_Select"));
        Assert.Equal("Player Two", ZentezaUser.Instance.nickname);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void CaptchaIsAskedWhenThePortalSaysSoAndForgetPasswordOpensThePage()
    {
        UI_Login login = Start(captcha: true);
        UITexture image = login.kYanImg.GetComponent<UITexture>();
        Assert.True(Play.Until(() => image.mainTexture != null, 60));
        Assert.True(login.yanView.activeSelf);
        Texture first = image.mainTexture;
        login.kYanZheng.value = "x";
        LogIn(login, "player1", "123456");
        Assert.True(Shows("验证码错误"));
        // The failure shows a new captcha: a person reads it off the image.
        Assert.True(Play.Until(() => image.mainTexture != first, 60));
        login.kYanZheng.value = Store.Captchas.Values.Single();
        LogIn(login, "player1", "123456");
        Assert.True(Scene("FKBY_Select"));

        Play.Click(Object.FindObjectOfType<UI_Select>().button[7]);
        Assert.True(Scene("FKBY_Login"));
        login = Object.FindObjectOfType<UI_Login>();
        // The login just made is remembered.
        Assert.Equal("player1", login.kUsername.value);
        Assert.Equal("123456", login.kPassword.value);
        Play.Click(login.button_forget);
        Assert.Equal("http://127.0.0.1:8765/forget_password/", Application.LastOpenedURL);
        Assert.Empty(Play.Errors);
    }
}
