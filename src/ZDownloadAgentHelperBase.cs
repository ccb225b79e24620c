/*
 * Abstract MonoBehaviour base for download agent helpers. Subclasses must supply the update,
 * complete and error events and Reset, and override the Download overloads they support.
 */
using System;
using UnityEngine;

public abstract class ZDownloadAgentHelperBase : MonoBehaviour, IDownloadAgentHelper
{
    public abstract event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperUpdate;

    public abstract event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperComplete;

    public abstract event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperError;

    /// <summary>
    /// Every Download overload here has an empty body, so calling one that a subclass has not
    /// overridden starts nothing and raises no event.
    /// </summary>
    public virtual void Download(string downloadUri, object userData)
    {
    }

    public virtual void Download(string downloadUri, int fromPosition, object userData)
    {
    }

    public virtual void Download(string downloadUri, int fromPosition, int toPosition, object userData)
    {
    }

    public virtual void Download(string downloadUri, Hash128 hash, string bundleName)
    {
    }

    public virtual void Download(string downloadUri, Hash128 hash)
    {
    }


    public abstract void Reset();
}
