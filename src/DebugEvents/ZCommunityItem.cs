/*
 * Shows one localized description with a go button that reports the item's community type back to
 * its owning dialog.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DebugEvents
{
    namespace community
    {
        public class ZCommunityItem : ZComponentBase
        {
            public Text textDesc;
            public Button btnGo;

            ECommunityType type;
            /// <summary>
            /// The listener captures the type argument, not the field, so the callback always
            /// receives the value passed to this call. A null callback makes the click do nothing.
            /// </summary>
            public void Init(string key, ECommunityType type, System.Action<ECommunityType> clickCallBack)
            {
                textDesc.ZSetLocalizeText(key);
                this.type = type;
                // Each Init call adds another listener, so calling Init twice fires the callback
                // twice per click.
                btnGo.onClick.AddListener(() =>
                {
                    if (clickCallBack != null)
                        clickCallBack(type);
                });
            }

            void OnDestroy()
            {
                btnGo.onClick.RemoveAllListeners();
            }
        }
    }
}
