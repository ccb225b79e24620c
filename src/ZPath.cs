using System.IO;

/// <summary>
/// 路径工具。Paths are joined with '/', and a local path becomes a file URI for WWW and
/// UnityWebRequest.
/// </summary>
public static class ZPath
{
    private static string GetRegularPath(string path)
    {
        if (path == null)
        {
            return null;
        }

        return path.Replace('\\', '/');
    }

    public static string GetCombinePath(string path1, string path2)
    {
        return GetRegularPath(Path.Combine(path1, path2));
    }

    /// <summary>
    /// A path that already has a scheme ("file://", "jar:file://", "http://") is returned as it
    /// is. For example "/data/ota/list" gives "file:///data/ota/list".
    /// </summary>
    public static string GetRemotePath(string path)
    {
        string regularPath = GetRegularPath(path);
        if (regularPath == null)
        {
            return null;
        }

        if (regularPath.Contains("://"))
        {
            return regularPath;
        }

        return ("file:///" + regularPath).Replace("file:////", "file:///");
    }
}
