// Stand-in for the video-management host's SDK (the Cqh* base classes, QSR_* and QS_* types and
// functions). The host itself is not rebuilt: these plain stand-ins let the driver's code run. The
// hardware object keeps its devices in a locked list and what the driver replies for the host to read.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal enum e_QSR_RESULT
{
    e_QSR_OK = 0,
    e_QSR_BAD_PARAMETER,
    e_QSR_CONNECTION_FAILED,
    e_QSR_UNKNOWN_DEVICE
}

internal enum e_QS_FrameFormat { }
internal enum e_QS_DeviceType { }
internal enum e_QS_AlarmType { }
internal enum e_QSD_BlockmapType { }
internal enum e_QS_RelayAction { }
internal enum e_QS_PathType { }
internal enum e_QS_ActivityState { }
internal enum e_QSD_LedMode { }

// A device: its vtable word, then its id.
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CqhDevice
{
}

// A camera is a device, then the last time it was given (CameraReportTime).
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct CqhCamera
{
}

// The hardware: name (+288) and version (+544) of 256 bytes each, the locked device list at +800,
// then the last reset reply: result, context id, value.
[StructLayout(LayoutKind.Sequential, Size = 888)]
internal struct CqhHardware
{
    internal enum EventHandlerPriorities { }

    [StructLayout(LayoutKind.Sequential, Size = 44)]
    internal struct Message
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 9628)]
internal struct CqhRTSPClient
{
    internal enum SourceType { }
}

// A debug entity holds the host's handle of its debug registration in its first word.
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct s_DebugEntity { }

