/*
 * Connects the game client to a Windows lobby process. init calls Index_Load to install a
 * WH_CALLWNDPROC hook on the current thread, then reads the room type and lobby window handle from
 * the command line. It then finds the game's own window and sends a client-ready control packet to
 * the lobby. SendPackage copies a UTF-8 string into unmanaged memory for SendSocketData, OnDestroy
 * removes the hook, and the sequential structs mirror the packet layouts used for marshalling.
 */
using UnityEngine;
using System;
using System.Text;
using System.Runtime.InteropServices;


/// <summary>
/// 处理WINDOWS下游戏钩子
/// </summary>
public partial class WindowsProcess : MonoBehaviour
{
    private const int WH_CALLWNDPROC    = 4;

    private const int WM_KEYUP          = 0x101;

    private const int WM_KEYDOWN        = 0x100;

    private const ushort IPC_VER = 0x0001;

    private const int IDT_ASYNCHRONISM = (0+513);

    private const uint WM_COPYDATA = 0x004A;

    private const ushort IPC_CMD_GF_SOCKET = 1;

    private const ushort IPC_SUB_GF_SOCKET_SEND = 1;
    
    private const int IPC_SUB_GF_CLIENT_READY = 1;	//客户端准备
    
    private const int IPC_SUB_GF_CLIENT_CLOSE = 2;	//客户端关闭

    private const int IPC_CMD_GF_CONTROL = 2;

    // ipc 缓冲区大小
    private const int IPC_BUFFER = 10240;

    // 网络缓冲
    private const int SOCKET_TCP_PACKET = (IPC_BUFFER-8);//10232
    
    //框架消息
    private const int MDM_GF_FRAME		= 100;				//框架消息
    
    //框架命令
    private const int SUB_GF_USER_READY =2; //用户准备
    
    private const int IPC_CMD_GF_CONFIG = 3;//启动配置
    
    private const int IPC_SUB_GF_CONFIG_FINISH = 104;
    
    private const int IPC_SUB_GF_USER_ENTER = 100;//用户数据
    
    private const int APPCOMMAND_VOLUME_UP = 0xA0000;
    
    private const int APPCOMMAND_VOLUME_DOWN = 0x90000;
    
    private const int WM_APPCOMMAND = 0x0319;

    /// <summary>
    /// init finds this by the UnityWndClass window class with any title, so it holds the first such
    /// window that FindWindow returns.
    /// </summary>
    public System.IntPtr m_hWnd;    

    private int idHook;
    
    private bool isHook;
    
    /// <summary>
    /// Keeps the hook delegate alive while native code holds a pointer to it.
    /// </summary>
    private System.Runtime.InteropServices.GCHandle gc;
    
    /// <summary>
    /// The lobby window handle parsed from the command line in init; the client-ready message is
    /// sent to it.
    /// </summary>
    public static System.IntPtr hWndPalaz;
    
    private bool _bCallNext;
    
    public Action<string> messageListener;

    [DllImport("Kernel32.dll", EntryPoint = "CopyMemory")]

    public static extern void CopyMemory(System.IntPtr dest, System.IntPtr source, int size);

    [DllImport("user32.dll", EntryPoint = "SendMessage")]

    public static extern System.IntPtr SendMessage(System.IntPtr hWnd, uint Msg, int wParam, ref COPYDATASTRUCT lParam);

    [DllImport("user32.dll", EntryPoint = "FindWindow")]

    public static extern System.IntPtr FindWindow(string strClassName, string strWindowName);

