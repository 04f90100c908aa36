/*
 * Links the game client to the lobby window that launched it through Windows messages. init
 * installs a call-window-procedure hook on the current thread, reads the lobby window handle from
 * the command line, finds the game's own window and sends a control packet with the client-ready
 * sub-command. Outgoing text is encoded as UTF-8, copied to unmanaged memory and passed on as a
 * socket-send packet. Strings placed in receiveQueue are handed to the one registered listener on
 * the main thread during Update, and OnDestroy removes the hook and empties the queue.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security;
using System.Text;
using Altelix.Debuger;

public partial class SCMJWindowsProcess : MonoBehaviour
{
    #region 定义变量
    private IntPtr m_hWnd;
    private int idHook = 0;
    private bool isHook = false;
    #endregion

    #region 自定义结构体

    /// <summary>
    /// Matches the Win32 CWPSTRUCT field order that a WH_CALLWNDPROC hook receives: lParam, wParam,
    /// message, hwnd.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct CWPSTRUCT
    {
        public int lparam;
        public int wparam;
        public uint message;
        public IntPtr hwnd;
    }

    /// <summary>
    /// Matches the Win32 COPYDATASTRUCT used by WM_COPYDATA: dwData is a caller-defined value,
    /// cbData the byte count and lpData a pointer to those bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }

    #endregion

    #region 外部函数声明

    [DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern void CopyMemory(System.IntPtr dest, IntPtr source, int size);

    [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, ref COPYDATASTRUCT lParam);

    [DllImport("user32.dll", EntryPoint = "PostMessage")]
    private static extern bool PostMessage(IntPtr hwnd, int msg, uint wParam, uint lParam);

    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    private static extern IntPtr FindWindow(string strClassName, string strWindowName);

    [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle")]
    private static extern IntPtr GetModuleHandle(string name);

    [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, uint dwThreadId);

    [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern bool UnhookWindowsHookEx(int idHook);
    [DllImport("user32.dll", EntryPoint = "CallNextHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern int CallNextHookEx(int idHook, int nCode, int wParam, int lParam);


    /// <summary>
    /// Signature that SetWindowsHookEx calls back with: hook code and the two message parameters.
    /// </summary>
    delegate int HookProc(int nCode, int wParam, int lParam);


    #endregion
    /// <summary>
    /// Holds a GCHandle to the hook delegate for as long as the hook is installed.
    /// </summary>
    private System.Runtime.InteropServices.GCHandle gc;

    private const int WH_CALLWNDPROC = 4; //接受消息

    private const int WM_KEYUP = 0x101;
    private const int WM_KEYDOWN = 0x100;
    private static System.IntPtr hWndPalaz;
    private int IDT_MODE = IDT_ASYNCHRONISM;
    private bool _bCallNext = false;

    #region 日志
    private void Index_Load()
    {
        Debuger.Log("开始运行");
        HookProc CallWndProcHookProc = Hook;

        System.IntPtr hInstance = System.IntPtr.Zero;

        // A zero module handle plus the current thread's id limits the hook to this thread's
        // windows. SetWindowsHookEx returns 0 on failure, which the check below relies on.
        idHook = SetWindowsHookEx(WH_CALLWNDPROC, CallWndProcHookProc, hInstance, (uint)AppDomain.GetCurrentThreadId());

        if (idHook > 0)
        {
            Debug.Log("钩子[" + idHook + "]安装成功");
            isHook = true;
            //初始化GCHandle，防止托管方法在本类Delegate释放时销毁
            gc = GCHandle.Alloc(CallWndProcHookProc);
        }
        else
        {
            Debug.Log("钩子安装失败");
            isHook = false;
            UnhookWindowsHookEx(idHook);
        }
    }

    private bool CallNextProc
    {
        get
        {
            return _bCallNext;
        }
        set
        {
            _bCallNext = value;
        }
    }

    private void Index_FormClosing()
    {
        if (isHook)
        {
            UnhookWindowsHookEx(idHook);
            if (gc.IsAllocated)
            {
                gc.Free();
            }
            isHook = false;
        }
    }

    /// <summary>
    /// Same encoding as SendMyMessage but without a try/catch, so exceptions reach the caller. The
    /// byte count is passed as a ushort and must stay below 65536.
    /// </summary>
    public void SendPackage(string message)
    {
        var t = message;
        var q = Encoding.UTF8.GetBytes(t);
        System.IntPtr intPtrsend = Marshal.AllocHGlobal(q.Length);
        Marshal.Copy(q, 0, intPtrsend, q.Length);
        SendSocketData(IPC_CMD_GF_SOCKET, IPC_SUB_GF_SOCKET_SEND, intPtrsend, (ushort)q.Length);
    }
    #endregion
    void OnDestroy()
    {
        Index_FormClosing();
        if (receiveQueue != null)
        {
            receiveQueue.Clear();
        }
    }

    private static readonly object obj = new object();
    private Queue receiveQueue;
    private static bool processClose = false;
    public void init()
    {
        Index_Load();
        string cmdStr = Environment.CommandLine;
        Debuger.Log(cmdStr);
        // Splits the arguments after the executable path on spaces and colons. With at least three
        // pieces, piece 2 is parsed as a decimal integer and used as the lobby window handle.
        // Example: pieces 12, c, 3344 give handle 3344. A non-numeric piece makes init throw
        // FormatException.
        string[] cmdArgs = Environment.GetCommandLineArgs();
        string[] comdLine = string.Join(" ", cmdArgs, 1, cmdArgs.Length - 1).Split(new char[] { ' ', ':' });
        if (comdLine.Length >= 3)
        {
            int hPrcRes = Convert.ToInt32(comdLine[0]);
            hWndPalaz = (IntPtr)Convert.ToInt32(comdLine[2]);
        }

        // Finds a top-level window of Unity's standalone window class.
        m_hWnd = FindWindow("UnityWndClass", null);
        SendDataHead(hWndPalaz, IPC_CMD_GF_CONTROL, IPC_SUB_GF_CLIENT_READY);

        // Created only after the ready packet is sent; until then Update skips the queue.
        receiveQueue = new Queue();
    }

    public void AddListener(Action<string> act)
    {
        // Replaces any earlier listener instead of adding to it, so only the last act receives
        // messages.
        Action<string> act1 = (string str) => { act(str); };
        messageListener = act1;
    }

    public void SendMyMessage(string message)
    {
        // Errors are logged, not thrown.
        try
        {
            string t = message;
            byte[] q = Encoding.UTF8.GetBytes(t);
            IntPtr intptrsend = Marshal.AllocHGlobal(q.Length);
            Marshal.Copy(q, 0, intptrsend, q.Length);
            SendSocketData(IPC_CMD_GF_SOCKET, IPC_SUB_GF_SOCKET_SEND, intptrsend, (ushort)q.Length);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }



    public string uid
    {
        get { return _uid; }
    }


    #region 自定义公共结构

    private const ushort IPC_VER = 0x0001;
    // Action values.
    private const int IDT_ASYNCHRONISM = 513;
    private const int IDT_IMMEDIATE = 257;

    // Send data.
    private const uint WM_COPYDATA = 0x004A;
    
    // Frame interface.
    private const ushort IPC_CMD_GF_SOCKET = 1;

    // Control interface.
    private const int IPC_CMD_GF_CONTROL = 2;
    private const ushort IPC_SUB_GF_SOCKET_SEND = 1;                             //网络发送
    private const int IPC_SUB_GF_CLIENT_READY = 1;//客户端初始化完成 //
    private const int IPC_SUB_GF_CLIENT_CLOSE = 2;//关闭客户端
    /// <summary>
    /// Consistent sizes: IPC_Head is four ushorts, 8 bytes, so 10240 − 8 = 10232, the
    /// SOCKET_TCP_PACKET value and the IPC_Buffer payload size.
    /// </summary>
    private const int IPC_BUFFER = 10240;
    private const int SOCKET_TCP_PACKET = 10232;

    // frame mainCmdID.
    private const int MDM_GF_FRAME = 100;
    // sub cmdID.
    //用户命令
    private const int SUB_GF_USER_READY = 2;
    private const int IPC_CMD_GF_CONFIG = 3;
    private const int IPC_SUB_GF_CONFIG_FINISH = 104;
    private const int IPC_SUB_GF_USER_ENTER = 100;

    #endregion

    #region 自定义公共结构体
    /// <summary>
    /// Header of 8 bytes in the order version, total packet size, main command, sub-command.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct IPC_Head
    {
        public ushort wVersion;
        public ushort wPacketSize;
        public ushort wMainCmdID;
        public ushort wSubCmdID;
    }

    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct TCP_Command
    {
        public ushort wMainCmdID;
        public ushort wSubCmdID;
        /// <summary>
        /// A C# char is two bytes, so this field takes 512 bytes and the struct 516.
        /// </summary>
        public fixed char szUrl[256];
    }

    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct tagCustomFaceInfo
    {
        public int dwDataSize;
        public fixed int dwCustomFace[6400];
    }

    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct IPC_GF_CustomFace
    {
        public int dwUserID;
        public int dwCustomID;
        public tagCustomFaceInfo CustomFaceInfo;
    }
    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct IPC_GF_SocketSend
    {
        public TCP_Command CommandInfo;
        public fixed byte cbBuffer[10240];
    }
    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct IPC_GF_SocketRevc
    {
        public TCP_Command CommandInfo;
        public fixed byte cbBuffer[10240];
    }
    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct IPC_GF_ServerInfo
    {
        public ushort wTableID;
        public ushort wChairID;
        public int dwUserID;
        public int dwUserRight;
        public int dwMasterRight;
        public ushort wKindID;
        public ushort wServerID;
        public ushort wServerType;
        public int dwServerRule;
        public fixed char szServerName[256];
        public int wAVServerPort;
        public int dwAVServerAddr;
    }
    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct IPC_Buffer
    {
        public IPC_Head Head;
        public fixed byte cbBuffer[10232];
    }
    #endregion

    #region behavior

    private string _uid = null;
    private Action<string> messageListener = null;

    #endregion

    #region 按键操作
    private const int APPCOMMAND_VOLUME_UP = 0x0a0000;
    private const int APPCOMMAND_VOLUME_DOWN = 0x090000;
    private const int WM_APPCOMMAND = 0x319;

    void Update()
    {
        // Drains every queued string each frame, in arrival order. With no listener set, messages
        // are dequeued and dropped.
        while (receiveQueue != null && receiveQueue.Count > 0)
        {
            string mc = (string)receiveQueue.Dequeue();
            if (messageListener != null)
            {
                messageListener(mc);
            }
        }
    }
    #endregion
}
