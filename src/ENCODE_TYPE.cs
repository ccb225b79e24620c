/// <summary>
/// 文件编码方式
/// </summary>
public enum ENCODE_TYPE
{
    /// <summary>
    /// UTF8 without BOM is 0 and the default; DEFAULT is 1 and UTF8BOM is 2.
    /// </summary>
    UTF8 = 0, //UTF编码(不带 BOM)
    DEFAULT,
    UTF8BOM,
}
