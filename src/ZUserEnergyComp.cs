using UnityEngine.UI;

/// <summary>
/// The energy counter, where energy and unlimited energy fly to; ZCommonPromptLayer finds it as a fly target.
/// It shows the energy held and the time to the next point, or the time left of unlimited energy,
/// and its button opens the energy dialog.
/// </summary>
public class ZUserEnergyComp : ZUserResourceTarget
{
    public Text count;
    public Text time;

    void Update()
    {
        EnergyData data = Singleton<FennoDorRuntime>.Instance.userData.energyData;
        count.text = data.curValue.ToString();
        if (data.hasUnlimitedEnergy)
        {
            ZEnergyTimeFormatUtils.UpdateUnlimitedRemainTime(time);
        }
        else if (data.hasFullEnergy)
        {
            // A full counter has no next point to wait for.
            time.text = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_ENERGY_FULL");
        }
        else
        {
            ZEnergyTimeFormatUtils.UpdateHeartCdTime(time);
        }
    }

    public void OnEnergy()
    {
        GetEventComp().Send<GameEvents.ShowEnergyDialog>();
    }
}
