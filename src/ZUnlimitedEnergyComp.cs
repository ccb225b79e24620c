/*
 * On each energy event it shows or hides target by whether the user has unlimited energy;
 * activeWhenUnlimited picks which state shows it.
 */
using UnityEngine;

public class ZUnlimitedEnergyComp : ZComponentBase
{
    public GameObject target;
    public bool activeWhenUnlimited;

    private void Start()
    {
        var ec = GetEventComp();
        ec.Listen<UserDataProps.Energy>(e =>
        {
            // Ignores events once target is destroyed or unset.
            if (target == null)
                return;

            bool unlimied = FennoDorRuntime.Instance.userData.energyData.hasUnlimitedEnergy;
            if (activeWhenUnlimited)
            {
                target.SetActive(unlimied);
            }
            else
            {
                target.SetActive(!unlimied);
            }
        });
    }
}
