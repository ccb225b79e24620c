/// <summary>
/// Values of the story_content table's type column: how a story line is shown.
/// </summary>
public static class ZStoryDialogType
{
    public const int TYPE_NORMAL = 1;
    public const int TYPE_NORMAL_WITH_OPTION = 2;
    public const int TYPE_DESCRIPTION = 3;
    public const int TYPE_MOBILE = 4;
    public const int TYPE_WHATSAPP = 5;
    public const int TYPE_WHATSAPP_MOBILE = 6;
}
