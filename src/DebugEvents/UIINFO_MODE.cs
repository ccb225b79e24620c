/*
 * Enums for the push/pop dialog debug mode and the community platform type.
 */
namespace DebugEvents
{
    public enum UIINFO_MODE
    {
        pushDlg = 0,
        popDlg = 1,
    }
}

namespace DebugEvents.community
{
    public enum ECommunityType
    {
        Facebook = 0,
        Twitter = 1,
        Instagra = 2,
    }
}