    [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle")]
    private static extern IntPtr GetModuleHandle(string name);

    [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, uint dwThreadId);

    [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern bool UnhookWindowsHookEx(int idHook);

    [DllImport("user32.dll", EntryPoint = "CallNextHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    private static extern int CallNextHookEx(int idHook, int nCode, int wParam, int lParam);
    
    public static bool processClose = false;               
    private static readonly object obj = new object ();

    private delegate int HookProc(int nCode, int wParam, int lParam);
    
    
    
    private void Index_Load()
    {        
        Altelix.Debuger.Debuger.Log("开始运行");
        
        // 生成钩子,卸载钩子
        HookProc hookProc = new HookProc(Hook);
                
        IntPtr instance = IntPtr.Zero;

        // A null module handle combined with the current thread id installs a thread-local hook on
        // this thread's window procedure calls.
        idHook= SetWindowsHookEx(WH_CALLWNDPROC, hookProc, instance, (uint)AppDomain.GetCurrentThreadId());
        
        if (idHook > 0)
        {
			Altelix.Debuger.Debuger.Log ("钩子[" + idHook + "]安装成功");
            isHook = true;
            // Without this handle, the local delegate could be collected after the method returns
            // while Windows still calls it.
            gc = GCHandle.Alloc(hookProc);
        }
        else
        {
			Altelix.Debuger.Debuger.Log("钩子安装失败");
            isHook = false;
            UnhookWindowsHookEx(idHook);
        }
        

    }
    

    private void Index_FormClosing()
    {
        // Only an installed hook is removed, and the handle is freed after unhooking, so the
        // delegate outlives its registration.
        if (isHook)
        {
            UnhookWindowsHookEx(idHook);
            gc.Free();
        }
    }

    public bool CallNextProc
    {
        get
        {
            return this._bCallNext;
        }
        set
        {
            _bCallNext = value;
        }
    }

    #region 数据包结构

    /// <summary>
    /// IPC_Head is four ushorts, or 8 bytes, so the header plus SOCKET_TCP_PACKET (10240 - 8 =
    /// 10232) bytes fills exactly IPC_BUFFER, 10240.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct IPC_Buffer
    {
        public IPC_Head Head;	// 数据包头
        public fixed byte cbBuffer[SOCKET_TCP_PACKET];
    }

    /// <summary>
    /// IPC基本数据包结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IPC_Head
    {
        public ushort wVersion; // 版本标志
        public ushort wPacketSize;	// 数据包大小

        public ushort wMainCmdID; //主命令码

        public ushort wSubCmdID;  //子命令码
    }

    /// <summary>
    /// IPC_CMD_GF_SOCKET
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct IPC_GF_SocketRevc
    {
        //命令对象   

        public TCP_Command CommandInfo;

        // 附加长度

        public fixed byte cbBuffer[IPC_BUFFER];
    }

    /// <summary>
    /// TCP 命令
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct TCP_Command
    {
        public ushort wMainCmdID;

        public ushort wSubCmdID;

        /// <summary>
        /// A C# char is two bytes, so this field takes 512 bytes.
        /// </summary>
        public fixed char szUrl[256];
    }
    #endregion

    #region 数据包结构
    /// <summary>
    /// 自定义缓冲区
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct IPC_GF_SocketSend
    {
        //命令对象            

        public TCP_Command CommandInfo;

        // 附加长度
        public fixed byte cbBuffer[IPC_BUFFER];
    }

    /// <summary>
    /// The descriptor passed by reference with WM_COPYDATA: dwData carries a caller value, cbData
    /// the byte count and lpData the pointer. C# structs are sequential by default, so no layout
    /// attribute is needed.
    /// </summary>
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CWPSTRUCT
    {
        /// <summary>
        /// The fields follow the hook's CWPSTRUCT order of lParam, wParam, message and hwnd, with
        /// 32-bit ints for the two parameters.
        /// </summary>
        public int lparam;
        public int wparam;
        public uint message;
        public IntPtr hwnd;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IPC_GF_CustomFace
    {
        public int dwUserID; // 用户标识

        public int dwCustomID; // 自定标识

        public tagCustomFaceInfo CustomFaceInfo;  // 自定信息
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct tagCustomFaceInfo
    {
        public int dwDataSize;
        /// <summary>
        /// 6400 ints make a 25600-byte block.
        /// </summary>
        public fixed int dwCustomFace[6400]; //自定信息
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct IPC_GF_ServerInfo
    {
        // 房间属性
        public ushort wTableID;						// 桌子号码
        public ushort wChairID;						// 椅子位置
        public int dwUserID;						// 赋予用户的ID号
        public int dwUserRight;					// 用户权限
        public int dwMasterRight;					// 管理权限

        // 房间属性
        public ushort wKindID;						// 游戏 I D
        public ushort wServerID;					// 房间 I D
        public ushort wServerType;					// 站点类型
        public int dwServerRule;					// 房间规则
        public fixed char szServerName[256];					// 房间名称        
        
        // 视频属性
        public int wAVServerPort;					// 视频端口
        public int dwAVServerAddr;					// 视频地址
    }
    #endregion

    //发送网络包
    public void SendPackage(string message){
        // The string is encoded as UTF-8, and its byte count is cast to ushort as the packet size;
        // "hi" sends 2 bytes under the socket-send command.
        byte[] mMsg = System.Text.Encoding.UTF8.GetBytes(message);
        System.IntPtr mIntPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(mMsg.Length);
        System.Runtime.InteropServices.Marshal.Copy(mMsg, 0, mIntPtr, mMsg.Length);
		this.SendSocketData (IPC_CMD_GF_SOCKET, IPC_SUB_GF_SOCKET_SEND,	mIntPtr, (ushort)mMsg.Length);
    }
 

    void OnDestroy(){
        this.Index_FormClosing();
    }

    #region 接口
    
    public void init(){
        // Index_Load runs first, so the hook is in place before the ready message reaches the
        // lobby.
        this.Index_Load();      

        string cmdStr = Environment.CommandLine;

        Altelix.Debuger.Debuger.Log (cmdStr);

        // The arguments after the executable path are split on spaces and colons; index 0 is read as
        // the room type and index 2 as the lobby window handle. Fewer tokens throw.
        string[] cmdArgs = Environment.GetCommandLineArgs();
        // Arguments 2 and a:1234 join into "2 a:1234", which splits into 2, a and 1234, giving
        // room type 2 and handle 1234; a non-numeric token makes Convert.ToInt32 throw.
        string[] cmdArr = string.Join(" ", cmdArgs, 1, cmdArgs.Length - 1).Split (new char[]{' ', ':'});
		int roomType = Convert.ToInt32(cmdArr[0]);
		// The handle passes through a 32-bit int before becoming an IntPtr.
		hWndPalaz = (IntPtr)Convert.ToInt32(cmdArr[2]);
		SocketConnectInfo.Instance.roomType = roomType.ToString ();

        this.m_hWnd   = FindWindow("UnityWndClass", null);
        
        // Sends the control command with the client-ready sub-command to the lobby window.
        SendDataHead(hWndPalaz,IPC_CMD_GF_CONTROL,IPC_SUB_GF_CLIENT_READY);
    }
    #endregion
}
