/*
 * Second half of SCMJWindowsProcess: the IPC packets exchanged with the lobby window by
 * WM_COPYDATA. A packet is an IPC_Head (version, total size, main and sub command) followed by its
 * body; the COPYDATASTRUCT carries the packet in lpData, its size in cbData and the delivery mode
 * (IDT_MODE) in dwData. A socket packet's body is a TCP_Command followed by the message bytes,
 * UTF-8 JSON text without a terminator. Hook sees the WM_COPYDATA the lobby sends to this thread's
 * window: a socket packet's text goes into receiveQueue for Update to hand to the listener, the
 * user-enter config packet (an IPC_GF_ServerInfo) gives uid, handed on to ZentezaUser, and a
 * client-close control packet quits the game. Windows only: it needs user32 and the lobby process.
 */
using UnityEngine;
using System;
using System.Text;
using System.Runtime.InteropServices;
using Altelix.Debuger;

public partial class SCMJWindowsProcess
{
    private const int HC_ACTION = 0;

    /// <summary>
    /// 钩子回调: called for every message sent to a window of this thread. Only WM_COPYDATA in one
    /// of the two IPC delivery modes is read; the message always goes on to the next hook.
    /// </summary>
    private int Hook(int nCode, int wParam, int lParam)
    {
        if (nCode == HC_ACTION)
        {
            CWPSTRUCT cwp = (CWPSTRUCT)Marshal.PtrToStructure((IntPtr)lParam, typeof(CWPSTRUCT));
            if (cwp.message == WM_COPYDATA)
            {
                COPYDATASTRUCT copyData = (COPYDATASTRUCT)Marshal.PtrToStructure((IntPtr)cwp.lparam, typeof(COPYDATASTRUCT));
                int mode = (int)copyData.dwData.ToInt64();
                if (mode == IDT_ASYNCHRONISM || mode == IDT_IMMEDIATE)
                {
                    OnIPCPacket(copyData.lpData, copyData.cbData);
                }
            }
        }
        return CallNextHookEx(idHook, nCode, wParam, lParam);
    }

    /// <summary>
    /// 处理收到的数据包. A packet whose version or size does not match its head is dropped.
    /// </summary>
    private unsafe void OnIPCPacket(IntPtr pData, int cbData)
    {
        if (pData == IntPtr.Zero || cbData < sizeof(IPC_Head) || cbData > IPC_BUFFER)
        {
            return;
        }
        IPC_Head* head = (IPC_Head*)pData;
        if (head->wVersion != IPC_VER || head->wPacketSize != cbData)
        {
            Debuger.Log("IPC数据包错误: " + head->wMainCmdID + "," + head->wSubCmdID);
            return;
        }
        switch (head->wMainCmdID)
        {
            case IPC_CMD_GF_SOCKET:
                {
                    // 网络消息: TCP_Command, then the message text.
                    int textSize = cbData - sizeof(IPC_Head) - sizeof(TCP_Command);
                    if (textSize < 0)
                    {
                        return;
                    }
                    byte* text = (byte*)pData + sizeof(IPC_Head) + sizeof(TCP_Command);
                    string message = Encoding.UTF8.GetString(text, textSize).TrimEnd('\0');
                    lock (obj)
                    {
                        // Before init has sent the ready packet there is no queue and nothing is
                        // kept.
                        if (receiveQueue != null)
                        {
                            receiveQueue.Enqueue(message);
                        }
                    }
                    break;
                }
            case IPC_CMD_GF_CONFIG:
                {
                    // 用户数据: the room and user the lobby seated this client with.
                    if (head->wSubCmdID == IPC_SUB_GF_USER_ENTER && cbData >= sizeof(IPC_Head) + sizeof(IPC_GF_ServerInfo))
                    {
                        IPC_GF_ServerInfo* info = (IPC_GF_ServerInfo*)((byte*)pData + sizeof(IPC_Head));
                        _uid = info->dwUserID.ToString();
                        ZentezaUser.Instance.uid = _uid;
                    }
                    else if (head->wSubCmdID == IPC_SUB_GF_CONFIG_FINISH)
                    {
                        Debuger.Log("配置完成");
                    }
                    break;
                }
            case IPC_CMD_GF_CONTROL:
                {
                    // 大厅要求关闭客户端
                    if (head->wSubCmdID == IPC_SUB_GF_CLIENT_CLOSE)
                    {
                        processClose = true;
                        Application.Quit();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// 发送网络数据: sends size bytes at pData to the lobby as one socket packet with the given
    /// command. pData is memory from Marshal.AllocHGlobal; it is freed here once it has been copied
    /// into the packet. Data that does not fit one packet is not sent.
    /// </summary>
    private unsafe bool SendSocketData(ushort wMainCmdID, ushort wSubCmdID, IntPtr pData, ushort wDataSize)
    {
        try
        {
            int packetSize = sizeof(IPC_Head) + sizeof(TCP_Command) + wDataSize;
            if (packetSize > IPC_BUFFER)
            {
                Debuger.Log("发送数据过大: " + wDataSize);
                return false;
            }
            IPC_Buffer buffer = new IPC_Buffer();
            buffer.Head.wVersion = IPC_VER;
            buffer.Head.wPacketSize = (ushort)packetSize;
            buffer.Head.wMainCmdID = wMainCmdID;
            buffer.Head.wSubCmdID = wSubCmdID;
            // 命令对象 repeats the command, so the lobby forwards the body as it is.
            TCP_Command* command = (TCP_Command*)buffer.cbBuffer;
            command->wMainCmdID = wMainCmdID;
            command->wSubCmdID = wSubCmdID;
            if (wDataSize > 0)
            {
                Buffer.MemoryCopy((void*)pData, buffer.cbBuffer + sizeof(TCP_Command), SOCKET_TCP_PACKET - sizeof(TCP_Command), wDataSize);
            }
            return SendIPCData(hWndPalaz, (IntPtr)(&buffer), packetSize);
        }
        finally
        {
            Marshal.FreeHGlobal(pData);
        }
    }

    /// <summary>
    /// 发送数据包头: a packet of the head alone, e.g. the client-ready control command.
    /// </summary>
    private unsafe bool SendDataHead(IntPtr hWndServer, int wMainCmdID, int wSubCmdID)
    {
        IPC_Head head = new IPC_Head();
        head.wVersion = IPC_VER;
        head.wPacketSize = (ushort)sizeof(IPC_Head);
        head.wMainCmdID = (ushort)wMainCmdID;
        head.wSubCmdID = (ushort)wSubCmdID;
        return SendIPCData(hWndServer, (IntPtr)(&head), sizeof(IPC_Head));
    }

    /// <summary>
    /// Hands size bytes at pPacket to the window hWndServer by WM_COPYDATA. SendMessage returns
    /// once the lobby has read them, so the packet only has to live until then.
    /// </summary>
    private bool SendIPCData(IntPtr hWndServer, IntPtr pPacket, int size)
    {
        if (hWndServer == IntPtr.Zero)
        {
            Debuger.Log("大厅窗口无效");
            return false;
        }
        COPYDATASTRUCT copyData = new COPYDATASTRUCT();
        copyData.dwData = (IntPtr)IDT_MODE;
        copyData.cbData = size;
        copyData.lpData = pPacket;
        SendMessage(hWndServer, WM_COPYDATA, (int)m_hWnd.ToInt64(), ref copyData);
        return true;
    }
}
