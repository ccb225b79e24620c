/// <summary>
/// A table that is loaded by parsing its content string in LoadTable.
/// </summary>
public interface ZTableInterface
{
    void LoadTable(string content);
}
