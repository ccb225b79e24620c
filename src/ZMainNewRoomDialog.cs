/*
 * Shows the dialog for a newly unlocked room. initialize announces the unlock, picks a button set
 * and fills the icon, title, description and background from the room table row. onGoRoomList
 * closes the dialog and then opens the chapter dialog for that room. onGoBackToRoom only closes
 * it. InitForFTE reads the room id from a story entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainNewRoomDialog : FennoDorDialogBase
{
    public Image icon;
    public Text title;
    public Text desc;

    public GameObject commonButtonsGo;
    public GameObject buttonForRoom2Go;

    public Image background;


    private int m_roomId;

    
	public void initialize(int roomId)
    {
        m_roomId = roomId;
        GetEventComp().Send(GameEvents.ZGH_UnlockANewRoom.Create(m_roomId));

        // Rooms 2 and 101 get the single alternate button. Every other room gets the common
        // buttons.
        bool isNotRoom2OrRoom101 = (m_roomId != 2 && m_roomId != 101);
        commonButtonsGo.SetActive(isNotRoom2OrRoom101);
        buttonForRoom2Go.SetActive(!isNotRoom2OrRoom101);

        var room = ZTableManager.Instance.GetRoomByID(m_roomId);
        icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(room.GetIconByIndex(0));
        ZLocalizeLabel.SetText(title, room.Title);
        ZLocalizeLabel.SetText(desc, room.Desc);


        background.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(room.BackgroundUnlock);

        GetEventComp().Send(GameEvents.PlaySound.Create("ui_room_unlock"));
    }

    public void onGoRoomList()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, () =>
        {
            GetEventComp().Send(GameEvents.ZGH_EnterMainRoomChapterDialog.Create(m_roomId));
        });
    }

    public void onGoBackToRoom()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, null);
    }
    
    
    public override void InitForFTE(string storyId)
    {
        ZTableStory.Entry story = ZTableManager.Instance.GetStoryByID(storyId);
        // The story's trigger parameter must be a decimal room id, because int.Parse throws on any
        // other text.
        int roomId = int.Parse(story.TriggerPara);
        initialize(roomId);
    }
}
