/*
 * Builds a community dialog whose three items each open one external community page when their go
 * button is pressed. Start sets the localized title, wires the close button and initializes the
 * items in slot order, all sharing one callback. onClickGo then maps the clicked item's type to a
 * page and opens its link with Application.OpenURL.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace DebugEvents
{
    namespace community
    {
        public class ZCommunityDialog : FennoDorDialogBase
        {
            public Text textTitle;
            public Button btnClose;

            /// <summary>
            /// Must hold exactly three items, assigned in the inspector. Slot order decides which
            /// page each item opens.
            /// </summary>
            public List<ZCommunityItem> items = new List<ZCommunityItem>();
            void Start()
            {
                textTitle.ZSetLocalizeText("TID_UI_COMMUNITY");
                btnClose.onClick.AddListener(OnClose);
                // Count - 1 == 2 holds only for a count of three. With 3 items, 3 - 1 = 2 passes;
                // with 4 items, 4 - 1 = 3 falls to the error log and leaves every item
                // uninitialized.
                if (items.Count - 1 == 2)
                {
                    items[0].Init("TID_UI_COMMUNITY_FB_DESC", ECommunityType.Facebook, onClickGo);
                    items[1].Init("TID_UI_COMMUNITY_TWITTER_DESC", ECommunityType.Twitter, onClickGo);
                    items[2].Init("TID_UI_COMMUNITY_INS_DESC", ECommunityType.Instagra, onClickGo);
                }
                else
                {
                    Debug.LogError("ZCommunityItem count is error");
                }

            }

            /// <summary>
            /// Listeners are added in Start, which runs once, so they are removed only when the
            /// dialog is destroyed.
            /// </summary>
            void OnDestroy()
            {
                btnClose.onClick.RemoveAllListeners();
            }

            void onClickGo(ECommunityType type)
            {
                switch (type)
                {
                    case ECommunityType.Facebook:
                        Debug.Log("onClickGo Facebook");
                        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
                        break;
                    case ECommunityType.Instagra:
                        Debug.Log("onClickGo Instagra");
                        Application.OpenURL("https://www.instagram.com/examplegame.page/");
                        break;
                    case ECommunityType.Twitter:
                        Debug.Log("onClickGo Twitter");
                        Application.OpenURL("https://twitter.com/ExampleGamePage");

                        break;
                }
            }
        }
    }
}
