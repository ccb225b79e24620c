/*
 * Exercises ZUIManager's dialog stack by pushing small test prefabs, checking where the shared
 * mask layer sits among the dialogs' siblings and how the back key walks the stack. Each stack
 * test records the top and depth it starts from, and its finally block pops the test dialogs by
 * name so a failed assertion cannot leave them over the home screen. The coin-fly test sends a
 * FlyUserResourceAnim event and counts frames until its callback runs. For that it adds a
 * temporary coin label as the target, and a prompt layer only when the scene has none.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// The dialog stack and a tweened animation, through ZUIManager and the game's dialogs. The test
    /// dialogs are Resources/Dialogs/UiTest_*.prefab; whatever the stack held before stays beneath them.
    [Collection("World")]
    public class UiTests
    {
        static void PopTestDialogs(ZUIManager ui)
        {
            // Each name is popped until PopDialog returns false, so copies left by a failed test
            // are removed too; the step afterwards lets the destroyed dialogs go.
            foreach (string name in new[] { "UiTest_Overlay", "UiTest_B", "UiTest_A", "UiTest_Message" })
            {
                while (ui.PopDialog(name))
                {
                }
            }
            PlayerLoopHost.Step();
        }

        [Fact]
        public void PushedDialogIsOnTopAndBackKeyOrPopUncoversTheOneBelow()
        {
            ZUIManager ui = Singleton<ZUIManager>.Instance;
            // The starting top and depth are the baseline the back key must return to.
            FennoDorDialogBase under = ui.GetTop();
            int depth = ui.GetDialogDepth();
            try
            {
                FennoDorDialogBase a = ui.PushDialog("UiTest_A");
                FennoDorDialogBase b = ui.PushDialog("UiTest_B");
                Assert.Same(b, ui.GetTop());
                Assert.Same(a, ui.FindDialogByName("UiTest_A"));
                // The mask dims everything under the top dialog.
                Assert.True(ui.maskLayer.activeSelf);
                // The mask sits directly below the top dialog in sibling order, with A further
                // down.
                Assert.Equal(b.transform.GetSiblingIndex() - 1, ui.maskLayer.transform.GetSiblingIndex());
                Assert.True(a.transform.GetSiblingIndex() < ui.maskLayer.transform.GetSiblingIndex());

                ui.OnBackKey();
                Assert.Same(a, ui.GetTop());
                // With B gone, A rests on the earlier stack, and the mask stays shown only if that
                // stack held dialogs.
                Assert.Equal(depth > 0, ui.maskLayer.activeSelf);
                PlayerLoopHost.Step();
                // Unity's == reports the popped B as null only after the frame in which its
                // Destroy takes effect.
                Assert.True(b == null);

                // A dialog under the top one can be popped; the top one stays.
                b = ui.PushDialog("UiTest_B");
                // Popping a dialog that is not on top returns true and leaves the top in place.
                Assert.True(ui.PopDialog("UiTest_A"));
                Assert.Same(b, ui.GetTop());
                Assert.Null(ui.FindDialogByName("UiTest_A"));

                ui.OnBackKey();
                Assert.Same(under, ui.GetTop());
                // Depth back at the baseline shows every push was matched by a pop.
                Assert.Equal(depth, ui.GetDialogDepth());
                PlayerLoopHost.Step();
                Assert.True(a == null && b == null);
            }
            finally
            {
                PopTestDialogs(ui);
            }
        }

        [Fact]
        public void BackKeyPassesThroughAnIgnoreMaskDialogAndStopsAtAMessageThatRefusesIt()
        {
            ZUIManager ui = Singleton<ZUIManager>.Instance;
            int depth = ui.GetDialogDepth();
            try
            {
                ZCommonMessageDialog message = (ZCommonMessageDialog)ui.PushDialog("UiTest_Message");
                message.DisableBackKey();
                FennoDorDialogBase a = ui.PushDialog("UiTest_A");
                FennoDorDialogBase overlay = ui.PushDialog("UiTest_Overlay");
                // The mask goes under the topmost dialog that does not ignore it.
                Assert.Equal(a.transform.GetSiblingIndex() - 1, ui.maskLayer.transform.GetSiblingIndex());
                Assert.True(overlay.transform.GetSiblingIndex() > a.transform.GetSiblingIndex());

                // One back key removes both the overlay and A, leaving the message on top at one
                // above the baseline depth.
                ui.OnBackKey();
                Assert.Same(message, ui.GetTop());
                Assert.Equal(depth + 1, ui.GetDialogDepth());

                // The message refuses the back key, so a second press changes nothing.
                ui.OnBackKey();
                Assert.Same(message, ui.GetTop());

                // Its first button is what closes it, bringing the depth back to the baseline.
                message.OnButton(0);
                Assert.Equal(depth, ui.GetDialogDepth());
                PlayerLoopHost.Step();
                Assert.True(message == null && a == null && overlay == null);
            }
            finally
            {
                PopTestDialogs(ui);
            }
        }

        [Fact]
        public void CoinFlyCallsBackOnlyOnceItHasLanded()
        {
            ZUIManager ui = Singleton<ZUIManager>.Instance;
            ZTableItem items = ZTableManager.Instance.GetItem();
            // The item table is loaded from group 0 only when empty, so the coin entry can be
            // found.
            if (items.entries.Count == 0)
            {
                ZTableManager.Instance.LoadOneTable("item",
                    Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>("Tables/0/item_0").text);
            }
            ZTableItem.Entry coin = items.entries.Find(e => e.GetSubType() == ZUserData.ItemType.COIN);
            GameObject layer = null;
            // A prompt layer is loaded only if none exists, and only one loaded here is destroyed
            // afterwards.
            if (Object.FindObjectOfType<ZCommonPromptLayer>() == null)
            {
                layer = ui.LoadPrefabToFront("Dialogs/Common_Prompt_Layer");
            }
            // A coin label under the UI manager gives the animation a target at a fixed screen
            // position.
            GameObject counter = new GameObject("UiTest_Coins");
            counter.AddComponent<Text>();
            counter.AddComponent<ZUserCoinLabel>();
            counter.transform.SetParent(ui.transform);
            counter.transform.position = new Vector3(300, 900, 0);
            try
            {
                bool landed = false;
                ui.GetEventComp().Send(FlyUserResourceAnim.Create(coin.Id, Vector3.zero, 10, () => landed = true));

                // 0.5 s appearing, 0.7 s flying, 0.1 s for the counter's effect: 1.3 s, 39 frames.
                PlayerLoopHost.RunFrames(38);
                // At 38 frames the callback has not run; two more frames, 40 in all, cover the
                // predicted 39 with one to spare.
                Assert.False(landed);
                PlayerLoopHost.RunFrames(2);
                Assert.True(landed);
            }
            finally
            {
                // Twenty more frames run before the target label and layer are destroyed.
                PlayerLoopHost.RunFrames(20);
                Object.Destroy(counter);
                if (layer != null)
                {
                    Object.Destroy(layer);
                }
                PlayerLoopHost.Step();
            }
        }
    }
}