[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct s_QSR_VideoRequest { }

[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct s_QSR_VideoState { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct s_QS_PictureSettings { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct s_QSR_Size { }

internal struct CqhMicrophone { }
internal struct CqhRtpPacketsHandler { }
internal struct CqhRTPPacket { }
internal struct CqhRTSPClientOverTCP { }
internal struct CqhRTSPClientOverUDPM { }
internal struct CqhRTSPClientOverUDPU { }
internal struct ICqhRtpPacketsHandler { }
internal struct ICqhRTSPClientReplies { }
internal struct IEventHandler { }
internal struct s_QS_Time { }
internal struct s_QS_SystemTime { }
internal struct s_QS_DeviceAddress { }
internal struct s_QS_WinRect { }
internal struct s_QS_PtzAction { }
internal struct s_QS_FPSDevice { }
internal struct s_QSR_HWVFrame { }
internal struct s_QSR_HWAFrame { }
internal struct s_QSR_DirectDisplayRequest { }
internal struct s_QSR_Sensitivity { }
internal struct s_QSR_AudioRequest { }
internal struct s_QSMEM_Buffer { }
internal struct s_QSD_MoreInfoStartCamera { }
internal struct s_QSD_MoreInfoHWFPSRate { }
internal struct s_DebugStream { }
internal struct s_SequenceParameterSet { }

internal partial class Module1
{
    internal static unsafe LockedDeviceList* GetHardwareDeviceList(CqhHardware* _this)
    {
        return (LockedDeviceList*)((byte*)_this + 800);
    }

    public static unsafe partial CqhHardware* ConstructHardware(CqhHardware* _this)
    {
        LockedDeviceList* devices = GetHardwareDeviceList(_this);
        std.DeviceList* list = (std.DeviceList*)((byte*)devices + sizeof(void*));
        std._Aux_cont* container = (std._Aux_cont*)@new((uint)sizeof(void*));
        *(std.DeviceList**)container = list;
        *(std._Aux_cont**)list = container;
        std.DeviceListNodes._Node* head = AllocateDeviceNode((std.DeviceNodeAllocator*)((byte*)list + 8), 1u);
        *NextDeviceNode(head) = head;
        *PreviousDeviceNode(head) = head;
        *(std.DeviceListNodes._Node**)((byte*)list + 5 * sizeof(void*)) = head;
        *(int*)((byte*)list + 6 * sizeof(void*)) = 0;
        *(void**)((byte*)devices + 8 * sizeof(void*)) = CreateEventA(null, 0, 1, null);
        return _this;
    }

    public static unsafe partial void HardwareAddDevice(CqhHardware* _this, void* pDevice)
    {
        LockedDeviceList* devices = GetHardwareDeviceList(_this);
        std.DeviceList* list = (std.DeviceList*)((byte*)devices + sizeof(void*));
        WaitForSingleObject(*(void**)((byte*)devices + 8 * sizeof(void*)), 10000u);
        std.DeviceListNodes._Node* head = *(std.DeviceListNodes._Node**)((byte*)list + 5 * sizeof(void*));
        std.DeviceListNodes._Node* node = AllocateDeviceNode((std.DeviceNodeAllocator*)((byte*)list + 8), 1u);
        *NextDeviceNode(node) = head;
        *PreviousDeviceNode(node) = *PreviousDeviceNode(head);
        *NextDeviceNode(*PreviousDeviceNode(head)) = node;
        *PreviousDeviceNode(head) = node;
        ConstructDevicePointer((std.DeviceAllocator*)((byte*)list + 16), GetDeviceNodeValue(node), (CqhDevice**)&pDevice);
        *(int*)((byte*)list + 6 * sizeof(void*)) += 1;
        SetEvent(*(void**)((byte*)devices + 8 * sizeof(void*)));
    }

    public static unsafe partial CqhCamera* HardwareGetCamera(CqhHardware* _this, uint nCameraID)
    {
        LockedDeviceList* devices = GetHardwareDeviceList(_this);
        std.DeviceList* list = (std.DeviceList*)((byte*)devices + sizeof(void*));
        CqhCamera* camera = null;
        WaitForSingleObject(*(void**)((byte*)devices + 8 * sizeof(void*)), 10000u);
        std.DeviceList.Iterator iterator;
        std.DeviceListNodes._Node* node = GetDeviceIteratorNode((std.DeviceList.ConstIterator*)GetDeviceListBegin(list, &iterator));
        for (; node != *(std.DeviceListNodes._Node**)((byte*)list + 5 * sizeof(void*)); node = *NextDeviceNode(node))
        {
            if (DeviceGetId(*GetDeviceNodeValue(node)) == nCameraID)
            {
                camera = (CqhCamera*)*GetDeviceNodeValue(node);
                break;
            }
        }
        SetEvent(*(void**)((byte*)devices + 8 * sizeof(void*)));
        return camera;
    }

    public static unsafe partial uint DeviceGetId(CqhDevice* _this)
    {
        return *(uint*)((byte*)_this + sizeof(void*));
    }

    public static unsafe partial void HardwareResetReply(CqhHardware* _this, e_QSR_RESULT eResult, uint nContextID, uint nValue)
    {
        *(int*)((byte*)_this + 872) = (int)eResult;
        *(uint*)((byte*)_this + 876) = nContextID;
        *(uint*)((byte*)_this + 880) = nValue;
    }

    public static unsafe partial void CameraReportTime(CqhCamera* _this, s_QS_Time* pTime)
    {
        *(s_QS_Time**)((byte*)_this + 2 * sizeof(void*)) = pTime;
    }

    public static partial ulong QSR_GetTickCount()
    {
        return (ulong)(Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000));
    }

    public static unsafe partial void QSR_CloseThreadHandle(void* hThread)
    {
        if (hThread != null)
        {
            GCHandle.FromIntPtr((IntPtr)hThread).Free();
        }
    }

    public static unsafe partial void TerminateDebugEntity(s_DebugEntity* debugEntity)
    {
        if (debugEntity != null && *(void**)debugEntity != null)
        {
            GCHandle.FromIntPtr((IntPtr)(*(void**)debugEntity)).Free();
            *(void**)debugEntity = null;
        }
    }
}
