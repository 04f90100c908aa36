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

    // A click as NGUI delivers it.
    public static void Click(GameObject button)
    {
        UICamera.Notify(button, "OnClick", null);
    }
}
