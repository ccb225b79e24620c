/*
 * Festival currency label on a Text. UpdateTextUi calls Init and subscribes to FestivalCurrency
 * changes, which sync the balance for currencyType. It also shows the stored start value if one
 * exists. Start runs it once, and a FestivalStateUpdated event runs it again only while _isInit is
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserFestivalCurrencyLabel : ZUserResLabel
{
	private Text label;
	private bool _isInit;
    private string currencyType;

    /// <summary>
    /// The value is read each time a change event fires, not captured when the listener is added.
    /// </summary>
    public void SetCurrencyType(string type)
    {
        currencyType = type;
    }

    private void Start()
	{
		label = GetComponent<Text>();

        UpdateTextUi();

		var evtComp = GetEventComp ();
		evtComp.Listen<GameEvents.FestivalStateUpdated> (delegate(GameEvents.FestivalStateUpdated e) {
			if (!_isInit)
			{
				UpdateTextUi ();
			}
		});
	}

	public void UpdateTextUi()
	{
		if (label != null)
		{
			Init();
			FennoDorEventComponent evtComp = GetEventComp();
			_isInit = true;
			evtComp.Listen<UserDataProps.FestivalCurrency>(evt =>
			{
                long currentValue = Singleton<FennoDorRuntime>.Instance.UserData.GetFestivalCurrencys(currencyType);
                Sync(label, currentValue);
			});
			if (_hasInitValue)
			{
				Sync(label, _initValue);
			}
		}
	}

	protected override ZUserData.ItemType GetItemType ()
	{
		return ZUserData.ItemType.FESTIVAL_CURRENCY;
	}

	public override void OnRunLabelSyncAnim ()
	{
		base.OnRunLabelSyncAnim ();
	}
}
