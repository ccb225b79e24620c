using System;
using UnityEngine;

public class ZLoadResourceAgentHelperUpdateEventArgs : EventArgs
{
    public ZLoadResourceAgentHelperUpdateEventArgs(ZLoadResourceProgress type, float progress)
    {
        Type = type;
        Progress = progress;
    }

    public ZLoadResourceProgress Type
    {
        get;
        private set;
    }

    public float Progress
    {
        get;
        private set;
    }
}

public class ZLoadResourceAgentHelperCompleteEventArgs : EventArgs
{
    private readonly byte[] m_Bytes;

    /// <summary>
    /// Byte results carry a load type and leave Resource null. The object constructor below leaves
    /// the bytes null and LoadType at 0.
    /// </summary>
    public ZLoadResourceAgentHelperCompleteEventArgs(byte[] bytes, int loadType)
    {
        m_Bytes = bytes;
        LoadType = loadType;
    }

    public ZLoadResourceAgentHelperCompleteEventArgs(object obj)
    {
        Resource = obj;
    }

    public int LoadType
    {
        get;
        private set;
    }

    /// <summary>
    /// Returns the array that was passed in, not a copy.
    /// </summary>
    public byte[] GetBytes()
    {
        return m_Bytes;
    }

    public object Resource
    {
        get;
        private set;
    }
}

public class ZLoadResourceAgentHelperErrorEventArgs : EventArgs
{
    public ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus status, string errorMessage)
    {
        Status = status;
        ErrorMessage = errorMessage;
    }

    public ZLoadResourceStatus Status
    {
        get;
        private set;
    }

    public string ErrorMessage
    {
        get;
        private set;
    }
}
