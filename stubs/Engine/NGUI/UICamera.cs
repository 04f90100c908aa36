// Stand-in for NGUI's UICamera: the script on the camera that draws the UI. It finds no object
// under the pointer by itself (nothing is drawn here): the host or a test names it in
// hoveredObject and delivers events with Notify, as NGUI does (Notify(button, "OnClick", null)).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject current;

        public bool isOverUI
        {
            get { return current != null && NGUITools.FindInParents<UIRoot>(current) != null; }
        }
    }

    static readonly List<UICamera> list = new List<UICamera>();
    static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
    static GameObject mPressed;

    // A reset of the player (between test runs) forgets the cameras, touches and pointer state.
    static UICamera()
    {
        PlayerLoop.Resetting += () =>
        {
            list.Clear();
            mTouches.Clear();
            mPressed = null;
            hoveredObject = null;
        };
    }

    // The object under the pointer (set by the host or a test; null when over nothing).
    public static GameObject hoveredObject;

    // The camera of the first enabled UICamera.
    public static Camera mainCamera
    {
        get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
    }

    public static bool isOverUI
    {
        get { return hoveredObject != null && NGUITools.FindInParents<UIRoot>(hoveredObject) != null; }
    }

    // The touch with that id, made the first time it is asked for; it is over what the pointer is over.
    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!mTouches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            mTouches[id] = touch;
        }
        touch.current = hoveredObject;
        return touch;
    }

    // True while the object has been sent OnPress(true) and not yet OnPress(false).
    public static bool IsPressed(GameObject go)
    {
        return go != null && mPressed == go;
    }

    // Sends the event by name to every script on the object (private and coroutine handlers too).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (funcName == "OnPress" && obj is bool)
        {
            if ((bool)obj) mPressed = go;
            else if (mPressed == go) mPressed = null;
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }
}
