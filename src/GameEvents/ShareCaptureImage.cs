/*
 * Event carrying a file name, a string callback, a flag, a width and a height; Create copies all
 * five arguments onto an instance obtained from the base Create(), with no checks on the sizes or
 * the name.
 */
using System;

namespace GameEvents
{
    /// <summary>
    /// 截图分享
    /// </summary>
    public class ShareCaptureImage : FennoDorEventBase<ShareCaptureImage>
    {
        public string fileName;
        public Action<string> onSaveDone;
        public bool needAdjustRoomUis;
        public int width;
        public int height;

        public static ShareCaptureImage Create(string fileName, Action<string> onSaveDone, bool needAdjustRoomUis, int width, int height)
        {
            ShareCaptureImage evt = Create();
            evt.fileName = fileName;
            evt.onSaveDone = onSaveDone;
            evt.needAdjustRoomUis = needAdjustRoomUis;
            evt.width = width;
            evt.height = height;
            return evt;
        }
    }
}
