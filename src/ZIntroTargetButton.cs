/*
 * On Start, routes clicks from its Button and from an enabled ZSelectableUnit so that they send
 * IntroClickTarget with bindIntroSteps and the flag false.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ZIntroTargetButton : ZComponentBase
{
    public string[] bindIntroSteps;
    
	void Start ()
	{
		var btn = GetComponent<Button>();
		if(btn != null)
		{
			GetComponent<Button>().onClick.AddListener(OnClick);
		}
		var unit = GetComponent<ZSelectableUnit>();
		if(unit != null && unit.enabled)
		{
			// Replaces any callback already assigned.
			GetComponent<ZSelectableUnit>().clickCallback = OnClick;
		}
	}

	void OnClick()
	{
        GetEventComp().Send(GameEvents.IntroClickTarget.Create(bindIntroSteps, false));
	}
}
