// Shared by the tests: they drive the player as the host does. Tests run one at a time, because
// the engine and the game keep static state.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Errors and exceptions the game logged since the last Start.
    public static readonly List<string> Errors = new List<string>();

    static Play()
    {
        Debug.WriteToConsole = false;
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception) Errors.Add(condition + "\n" + stackTrace);
        };
    }

    // Starts the player on scene Startup with these inspector fields (name=value) and runs it until
    // the login scene is in.
    public static void Boot(params string[] fields)
    {
        Errors.Clear();
        UnityPlayer.Start("Startup", fields);
        // Global's object, made once by its static constructor, lives as long as the app: the last
        // test's went with its run, so this start makes it again as the constructor does.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Global).TypeHandle);
        if (Global.instance == null)
        {
            Global.go = new GameObject("global");
            UnityEngine.Object.DontDestroyOnLoad(Global.go);
            Global.instance = Global.go.AddComponent<Global>();
        }
        // The app's socket managers and user outlive a run: the last test's connections end here.
        ZentezaUser.Instance.Logout();
        SocketManager.MsgInstance.Disconnect("A new run.");
        if (!Scene("FKBY_Login")) throw new Exception("Startup did not reach FKBY_Login: " + string.Join("; ", Errors));
    }

    public static bool Until(Func<bool> condition, int maxFrames = 3000)
    {
        return UnityPlayer.RunUntil(condition, maxFrames);
    }

    public static bool Scene(string name, int maxFrames = 3000)
    {
        return Until(() => SceneManager.GetActiveScene().name == name, maxFrames);
    }

    // Offline from the start to the fishing table: login, the lobby's quick join, and the in-client
    // server's enter seating the local player. Returns the table.
    public static BYMaster ToTableOffline()
    {
        Boot("platform=PlatformOffline");
        Until(() => false, 2);
        Click(UnityEngine.Object.FindObjectOfType<UI_Login>().button_login);
        if (!Scene("FKBY_Select")) throw new Exception("login did not open the lobby: " + string.Join("; ", Errors));
        Until(() => false, 2);
        Click(UnityEngine.Object.FindObjectOfType<UI_Select>().button[6]);
        if (!Scene("Game")) throw new Exception("quick join did not open the table: " + string.Join("; ", Errors));
        BYMaster master = UnityEngine.Object.FindObjectOfType<BYMaster>();
        if (!Until(() => master.playerSeatIndex != null && master.playerSeatIndex.ContainsKey(ZentezaUser.Instance.uid), 600))
            throw new Exception("the table did not seat the player: " + string.Join("; ", Errors));
        return master;
    }

    // A tap at a point of the screen: the pointer there, the mouse button down for a frame, then up.
    public static void Tap(Vector3 point)
    {
        Input.SetMousePosition(point);
        Input.SetMouseButton(0, true);
        Until(() => false, 1);
        Input.SetMouseButton(0, false);
        Until(() => false, 1);
    }

    // A click as NGUI delivers it.
    public static void Click(GameObject button)
    {
        UICamera.Notify(button, "OnClick", null);
    }

    // A game class's static state as a new start of the app has it (an earlier test's run left
    // its own): handlers none, collections empty, flags true (as BagData's "still to load").
    public static void Fresh(Type type)
    {
        foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
        {
            if (field.IsLiteral || field.IsInitOnly) continue;
            if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
            else if (field.FieldType == typeof(bool)) field.SetValue(null, true);
            else if (field.FieldType.IsValueType) field.SetValue(null, Activator.CreateInstance(field.FieldType));
            else if (field.FieldType.IsGenericType) field.SetValue(null, Activator.CreateInstance(field.FieldType));
        }
    }

    // Runs frames until the condition holds, giving the network a moment each frame.
    public static bool Net(Func<bool> condition, int maxFrames = 3000)
    {
        return Until(() =>
        {
            if (condition()) return true;
            System.Threading.Thread.Sleep(1);
            return false;
        }, maxFrames);
    }

    // The app started with these inspector fields, player1's login clicked (the lobby loads next).
    public static void LogIn(params string[] fields)
    {
        Boot(fields);
        Until(() => false, 2);
        UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
        login.kUsername.value = "player1";
        login.kPassword.value = "123456";
        Click(login.button_login);
    }
}
