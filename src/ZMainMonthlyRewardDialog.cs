/*
 * Init fills the reward dialog for one item. An icon path passed in is loaded first; when it is
 * null, the icon comes from table data for the item's type instead. For a furniture item, the
 * description names the furniture, house and room, and the text key depends on isMail. For a
 * furniture group, it names the group, house and room, and always uses the mail key. Any other
 * item type keeps the icon handling only and leaves txtDesc unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainMonthlyRewardDialog : FennoDorDialogBase
{
    public Image imgItem;
    public Text txtDesc;

    public void Init(int itemId, string itemIcon, bool isMail)
    {
        if (itemIcon != null)
        {
            // The sprite is loaded synchronously before any table lookup.
            var sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(itemIcon); ;
            imgItem.overrideSprite = sprite;
        }
        ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(itemId);
        // The subtype picks the branch below; types other than the two furniture kinds fall
        // through with no text set.
        ZUserData.ItemType type = ZUserDataUtils.GetSubType(item);


        if (type == ZUserData.ItemType.FURNITURE)
        {
            // For furniture items, TypeParam holds the furniture id.
            int furnitureId = System.Convert.ToInt32(item.TypeParam);
            ZTableFurniture.Entry furniture = ZTableManager.Instance.GetFurnitureByID(furnitureId);


            // Walks furniture to group, group to room and room to house to build the location
            // text.
            ZTableFurnitureGroup.Entry fGroup = FennoDorTableTools.FindGroupForFurniture(furnitureId);
            ZTableRoom.Entry room = FennoDorTableTools.FindRoomForFurnitureGroup(fGroup.Id);
            ZTableHouse.Entry house = FennoDorTableTools.FindHouseForRoom(room.Id);

            string desc = "TID_CODE_MONTHLY_REWARD_FURNITURE_DESC";

            if (isMail == true)
            {
                desc = "TID_CODE_MAIL_REWARD_FURNITURE_DESC";
            }

            // The arguments go in the order furniture, house, room.
            ZLocalizeLabel.SetText(txtDesc, desc,
               Singleton<ZLocalizationManager>.Instance.Translate(furniture.Title),
                Singleton<ZLocalizationManager>.Instance.Translate(house.Title),
                Singleton<ZLocalizationManager>.Instance.Translate(room.Title));

            // The table icon is used only when the caller gave no icon.
            if (itemIcon == null)
            {
                imgItem.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(furniture.Icon);
            }
        }
        else if (type == ZUserData.ItemType.FURNITURE_GROUP)
        {
            int fGroupId = System.Convert.ToInt32(item.TypeParam);

            ZTableFurnitureGroup.Entry fGroup = ZTableManager.Instance.GetFurnitureGroupByID(fGroupId);
            ZTableFurnitureType.Entry fType = ZTableManager.Instance.GetFurnitureTypeByID(fGroup.Type);

            ZTableRoom.Entry room = FennoDorTableTools.FindRoomForFurnitureGroup(fGroup.Id);
            ZTableHouse.Entry house = FennoDorTableTools.FindHouseForRoom(room.Id);

            // This branch uses the mail key whatever isMail is.
            ZLocalizeLabel.SetText(txtDesc, "TID_CODE_MAIL_REWARD_FURNITURE_GROUP_DESC",
               Singleton<ZLocalizationManager>.Instance.Translate(fGroup.Title),
                Singleton<ZLocalizationManager>.Instance.Translate(house.Title),
                Singleton<ZLocalizationManager>.Instance.Translate(room.Title));


            if (itemIcon == null)
            {
                // The fallback here is the furniture type's UnshowedIcon, not an icon from the
                // group.
                imgItem.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(fType.UnshowedIcon);
            }
        }
    }
}
