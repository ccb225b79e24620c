/*
 * Shows or hides the tutorial hand each time the object is enabled; when shown, it waits half a
 * second, then plays the appear animation followed by the "hand" animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZGuideHand : ZComponentBase 
{
	public GameObject content;

	private bool show = false;

	private void Awake() 
	{

	}

	private void OnEnable() 
	{
		_UpdateUI();
	}

	private void _UpdateUI() 
	{
		if(show)
		{
			// Content is hidden first so the hand stays invisible during the half-second delay.
			content.SetActive(false);
			this.Delay(0.5f, () => {
				content.SetActive(show);	
				this.PlayObjectAnimation(content, "hand_appear", () => {
					this.PlayObjectAnimation(content, "hand");
				});
			});
		}
		else
		{
			content.SetActive(show);	
		}
	}	
}
