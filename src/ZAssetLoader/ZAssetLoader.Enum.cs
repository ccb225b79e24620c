/*
 * Lists the four states a download passes through.
 */
using UnityEngine;

namespace ZAssetLoader
{
    public enum DownloadState
    {
        INIT = 0,
        /// <summary>
        /// Unnumbered members follow INIT, so LOADING is 1, DONE 2 and ERROR 3.
        /// </summary>
        LOADING,
        DONE,
        ERROR
    }
}
