/*
 * Drives the home screen through the one booted GameWorld that the "World" collection shares,
 * acting as a player would: it taps buttons found by transform path, sends game events, and steps
 * the player loop until a named dialog is on top of the UI stack. Each test snapshots the player's
 * profile as JSON and collects logged errors from its constructor onward. Its finally block
 * reloads that snapshot and waits for Main_Dialog again, so the next test starts from the same
 * state. The login tests start a local GameServer, then log back in at the saved main_url before
 * restoring the profile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZJson;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// The home screen as a player uses it: the buttons of Main_Dialog (bound in its prefab as the
    /// inspector binds them) and of the dialogs they open. Every test leaves the home screen on top
    /// with the living room current and the profile it found.
    [Collection("World")]
    public class HomeTests : IDisposable
    {
        /// <summary>
        /// Filled by the callback from CollectErrors while this test runs; NoErrors fails with all
        /// of them.
        /// </summary>
        readonly List<string> _errors = new List<string>();
        /// <summary>
        /// Kept so Dispose can take the handler off the static Application.logMessageReceived
        /// event. Without that, every earlier test's handler would stay subscribed and keep
        /// collecting.
        /// </summary>
        readonly Application.LogCallback _onLog;
        /// <summary>
        /// The profile as JSON text before the test acts. RestoreProfile reloads it, and some tests
        /// build altered profiles from it instead of from the live data.
        /// </summary>
        readonly string _profileBefore;

        /// <summary>
        /// xUnit makes a new HomeTests for every test and passes the same GameWorld fixture each
        /// time, so this constructor and Dispose wrap each test separately.
        /// </summary>
        public HomeTests(GameWorld world)
        {
            // If boot failed, every test stops here instead of failing later on a missing
            // Main_Dialog.
            Assert.True(world.booted);
            _profileBefore = Player.User.ToJson().ToString();
            _onLog = CollectErrors(_errors);
        }

        /// <summary>
        /// xUnit calls Dispose after each test, whether it passed or failed.
        /// </summary>
        public void Dispose()
        {
            Application.logMessageReceived -= _onLog;
        }

        void NoErrors()
        {
            // Blank lines separate the entries, so a failure shows every exception logged during
            // the test.
            Assert.True(_errors.Count == 0, string.Join("\n\n", _errors));
        }

        /// <summary>
        /// Looked up by name on every access, so it is null whenever Main_Dialog is not open; a
        /// test that reads Main at such a moment fails on a null reference.
        /// </summary>
        static FennoDorDialogBase Main { get { return Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog"); } }

        /// A tap on the button at path under the dialog.
        static void Click(FennoDorDialogBase dialog, string path)
        {
            Transform t = dialog.transform.Find(path);
            // Checked before GetComponent, so a wrong path fails with the dialog's name and the
            // path instead of a NullReferenceException.
            Assert.True(t != null, dialog.dialogName + " has no " + path);
            // Runs the button's listeners at once, within the current frame; anything they
            // schedule needs later steps of the loop.
            t.GetComponent<Button>().onClick.Invoke();
        }

        static void WaitForTop(string dialogName)
        {
            // The message names the dialog actually on top, which shows where the flow stopped
            // when the wait runs out.
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == dialogName, 600), "waiting for " + dialogName + ", top is " + GameWorld.TopDialogName());
        }

        /// Puts back the profile the test found and enters the home again, as a loaded profile does.
        void RestoreProfile()
        {
            // Reloads the snapshot over the live user data. This is the same Load that the first
            // test uses to check a broken profile.
            Player.User.Load(JSONObject.Create(_profileBefore));
            // Writes the restored profile back out, so the stored copy matches the reloaded data.
            Send(SaveLocalUserData.Create());
            // Entering the home again rebuilds the home's views from the reloaded data, as a
            // freshly loaded profile would.
            Send(FennoDorEventBase<GoBackToMySweetHome>.Create());
            WaitForTop("Main_Dialog");
            // At the 1/30 s frame step, 30 frames are one simulated second for the home's
            // components to start, as GameWorld allows after boot.
            PlayerLoopHost.RunFrames(30);
        }

        static ZFurnitureGroupView GroupView(string name)
        {
            // Searches every ZFurnitureGroupView under Main. It returns null when no view has that
            // name, so callers that go on to GetData() throw.
            foreach (ZFurnitureGroupView view in Main.GetComponentsInChildren<ZFurnitureGroupView>())
            {
                if (view.groupName == name) return view;
            }
            return null;
        }

        /// Tap the group, its Buy, its first style and Confirm, as a player does.
        static void Decorate(string groupName)
        {
            ZFurnitureGroupView view = GroupView(groupName);
            // A locked group would not offer Buy; asserting first gives a readable failure.
            Assert.True(view.GetData().unlocked, groupName + " is not for sale");
            Buy(view);
            PickTheFirstStyle(view);
        }

        /// Tap the group and its Buy.
        static void Buy(ZFurnitureGroupView view)
        {
            // The group's icon opens the buy panel under Main. Player.Click is named in full
            // because an unqualified Click would resolve to this class's own Click before the
            // statically imported one.
            view.transform.Find("icon_button").GetComponent<Button>().onClick.Invoke();
            Player.Click(Main.GetComponentInChildren<ZDecorationBuyPanel>(), "Panel/Buy");
        }

        static void PickTheFirstStyle(ZFurnitureGroupView view)
        {
            ZDecorationSelectPanel select = null;
            // The lambda assigns select as it tests it, so the panel the wait found is the one
            // used below; the panel may appear only after some frames.
            Assert.True(PlayerLoopHost.RunUntil(() => (select = Main.GetComponentInChildren<ZDecorationSelectPanel>()) != null, 100));
            // Takes the child named "1" of the panel's furniture group as the first style.
            select.furnitureGroup.transform.Find("1").GetComponent<Button>().onClick.Invoke();
            Player.Click(select, "Panel/Confirm");
            // 60 frames are two simulated seconds for the choice to be applied before the group's
            // data is checked.
            PlayerLoopHost.RunFrames(60);
            Assert.True(view.GetData().decorated && !view.GetData().selectShowIdInvalid);
        }

        [Fact]
        public void AProfileWhoseHouseHoldsNoRoomLoadsWithTheHousesFirstRoom()
        {
            // Works on a parsed copy, so the snapshot text stays intact for RestoreProfile.
            JSONObject profile = JSONObject.Create(_profileBefore);
            // Replaces the first house's rooms with an empty array, leaving that house with no
            // room data at all.
            profile["_ownedHouses"]["houses"][0].SetField("rooms", JSONObject.arr);
            try
            {
                // Loaded straight into the user data, without re-entering the home; the check is
                // only on what Load picked as the current room.
                Player.User.Load(profile);
                ZHouseData house = Player.User.ownedHouses.currentHouse;
                Assert.Equal(house.entry.GetRoomByIndex(0), house.currentRoom.id);
                NoErrors();
            }
            finally
            {
                RestoreProfile();
            }
        }

        [Fact]
        public void ASecondSaveFromTheSameRoomPhotoReachesTheGallery()
        {
            // Opens the room photo dialog by event, without decorating anything.
            Send(ZGTP_ShowMainRoomPhotoDialog.Create());
            WaitForTop("Main_Room_Photo_Dialog");
            // Gives the newly pushed dialog a frame before its Save is tapped.
            PlayerLoopHost.Step();
            for (int i = 0; i < 2; i++)
            {
                // What the device answers: the gallery may be written, then the image is saved.
                Click(Top, "Save");
                Singleton<ZSDKManager>.Instance.ElsaDex_SucceedInGrantingPermissionToGallery();
                Singleton<ZSDKManager>.Instance.ElsaDex_SucceedInSavingImageToGallery();
                // One frame between the two saves, so the second Save starts from the state the
                // first left.
                PlayerLoopHost.Step();
            }
            Click(Top, "Close");
            WaitForTop("Main_Dialog");
            NoErrors();
        }

        [Fact]
        public void SettingsOpenFromTheMenuAndTheirSwitchesTurnSoundAndMusicOffAndOn()
        {
            // The starting values are read instead of assumed, and each switch is tapped twice, so
            // the test passes from either state and leaves both as it found them.
            FennoDorSettings settings = Singleton<FennoDorSettings>.Instance;
            bool sound = settings.soundEnabled;
            bool music = settings.musicEnabled;

            Click(Main, "UI/Bottom/MenuButton");
            Click(Main, "UI/Bottom/Menu/Settings");
            WaitForTop("Main_Settings_Dialog");
            FennoDorDialogBase dialog = Top;
            PlayerLoopHost.RunFrames(2);

            Click(dialog, "Sound");
            Assert.Equal(!sound, settings.soundEnabled);
            // PlayerPrefs keeps 1 for on and 0 for off: starting with sound on, one tap turns it
            // off and the stored value is 0.
            Assert.Equal(sound ? 0 : 1, PlayerPrefs.GetInt("settings.sound"));
            // The on and off children of each switch mirror the setting: only the one matching the
            // new state is active.
            Assert.Equal(!sound, dialog.transform.Find("Sound/on").gameObject.activeSelf);
            Assert.Equal(sound, dialog.transform.Find("Sound/off").gameObject.activeSelf);
            Click(dialog, "Music");
            Assert.Equal(!music, settings.musicEnabled);
            Assert.Equal(music ? 0 : 1, PlayerPrefs.GetInt("settings.music"));
            Assert.Equal(!music, dialog.transform.Find("Music/on").gameObject.activeSelf);

            // The second taps turn both settings back, which the following asserts check against
            // the saved starting values.
            Click(dialog, "Sound");
            Click(dialog, "Music");
            Assert.Equal(sound, settings.soundEnabled);
            Assert.Equal(music, settings.musicEnabled);
            Assert.Equal(music ? 1 : 0, PlayerPrefs.GetInt("settings.music"));

            Click(dialog, "Close");
            WaitForTop("Main_Dialog");
            Click(Main, "UI/Bottom/MenuButton");
            NoErrors();
        }

        [Fact]
        public void DecoratingEveryGroupCompletesTheRoomAndReachingTheLevelBarThenUnlocksTheNextRoom()
        {
            // The test assumes the new player's current room is room 1 and that the player is
            // below that room's level bar, so that beauty alone cannot unlock the next room.
            ZRoomData room = Player.User.ownedHouses.currentHouse.currentRoom;
            Assert.Equal(1, room.id);
            ZTableRoom.Entry bedroom = ZTableManager.Instance.GetRoomByID(room.entry.NextRoom);
            Assert.True(Player.User.GetLevel() < room.entry.LevelNextRoom);
            List<NewRoomUnlocked> unlocked = new List<NewRoomUnlocked>();
            GameObject listener = new GameObject("home test listener");
            // A bare GameObject with a ZComponentBase listens for NewRoomUnlocked and records each
            // event; finally destroys it so it stops listening.
            listener.AddComponent<ZComponentBase>().GetEventComp().Listen<NewRoomUnlocked>(e => unlocked.Add(e));
            // Enough coins and gems to pay for the three groups' styles.
            Send(UserAddItem.Create(ZUserData.ItemType.COIN, 1000, "test"));
            Send(UserAddItem.Create(ZUserData.ItemType.GEM, 20, "test"));
            try
            {
                foreach (string group in new[] { "fg_sofa", "fg_table", "fg_lamp" })
                {
                    // Groups that are already decorated are skipped, so the test does not depend
                    // on the profile's earlier decorations.
                    if (!GroupView(group).GetData().decorated)
                    {
                        Decorate(group);
                    }
                }

                // Every group has a style: the room plays its finish and shows the completed dialog,
                // then the photo of the finished room.
                Assert.True(room.decorated);
                // The finished room's beauty has reached the room's beauty bar; only the level is
                // still missing.
                Assert.True(room.beautyValue >= room.entry.BeautyNextRoom);
                WaitForTop("Main_Room_Completed_Dialog");
                WaitForTop("Main_Room_Photo_Dialog");
                // The completed dialog is gone once the photo dialog is on top.
                Assert.Null(Singleton<ZUIManager>.Instance.FindDialogByName("Main_Room_Completed_Dialog"));
                // A frame for the photo dialog before its Close is tapped.
                PlayerLoopHost.Step();
                Click(Top, "Close");
                WaitForTop("Main_Dialog");

                // Beauty alone is not enough below the room's level bar.
                Assert.Empty(unlocked);
                // Neither the event nor the unlocked state appears while the level is below the
                // bar.
                Assert.False(Player.User.ownedHouses.isRoomUnlocked(bedroom));

                // A won level raises the player's level (its win already announced the level's
                // new feature), and going home checks the bar again.
                Send(ChangeUserLevel.Create(room.entry.LevelNextRoom - Player.User.GetLevel(), "test"));
                // Marks the new level's feature as already shown, so returning home does not stop
                // to announce it.
                Player.User.shownFeatureLevel = Player.User.GetLevel();
                // Returning to the home from a level is the point where the level bar is checked
                // again.
                Send(GameToHome.Create(false, null, null));
                WaitForTop("Main_Dialog");
                // Assert.Single fails on zero or on more than one event, so the unlock is
                // announced exactly once.
                NewRoomUnlocked e = Assert.Single(unlocked);
                Assert.Equal(bedroom.Id, e.roomData.id);
                Assert.Equal(room.id, e.previousRoomData.id);
                Assert.True(Player.User.ownedHouses.isRoomUnlocked(bedroom));
                // Unlocking the bedroom does not move the player into it: the living room stays
                // current.
                Assert.Equal(room.id, Player.User.ownedHouses.currentHouse.currentRoom.id);
                NoErrors();
            }
            finally
            {
                UnityEngine.Object.Destroy(listener);
                RestoreProfile();
            }
        }

        /// The room list's panel showing the room (its items are made by the list view).
        static Transform RoomPanel(FennoDorDialogBase list, int roomId)
        {
            // Panels are matched by their shown title, translated the same way the list translates
            // it.
            string title = Singleton<ZLocalizationManager>.Instance.Translate(ZTableManager.Instance.GetRoomByID(roomId).Title);
            foreach (Transform item in list.transform.Find("Rooms/scrollListRoot/ScrollView/Viewport/Content"))
            {
                // Only active children named "room" are items; the list also keeps hidden
                // templates beside them.
                if (item.gameObject.activeSelf && item.name == "room" && item.Find("root/title").GetComponent<Text>().text == title)
                {
                    return item;
                }
            }
            return null;
        }

        /// The room list's enter button, for the room in the middle; the home then shows that room.
        static void EnterTheMiddleRoom(FennoDorDialogBase list, int roomId)
        {
            // The enter button shows only for an unlocked room in the middle of the list.
            Assert.True(list.transform.Find("Rooms/buttons/unlocked_button").gameObject.activeInHierarchy);
            Click(list, "Rooms/buttons");
            // This wait's result is ignored, because entering may put an offer or reward over
            // Main; only the room check below is asserted.
            PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == "Main_Dialog" && Main.GetComponentInChildren<ZRoomView>() != null && Main.GetComponentInChildren<ZRoomView>().RoomData.id == roomId, 600);
            Assert.True(PlayerLoopHost.RunUntil(() => Main.GetComponentInChildren<ZRoomView>() != null && Main.GetComponentInChildren<ZRoomView>().RoomData.id == roomId, 600));
            // One simulated second for the entered room's components to start.
            PlayerLoopHost.RunFrames(30);
            // Entering the home pops what it has in store (an offer, a reward).
            PopDialogsToHome();
        }

        [Fact]
        public void TheNewRoomDialogOpensTheRoomListOnTheNewRoomAndEnteringItShowsItOnTheHome()
        {
            ZHouseData house = Player.User.ownedHouses.currentHouse;
            int livingRoom = house.currentRoom.id;
            int bedroom = house.currentRoom.entry.NextRoom;
            try
            {
                // The bedroom has just been unlocked, and its dialog is shown (as a new-room story
                // or the weekly challenge's chest shows it).
                house.tryUnlockRoom();
                // Pushed directly, as the unlock's story or chest would push it. The as-cast
                // yields null if the pushed dialog is of another type, and the next line then
                // throws.
                ZMainNewRoomDialog newRoom = Singleton<ZUIManager>.Instance.PushDialog("Main_New_Room_Dialog") as ZMainNewRoomDialog;
                // Tells the dialog which room was unlocked.
                newRoom.initialize(bedroom);
                PlayerLoopHost.Step();
                // The Rooms button's red mark flags the new room while the list has not yet been
                // opened.
                Assert.True(Main.transform.Find("UI/Home/redMark").gameObject.activeSelf);
                Click(newRoom, "Room2Button");

                WaitForTop("Main_Room_Chapter_Dialog");
                FennoDorDialogBase list = Top;
                PlayerLoopHost.RunFrames(3);
                // Opening the list clears the red mark.
                Assert.False(Main.transform.Find("UI/Home/redMark").gameObject.activeSelf);
                // The new-room hint shows on the bedroom's panel only.
                Assert.True(RoomPanel(list, bedroom).Find("root/new_room_hint").gameObject.activeSelf);
                Assert.False(RoomPanel(list, livingRoom).Find("root/new_room_hint").gameObject.activeSelf);
                // The list's description is the current house's translated description.
                Assert.Equal(Singleton<ZLocalizationManager>.Instance.Translate(house.entry.Desc), list.transform.Find("Description").GetComponent<Text>().text);

                EnterTheMiddleRoom(list, bedroom);
                // Entering from the list makes the bedroom the current room in the profile, not
                // only on screen.
                Assert.Equal(bedroom, Player.User.ownedHouses.currentHouse.currentRoom.id);

                // Back through the Rooms button: the list opens on the bedroom, now without its hint.
                Click(Main, "UI/Home");
                WaitForTop("Main_Room_Chapter_Dialog");
                list = Top;
                PlayerLoopHost.RunFrames(3);
                // The hint does not come back once the room has been entered.
                Assert.False(RoomPanel(list, bedroom).Find("root/new_room_hint").gameObject.activeSelf);
                // A tap on another room slides it to the middle.
                RoomPanel(list, livingRoom).GetComponent<Button>().onClick.Invoke();
                // Three frames for the list to slide the tapped room to the middle before its
                // enter button is used.
                PlayerLoopHost.RunFrames(3);
                EnterTheMiddleRoom(list, livingRoom);
                Assert.Equal(livingRoom, Player.User.ownedHouses.currentHouse.currentRoom.id);
                NoErrors();
            }
            finally
            {
                RestoreProfile();
            }
        }

        /// The room list opened on the room, whose enter button the home then shows it through.
        static void EnterFromTheRoomList(int roomId)
        {
            // The event opens the room list centred on the given room, so EnterTheMiddleRoom can
            // enter it with no tap on a panel.
            Send(ZGH_EnterMainRoomChapterDialog.Create(roomId));
            WaitForTop("Main_Room_Chapter_Dialog");
            // Three frames for the list to lay out its items.
            PlayerLoopHost.RunFrames(3);
            EnterTheMiddleRoom(Top, roomId);
        }

        [Fact]
        public void TheLastRoomOfTheFirstHouseOnceItsBeautyAndLevelAreReachedUnlocksTheNextHouseWhoseRoomTheListEnters()
        {
            ZHouseData house = Player.User.ownedHouses.currentHouse;
            // Follows NextRoom twice from the living room: bedroom, then sunroom. The table has to
            // place the sunroom in another house, which is asserted.
            ZTableRoom.Entry bedroom = ZTableManager.Instance.GetRoomByID(house.currentRoom.entry.NextRoom);
            ZTableRoom.Entry sunroom = ZTableManager.Instance.GetRoomByID(bedroom.NextRoom);
            ZTableHouse.Entry nextHouse = FennoDorTableTools.FindHouseForRoom(sunroom.Id);
            Assert.NotEqual(house.id, nextHouse.Id);
            List<NewHouseUnlocked> unlocked = new List<NewHouseUnlocked>();
            GameObject listener = new GameObject("home test listener");
            // Records NewHouseUnlocked events, destroyed again in finally.
            listener.AddComponent<ZComponentBase>().GetEventComp().Listen<NewHouseUnlocked>(e => unlocked.Add(e));
            Send(UserAddItem.Create(ZUserData.ItemType.COIN, 1000, "test"));
            try
            {
                // Unlocks the bedroom directly instead of through the living room's bars.
                house.tryUnlockRoom();
                EnterFromTheRoomList(bedroom.Id);
                // The bedroom's two groups; decorating both finishes it, which brings up the photo
                // dialog.
                Decorate("fg_bed");
                Decorate("fg_wardrobe");
                WaitForTop("Main_Room_Photo_Dialog");
                PlayerLoopHost.Step();
                Click(Top, "Close");
                WaitForTop("Main_Dialog");
                Assert.True(house.currentRoom.beautyValue >= bedroom.BeautyNextRoom);
                // Beauty is reached but the level is not, so no house has been unlocked yet.
                Assert.Empty(unlocked);

                // A won level reaches the bedroom's level bar; going home unlocks the next house
                // (and pops what the new level opens).
                Send(ChangeUserLevel.Create(bedroom.LevelNextRoom - Player.User.GetLevel(), "test"));
                Player.User.shownFeatureLevel = Player.User.GetLevel();
                Send(GameToHome.Create(false, null, null));
                // A second of frames lets the home raise what the new level opens, and
                // PopDialogsToHome then clears it.
                PlayerLoopHost.RunFrames(30);
                PopDialogsToHome();
                NewHouseUnlocked e = Assert.Single(unlocked);
                Assert.Equal(nextHouse.Id, e.houseData.id);
                Assert.Equal(house.id, e.previousHouseData.id);
                // Unlocking the next house also unlocks its first room, the sunroom.
                Assert.True(Player.User.ownedHouses.isRoomUnlocked(sunroom));

                // Its room, shipped in the new house's bundle, is entered from the room list.
                EnterFromTheRoomList(sunroom.Id);
                // Entering the sunroom moves the player into the next house.
                Assert.Equal(nextHouse.Id, Player.User.ownedHouses.currentHouse.id);
                // The armchair group exists only in the new house's room, so finding it shows that
                // room's content loaded.
                Assert.NotNull(GroupView("fg_armchair"));
                NoErrors();
            }
            finally
            {
                UnityEngine.Object.Destroy(listener);
                RestoreProfile();
            }
        }

        [Fact]
        public void AGroupOfTheSpecialPriceTypeOpensItsOwnPanelWithItsDescriptionWhoseBuyOnlyTellsItIsLocked()
        {
            // The first group whose PriceType is 2; if the table has none, palm is null and the
            // next line throws.
            ZTableFurnitureGroup.Entry palm = ZTableManager.Instance.GetFurnitureGroup().entries.Find(g => g.PriceType == 2);
            ZTableRoom.Entry room = ZTableManager.Instance.GetRoomByID(palm.RoomId);
            List<string> tips = new List<string>();
            GameObject listener = new GameObject("home test listener");
            listener.AddComponent<ZComponentBase>().GetEventComp().Listen<PromptShowTip>(e => tips.Add(e.text));
            try
            {
                // Unlocks the group's house and room directly, so the test does not depend on the
                // player's progress.
                Player.User.ownedHouses.tryUnlockHouse(FennoDorTableTools.FindHouseForRoom(room.Id).Id, room.Id);
                EnterFromTheRoomList(room.Id);
                ZFurnitureGroupView view = GroupView(palm.PositionParam);
                view.transform.Find("icon_button").GetComponent<Button>().onClick.Invoke();
                ZDecorationBuyPanel panel = Main.GetComponentInChildren<ZDecorationBuyPanel>();
                // The panel's object name shows that the special buy dialog's prefab was
                // instantiated, not the usual buy panel.
                Assert.Equal("Main_Decoration_Buy_Special_Dialog(Clone)", panel.name);
                Assert.Equal(Singleton<ZLocalizationManager>.Instance.Translate(palm.PriceTypeDesc), panel.transform.Find("Panel/Desc").GetComponent<Text>().text);

                Player.Click(panel, "Panel/Buy");
                // Exactly one tip is shown, carrying the locked text.
                Assert.Equal(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_FURNITURE_LOCKED"), Assert.Single(tips));
                // The refused buy leaves the group's data unchanged.
                Assert.True(view.GetData().unlocked);
                Player.Click(panel, "Panel/Cancel");
                // One simulated second for the panel to close, after which it is inactive.
                PlayerLoopHost.RunFrames(30);
                Assert.False(panel.gameObject.activeSelf);
                NoErrors();
            }
            finally
            {
                UnityEngine.Object.Destroy(listener);
                RestoreProfile();
            }
        }

        [Fact]
        public void BuyingTheGroupAShareRowNamesOpensItsShareWhoseShareHandsThePictureOn()
        {
            // The share row names its furniture group through Param.
            ZTableShare.Entry share = ZTableManager.Instance.GetShareByID("get_group_furniture_1");
            ZTableFurnitureGroup.Entry group = ZTableManager.Instance.GetFurnitureGroupByID(share.Param);
            string picture = Path.Combine(Application.persistentDataPath, "share.jpg");
            // Deleted first, so that File.Exists below shows this test wrote the picture.
            File.Delete(picture);
            List<string> shared = new List<string>();
            GameObject listener = new GameObject("home test listener");
            // Records the share entry ids that the Share button sends.
            listener.AddComponent<ZComponentBase>().GetEventComp().Listen<ZGB_SendShareSendBi>(e => shared.Add(e.shareEntryId));
            // Raises the level only up to the share's unlock level and never lowers it. With
            // UnlockLevel 5 and level 3 it adds 2; with level 7, Math.Max makes it 0.
            Send(ChangeUserLevel.Create(Math.Max(0, share.UnlockLevel - Player.User.GetLevel()), "test"));
            Send(UserAddItem.Create(ZUserData.ItemType.COIN, 1000, "test"));
            try
            {
                Player.User.ownedHouses.currentHouse.tryUnlockRoom();
                EnterFromTheRoomList(group.RoomId);
                // Buying alone, with no style chosen, is what opens the share.
                Buy(GroupView(group.PositionParam));

                WaitForTop("Main_Share_Dialog");
                string title = Singleton<ZLocalizationManager>.Instance.Translate(group.Title);
                // The group's translated title is passed as the argument of the share's
                // description.
                Assert.Equal(Singleton<ZLocalizationManager>.Instance.Translate(share.Desc, title), ((ZMainShareDialog)Top).txtMessage.text);
                Player.Click(Top, "Share");
                Assert.Equal(new[] { share.Id }, shared);
                Assert.True(File.Exists(picture));
                NoErrors();
            }
            finally
            {
                UnityEngine.Object.Destroy(listener);
                // The share dialog may still be open when an assert fails, so it is popped before
                // the profile is restored.
                PopDialogsToHome();
                RestoreProfile();
            }
        }

        [Fact]
        public void DecoratingTheSunroomTellsItsStoryWhoseItemGivesThePalmForNothing()
        {
            ZTableStory.Entry story = ZTableManager.Instance.GetStoryByID("story_3");
            // The story's trigger parameter is the room's id.
            ZTableRoom.Entry room = ZTableManager.Instance.GetRoomByID(Convert.ToInt32(story.TriggerPara));
            // The story's first next-event parameter is the item it gives, and that item's
            // TypeParam is the group it grants.
            ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(Convert.ToInt32(story.GetNextEventParamByIndex(0)));
            ZTableFurnitureGroup.Entry palm = ZTableManager.Instance.GetFurnitureGroupByID(Convert.ToInt32(item.TypeParam));
            // The world's player has every story passed; this one has not heard the Sunroom's yet.
            JSONObject profile = JSONObject.Create(_profileBefore);
            // Copies every passed story except this one into a new object, keeping the other keys
            // and their values.
            JSONObject passed = profile["_passedStories"];
            JSONObject unheard = JSONObject.obj;
            for (int i = 0; i < passed.Count; i++)
            {
                if (passed.keys[i] != story.Id) unheard.AddField(passed.keys[i], passed[i]);
            }
            profile.SetField("_passedStories", unheard);
            // Loaded without re-entering the home; entering the room below shows it.
            Player.User.Load(profile);
            Send(UserAddItem.Create(ZUserData.ItemType.COIN, 1000, "test"));
            try
            {
                Player.User.ownedHouses.tryUnlockHouse(FennoDorTableTools.FindHouseForRoom(room.Id).Id, room.Id);
                EnterFromTheRoomList(room.Id);
                ZFurnitureGroupView view = GroupView(palm.PositionParam);
                Assert.True(view.GetData().unlocked);

                // The armchair's first style brings the room to the story's beauty.
                Decorate("fg_armchair");
                // Balances taken after the armchair is paid, so the comparison covers only the
                // palm.
                long coins = Player.User.GetCoins();
                long gems = Player.User.GetGems();
                // Story dialog ids run from index 0 until one is zero or less; each line must
                // appear on top before it is tapped past.
                for (int i = 0; story.GetDialogByIndex(i) > 0; i++)
                {
                    string line = Singleton<ZLocalizationManager>.Instance.Translate(ZTableManager.Instance.GetStoryContentByID(story.GetDialogByIndex(i)).Content);
                    Assert.True(PlayerLoopHost.RunUntil(() => Top is ZStoryDialogBase && ((ZStoryDialogBase)Top).txtContent.text == line, 300), "top: " + GameWorld.TopDialogName());
                    Player.Click(Top, "");
                }
                WaitForTop("Main_Story_Item_Dialog");
                // The story counts as passed by the time its item dialog shows.
                Assert.True(Player.User.IsStoryPassed(story.Id));
                Assert.True(view.GetData().decorated);
                Player.Click(Top, "Claim");
                WaitForTop("Main_Dialog");

                // The palm, now owned, takes its style as a bought group does, and nothing is paid.
                view.transform.Find("icon_button").GetComponent<Button>().onClick.Invoke();
                PickTheFirstStyle(view);
                // Coins and gems are unchanged by the palm's style.
                Assert.Equal(coins, Player.User.GetCoins());
                Assert.Equal(gems, Player.User.GetGems());
                // It was the room's last group.
                WaitForTop("Main_Room_Photo_Dialog");
                PlayerLoopHost.Step();
                Click(Top, "Close");
                WaitForTop("Main_Dialog");
                NoErrors();
            }
            finally
            {
                RestoreProfile();
            }
        }

        /// The first active child: list views keep their hidden item templates beside the items.
        static Transform ShownItem(Transform parent)
        {
            // Returns null when every child is inactive, which the mail test uses to show the list
            // is empty.
            foreach (Transform item in parent)
            {
                if (item.gameObject.activeSelf) return item;
            }
            return null;
        }

        [Fact]
        public void TheMailButtonOpensTheInboxWithTheMailThePlayerHasAndCollectingItGivesItsReward()
        {
            // A mail that came in earlier is kept in the device's inbox cache, which the login reads
            // (offline, the inbox stays as the cache has it).
            string cache = Application.persistentDataPath + "/mail" + ZPlatformUtils.Instance.GetUUID();
            // The earlier cache content, or null if there was no file, so finally can put the file
            // back as it was.
            string cacheBefore = File.Exists(cache) ? File.ReadAllText(cache) : null;
            // A system mail to the current user, created now, whose one reward is 50 of item 1;
            // the test expects coins to rise by exactly 50.
            Mail mail = new Mail
            {
                id = "home-test-gift",
                to = Player.User.GetUserId(),
                createdTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                content = new MailContent
                {
                    type = "system",
                    title = "A gift for the new sofa",
                    message = "Thank you for playing",
                    from = new MailFromData { id = "system" },
                    data = new MailData { rewards = new List<MailDataReward> { new MailDataReward { itemId = 1, itemCount = 50 } } },
                },
            };
            JSONObject mails = new JSONObject(JSONObject.Type.ARRAY);
            mails.Add(mail.WriteJson());
            JSONObject file = new JSONObject(JSONObject.Type.OBJECT);
            file.SetField("mails", mails);
            // The cache file is an object whose "mails" array holds each mail's JSON.
            File.WriteAllText(cache, file.ToString());
            try
            {
                // Logs in again so that the login reads the cache just written.
                LogIn(null);
                // The balance after the login, before anything is collected.
                long coins = Player.User.GetCoins();

                Click(Main, "UI/Bottom/MenuButton");
                Click(Main, "UI/Bottom/Menu/Mail");
                WaitForTop("Main_Inbox_Dialog");
                FennoDorDialogBase inbox = Top;
                PlayerLoopHost.RunFrames(2);
                Transform list = inbox.transform.Find("Pages/System/Root/ScrollView/Viewport/Content");
                Transform item = ShownItem(list);
                Assert.Equal("A gift for the new sofa", item.Find("Title").GetComponent<Text>().text);
                Assert.Equal("x50", ShownItem(item.Find("Items")).Find("Text").GetComponent<Text>().text);
                // The System tab's counter shows the one mail.
                Assert.Equal("1", inbox.transform.Find("Pages/System/Tab/Num/Label").GetComponent<Text>().text);
                Assert.True(inbox.transform.Find("Pages/System/Root").gameObject.activeSelf);
                Assert.False(inbox.transform.Find("Pages/Friends/Root").gameObject.activeSelf);

                // The mail opens in its detail dialog, whose button collects it.
                item.Find("Button").GetComponent<Button>().onClick.Invoke();
                WaitForTop("Main_Inbox_Detail_Dialog");
                FennoDorDialogBase detail = Top;
                Assert.Equal("Thank you for playing", detail.transform.Find("Message").GetComponent<Text>().text);
                Click(detail, "Collect");
                WaitForTop("Main_Inbox_Dialog");
                // The reward arrives over some frames, so the wait is for coins to reach the
                // baseline plus 50.
                Assert.True(PlayerLoopHost.RunUntil(() => Player.User.GetCoins() == coins + 50, 300));
                Assert.True(inbox.transform.Find("Pages/System/Root/Empty").gameObject.activeSelf);
                Assert.Null(ShownItem(list));
                Assert.True(Player.User.userMailData.IsConsumedId(mail.id));
                // Collecting also removes the mail from the cache file.
                Assert.DoesNotContain(mail.id, File.ReadAllText(cache));

                Click(inbox, "Close");
                WaitForTop("Main_Dialog");
                Click(Main, "UI/Bottom/MenuButton");
                NoErrors();
            }
            finally
            {
                // With no earlier file, the written one is deleted; otherwise its content is
                // restored.
                if (cacheBefore == null) File.Delete(cache);
                else File.WriteAllText(cache, cacheBefore);
                RestoreProfile();
            }
        }

        [Fact]
        public void AProfileConflictWithTheServerAsksWhichCopyToKeepAndTheChoiceFinishesTheLogin()
        {
            GameServer.Server server = new GameServer.Server();
            // Start returns the local server's URL, which LogIn points the game at.
            string url = server.Start();
            // Kept so finally can log back in against the unreachable setting the world booted
            // with.
            string mainUrl = PlayerPrefs.GetString("main_url");
            // The conflict changes this shared value; finally puts it back.
            ZUserVersionMap.RecordMergeResult mergeBefore = ZAccountManager.Instance.lastTimeMergeResult;
            try
            {
                LogIn(url);
                Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LoginState());
                string uid = Player.User.GetUserId();
                long coins = Player.User.GetCoins();

                // Another device of the account saves 300 more coins to the server (its version
                // counter goes up there)...
                Send(UserAddItem.Create(ZUserData.ItemType.COIN, 300, "test"));
                // A frame for the added coins to apply before the version map is changed.
                PlayerLoopHost.Step();
                JSONObject versions = Player.User.versionMap.ToJson();
                versions.SetField("other-device", 5);
                // Adds a counter for another client id, standing for that device's saves.
                Player.User.versionMap.FromJson(versions);
                // Going to the background and back makes the game save to the server.
                PlayerLoopHost.Pause(true);
                PlayerLoopHost.Pause(false);
                // Waits until the server's copy holds the higher balance, written as a quoted
                // number.
                Assert.True(WaitFor(() => server.GetSavedData(uid) != null && server.GetSavedData(uid).Contains("\"" + (coins + 300) + "\"")));
                // ...while this one plays on without them.
                Send(UserAddItem.Create(ZUserData.ItemType.COIN, -300, "test"));
                PlayerLoopHost.Step();
                versions = new JSONObject(JSONObject.Type.OBJECT);
                versions.SetField(Player.User.GetClientId(), 1000);
                // Replaces the version map with only this client, at a counter above what the
                // server holds, so each copy is newer in part.
                Player.User.versionMap.FromJson(versions);

                // The next login finds both copies newer in part and asks the player.
                Send(StartLogin.Create());
                Assert.True(WaitFor(() => GameWorld.TopDialogName() == "Main_Data_Change_Dialog"));
                Assert.Equal(ZUserVersionMap.RecordMergeResult.Conflict, ZAccountManager.Instance.lastTimeMergeResult);
                // The login is held in progress until the player chooses.
                Assert.Equal(ZLoginLogic.LoginState.LOGGING_IN, LoginState());
                FennoDorDialogBase change = Top;
                Assert.Equal(coins.ToString(), change.transform.Find("Local/Coin").GetComponent<Text>().text);
                // Starting from 1000 coins, Local shows 1000 and Server shows 1300.
                Assert.Equal((coins + 300).ToString(), change.transform.Find("Server/Coin").GetComponent<Text>().text);

                // The server's copy, confirmed: it becomes the player's and the login ends.
                Assert.True(LoginFinishesAfter(() =>
                {
                    Click(change, "ChooseServer");
                    WaitForTop("Main_Data_Confirm_Dialog");
                    FennoDorDialogBase confirm = Top;
                    // The confirm dialog shows only the chosen copy.
                    Assert.True(confirm.transform.Find("Server").gameObject.activeSelf);
                    Assert.False(confirm.transform.Find("Local").gameObject.activeSelf);
                    Assert.Equal((coins + 300).ToString(), confirm.transform.Find("Server/Coin").GetComponent<Text>().text);
                    Click(confirm, "Confirm");
                }));

                Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LoginState());
                Assert.Equal(coins + 300, Player.User.GetCoins());
                // Taking the server's copy keeps the same user id.
                Assert.Equal(uid, Player.User.GetUserId());
                WaitForTop("Main_Dialog");
                Assert.Null(Singleton<ZUIManager>.Instance.FindDialogByName("Main_Data_Change_Dialog"));
                NoErrors();
            }
            finally
            {
                // Stops the server first, then logs back in at the saved URL, and only then
                // reloads the profile.
                server.Stop();
                LogIn(mainUrl);
                ZAccountManager.Instance.lastTimeMergeResult = mergeBefore;
                RestoreProfile();
            }
        }

        [Fact]
        public void ASaveRefusedBecauseTheAccountLoggedInElsewhereShowsAMessageWhoseButtonLogsInAgain()
        {
            GameServer.Server server = new GameServer.Server();
            string url = server.Start();
            string mainUrl = PlayerPrefs.GetString("main_url");
            ZUserVersionMap.RecordMergeResult mergeBefore = ZAccountManager.Instance.lastTimeMergeResult;
            try
            {
                LogIn(url);
                Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LoginState());

                // The account logs in on another device, which takes over its session.
                using (HttpClient http = new HttpClient())
                {
                    // Posts a login for this client id straight to the server, as another device
                    // would. Result blocks until the answer arrives.
                    HttpResponseMessage answer = http.PostAsync(url + "/v1/login", new StringContent(
                        "{\"client_id\":\"" + Player.User.GetClientId() + "\",\"facebook_id\":\"\"}", Encoding.UTF8, "application/json")).Result;
                    Assert.True(answer.IsSuccessStatusCode);
                }
                // Going to the background saves to the server, which refuses this device now.
                PlayerLoopHost.Pause(true);
                PlayerLoopHost.Pause(false);
                // The refused save brings up the message dialog.
                Assert.True(WaitFor(() => GameWorld.TopDialogName() == "Common_Message_text_Dialog"));
                FennoDorDialogBase message = Top;
                Assert.Equal(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_OTHER_LOGIN"), message.transform.Find("Message").GetComponent<Text>().text);
                // The message offers a single button.
                Assert.True(message.transform.Find("ButtonOne").gameObject.activeSelf);
                Assert.False(message.transform.Find("ButtonTwo").gameObject.activeSelf);
                // The refusal leaves the runtime logged out.
                Assert.False(FennoDorRuntime.Instance.hasLoggedIn);
                // The back key does not close it.
                Singleton<ZUIManager>.Instance.OnBackKey();
                // A frame for the back key to take effect before the top dialog is checked.
                PlayerLoopHost.Step();
                Assert.Equal("Common_Message_text_Dialog", GameWorld.TopDialogName());

                // The dialog's one button starts a new login, which has to finish.
                Assert.True(LoginFinishesAfter(() => Click(message, "ButtonOne")));
                Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LoginState());
                WaitForTop("Main_Dialog");
                NoErrors();
            }
            finally
            {
                server.Stop();
                LogIn(mainUrl);
                ZAccountManager.Instance.lastTimeMergeResult = mergeBefore;
                RestoreProfile();
            }
        }
    }
}
