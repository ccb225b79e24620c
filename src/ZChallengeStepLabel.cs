using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text label showing the weekly challenge's steps left, kept in step through StepLeft events.
/// It is also the target that challenge steps fly to.
/// </summary>
public class ZChallengeStepLabel : ZUserResLabel
{
    Text label;

    void Start()
    {
        label = GetComponent<Text>();
        if (label != null)
        {
            Init();
            GetEventComp().Listen<ChallengeProps.StepLeft>(evt =>
            {
                Sync(label, evt.step);
            });

            // Applies a value captured before Start ran, after the listener is attached.
            if (_hasInitValue)
            {
                Sync(label, _initValue);
            }
        }
    }
    protected override ZUserData.ItemType GetItemType()
    {
        return ZUserData.ItemType.CHALLENGE_STEP;
    }
}
