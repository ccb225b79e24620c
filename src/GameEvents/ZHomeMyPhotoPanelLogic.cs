/*
 * Declares a ShowEnergyDialog event and a dialog that shows the player's energy and offers a
 * refill, either by using one "fill_energy" booster or by paying gems. UpdateUi sorts energy into
 * full, empty or partial and stores the result in _status; Update, UpdateButton and OnConfirm all
 * branch on that stored value. Init sets up the booster icon and its default selection. Confirm
 * and close actions run only after the dialog is popped, through the onClosed callback. It also
 * declares a query event about story-hidden UI elements and a user-data-loaded event.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

namespace GameEvents
{
	public class ShowEnergyDialog : FennoDorEventBase<ShowEnergyDialog>
	{
	}
}

public class ZMainEnergyDetailsDialog : FennoDorDialogBase
{
	private const string BOOSTER_ENERGY_ID = "fill_energy";
	
	private enum Status
	{
		energyFull             = 0,
		energyNonFullNonEmpty  = 1,
		energyEmpty            = 2
	}
		
	public Text title;
	public Image fullEnergyIcon;
	public Image nonFullNonEmptyEnergyIcon;
	public Image emptyEnergyIcon;

	public Text desc;
	public GameObject cdTimeGroup;
	public Text cdTime;

	public Text boosterEnergyCount;
	public Image boosterEnergyIcon;
	public Image boosterEnergyCheckIcon;

	public Text buttonText;
	public GameObject buttonBuyGroup;
	public Text buttonBuyText;
	public GameObject gemNode;

	private Status _status;
	private Sprite _boosterEnergyUnlockSprite;
	private Sprite _boosterEnergyResourceSprite;
	private bool _boosterEnergySelected;

	void Start()
	{
		FennoDorEventComponent ec = GetEventComp();

		// Any energy change reclassifies the state and redraws the dialog.
		ec.Listen<UserDataProps.Energy>((e) =>
		{
			OnEnergyChanged();
		});
	}

	private EnergyData energyData
	{
		// Read fresh on each access, so checks always see the current runtime energy.
		get { return Singleton<FennoDorRuntime>.Instance.userData.energyData; }
	}

	public void Init()
	{
		UpdateUi();
		InitBoosterEnergyUi();
		
		if (gemNode != null)
		{
			// If we're in the eraser game, gem button should be hidden
			gemNode.SetActive(Singleton<TaldaVel.ZEraseManager>.Instance.eraseController == null);
		}
	}

	public void OnCheckFullEnergy()
	{
		// With no boosters the toggle is refused: a tip is shown and the selection stays as it
		// was.
		if(Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetBoosterCount(BOOSTER_ENERGY_ID) == 0){
			FennoDorEventComponent ec = GetEventComp();
            ec.Send(PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_GET_RIFILL_ENERGY_BOOSTER")));
            return;
		}

		_boosterEnergySelected = !_boosterEnergySelected;
		boosterEnergyCheckIcon.enabled = _boosterEnergySelected;
		UpdateButton();
	}

	public void OnConfirm()
	{
		// Deferred until the dialog has closed.
		Action onClosed = () =>
		{
			// At full energy the button starts a game at the player's current level instead of
			// refilling.
			if (_status == Status.energyFull)
			{
				GetEventComp().Send(ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.userData.GetLevel()));
				return;
			}			

			// The booster count is read again at close time; a booster is spent only if one is
			// still owned and it is selected. Otherwise the gem price from config entry 1 is
			// charged, and energy is granted only if the payment succeeds.
			int num = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetBoosterCount(BOOSTER_ENERGY_ID);
			if (num != 0 && _boosterEnergySelected)
			{
				Singleton<FennoDorRuntime>.Instance.userData.m3UserData.CostBooster(BOOSTER_ENERGY_ID, 1);
				GiveUserFullEnergy();
			}
			else
			{
				int diamond = ZTableManager.Instance.GetGameConfigByID(1).RefillEnergyPrice;
				GetEventComp().Send(UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, diamond, (success) =>
				{
					if (success)
					{
						GiveUserFullEnergy();
					}
				}, "energy"));
			}	
		};
		
		Singleton<ZUIManager>.Instance.PopDialog(this, onClosed);
	}

	public override void OnClose()
	{
		Action onClosed = () =>
		{
			// Closing without confirming offers a rewarded video, but only when energy is empty,
			// an ad is available and the internet is reachable.
			if (energyData.hasEmptyEnergy)
			{
				var ec = GetEventComp();
				ec.Send(ZGA_CheckRvAvailability.Create(ZAdLogic.RvType.energy, available =>
				{
					var isInternetAvailable = Application.internetReachability != NetworkReachability.NotReachable;
					if (available && isInternetAvailable)
					{
						ec.Send(ZGA_TryShowRv.Create(ZAdLogic.RvType.energy, null));
					}
				}));
			}
		};
		
		Singleton<ZUIManager>.Instance.PopDialog(this, onClosed);
	}
	
	private void OnEnergyChanged()
	{
		UpdateUi();
	}

	private void UpdateUi()
	{
		// Full is tested first and zero next; any other value counts as partial, e.g. curValue 0
		// gives empty.
		if(energyData.hasFullEnergy)
		{
			_status = Status.energyFull;
			UpdateUiWhenFullEnergy();
		}
		else if(energyData.curValue == 0L)
		{
			_status = Status.energyEmpty;
			UpdateUiWhenEmptyEnergy();
		}
		else
		{
			_status = Status.energyNonFullNonEmpty;
			UpdateUiWhenNonEmptyNonFullEnergy();
		}
		// Runs last because the button reads the _status value set just above.
		UpdateButton();
	}

	private void UpdateUiWhenFullEnergy()
	{
		title.SetText("TID_UI_ENERGY_FULL");
		fullEnergyIcon.enabled = true;
		nonFullNonEmptyEnergyIcon.enabled = false;
		emptyEnergyIcon.enabled = false;
		desc.SetText("TID_UI_ENERGY_FULL_DESC");
	}
	
	private void UpdateUiWhenEmptyEnergy()
	{
		title.SetText("TID_UI_REFILL_ENERGY");
		fullEnergyIcon.enabled = false;
		nonFullNonEmptyEnergyIcon.enabled = false;
		emptyEnergyIcon.enabled = true;
		desc.SetText("TID_UI_REFILL_ENERGY_DESC");
	}
	
	private void UpdateUiWhenNonEmptyNonFullEnergy()
	{
		title.SetText("TID_UI_REFILL_ENERGY");
		fullEnergyIcon.enabled = false;
		nonFullNonEmptyEnergyIcon.enabled = true;
		emptyEnergyIcon.enabled = false;
		desc.SetText("TID_UI_REFILL_ENERGY_DESC");
	}

	void Update()
	{
		// Runs each frame: it hides the countdown at full energy, otherwise shows it and refreshes
		// its text. SetActive is called only when the state changes.
		if (_status == Status.energyFull)
		{
			if (cdTimeGroup.activeSelf)
			{
				cdTimeGroup.SetActive(false);
			}
		}
		else
		{
			if (!cdTimeGroup.activeSelf)
			{
				cdTimeGroup.SetActive(true);
			}
			ZEnergyTimeFormatUtils.UpdateHeartCdTime(cdTime);
		}
	}

	private void InitBoosterEnergyUi()
	{
		var num = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetBoosterCount(BOOSTER_ENERGY_ID);
		ZTableBooster.Entry entry = ZTableManager.Instance.GetBoosterByID(BOOSTER_ENERGY_ID);
		// Sprites are loaded once and cached. The booster starts selected whenever one is owned,
		// so by default the refill uses it before gems.
		if (num == 0)
		{
			boosterEnergyCount.enabled = false;
			if (_boosterEnergyUnlockSprite == null)
			{
				_boosterEnergyUnlockSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.UnlockResource, false);
			}
			boosterEnergyIcon.overrideSprite = _boosterEnergyUnlockSprite;
			_boosterEnergySelected = false;
		}
		else
		{
			boosterEnergyCount.enabled = true;
			boosterEnergyCount.text = num.ToString();
			if (_boosterEnergyResourceSprite == null)
			{
				_boosterEnergyResourceSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.Resource, false);
			}
			boosterEnergyIcon.overrideSprite = _boosterEnergyResourceSprite;
			_boosterEnergySelected = true;
		}
		boosterEnergyCheckIcon.enabled = _boosterEnergySelected;
	}

	private void UpdateButton()
	{
		// Three button states: "go" at full energy, "refill now" when a booster is owned and
		// selected, and otherwise the buy group showing the gem price.
		if (_status == Status.energyFull)
		{
			buttonText.enabled = true;
			buttonBuyGroup.SetActive(false);
			buttonText.SetText("TID_CODE_ENERGY_GO");
		}
		else
		{
			var num = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetBoosterCount(BOOSTER_ENERGY_ID);
			if (num != 0 && _boosterEnergySelected)
			{
				buttonText.enabled = true;
				buttonBuyGroup.SetActive(false);
				buttonText.SetText("TID_CODE_RIFILL_NOW");
			}
			else
			{
				buttonText.enabled = false;
				buttonBuyGroup.SetActive(true);
				buttonBuyText.text = ZTableManager.Instance.GetGameConfigByID(1).RefillEnergyPrice.ToString();
			}
		}
	}

	private void GiveUserFullEnergy()
	{
		var maxEnergy = ZTableManager.Instance.GetGameConfigByID(1).MaxEnergy;
		var currentEnergy = (int)Singleton<FennoDorRuntime>.Instance.userData.energyData.curValue;
		// Adds only the missing amount, e.g. max 5 and current 2 add 3.
		var addNum = maxEnergy - currentEnergy;

		GetEventComp().Send(
			UserAddItemWithAnim.Create(ZUserData.ItemType.ENERGY, addNum, BOOSTER_ENERGY_ID, Vector3.zero));
	}
}

namespace GameEvents
{
	public class IsUIElementsHiddenByStory : FennoDorEventBase<IsUIElementsHiddenByStory>
	{
		public Action<bool> callback;

		public static IsUIElementsHiddenByStory Create(Action<bool> callback)
		{
			var e = FennoDorEventBase<IsUIElementsHiddenByStory>.Create();
			e.callback = callback;
			return e;
		}
	}

	public class UserDataLoaded : FennoDorEventBase<UserDataLoaded>
	{
	}
}
