/*
 * Keeps a Text on the same object showing the user's level, either as a bare number or through the
 * localized template named by usedTid. Start writes the level if user data already exists, then
 * updates it on data-loaded and level-change events.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserLevelLabel : ZComponentBase
{
    UnityEngine.UI.Text _levelText;
    public string usedTid;

    private void Awake()
    {
        _levelText = GetComponent<UnityEngine.UI.Text>();
    }

    private void SetLevel(int level)
    {
        // Without a Text on this object, nothing is written.
        if (_levelText == null)
            return;
        string content = null;

        // if no tid, just display the number
        if(string.IsNullOrEmpty(usedTid))
        {
            content = level.ToString();
        }
        else
        {
            // The level is passed as the argument filled into the translated template.
            content = Singleton<ZLocalizationManager>.Instance.Translate(usedTid, level);
        }
        if (_levelText.text != content)
            _levelText.text = content;
    }

    private void Start()
    {
        // sometimes level label is behind main level label, so the event is dispatched before listener attached
        if (FennoDorRuntime.Instance != null && FennoDorRuntime.Instance.userData != null)
        {
            SetLevel(FennoDorRuntime.Instance.userData.GetLevel());
        }
        var ec = GetEventComp();
        ec.Listen<GameEvents.UserDataLoaded>(evt =>
        {
            SetLevel(FennoDorRuntime.Instance.userData.GetLevel());
        });
        ec.Listen<UserDataProps.Level>(e =>
        {
            SetLevel(e.level);
        });
    }
}
