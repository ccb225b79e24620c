/*
 * Reads and writes text and byte files, turning an ENCODE_TYPE into an Encoding and creating the
 * target's directory before every write.
 */
using System.IO;
using System.Text;

/// <summary>
/// 文件读写工具。
/// </summary>
public static class ZFileUtil
{
    /// <summary>
    /// UTF8BOM gives UTF-8 with a byte order mark, DEFAULT the platform's default encoding, and
    /// every other value UTF-8 without a mark.
    /// </summary>
    private static Encoding GetEncoding(ENCODE_TYPE encodeType)
    {
        switch (encodeType)
        {
            case ENCODE_TYPE.UTF8BOM:
                return new UTF8Encoding(true);
            case ENCODE_TYPE.DEFAULT:
                return Encoding.Default;
            default:
                return new UTF8Encoding(false);
        }
    }

    /// <summary>
    /// Returns null when the file does not exist.
    /// </summary>
    public static string ReadString(string path, ENCODE_TYPE encodeType)
    {
        if (!File.Exists(path))
        {
            return null;
        }

        return File.ReadAllText(path, GetEncoding(encodeType));
    }

    public static void WriteString(string path, string content, ENCODE_TYPE encodeType)
    {
        CreateDirectoryForFile(path);
        File.WriteAllText(path, content, GetEncoding(encodeType));
    }

    public static void SaveFile(string path, byte[] data)
    {
        CreateDirectoryForFile(path);
        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// A bare file name has an empty directory and is written relative to the working directory;
    /// otherwise missing folders along the path are created.
    /// </summary>
    private static void CreateDirectoryForFile(string path)
    {
        string directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }
}
