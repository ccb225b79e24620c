/*
 * Help dialog whose Start fills two texts from localization keys, then enables the
 * VerticalLayoutGroup to lay them out.
 */
using UnityEngine;
using UnityEngine.UI;
public class ZMainBeautyHelpDialog : FennoDorDialogBase
{
	public GameObject contentRoot;
	public Text txt1;
	public Text txt2;

	public void Start()
	{
		ZLocalizeLabel.SetText(this.txt1, "TID_UI_STYLE_POINTS_HELP_CONTENT");
		ZLocalizeLabel.SetText(this.txt2, "TID_UI_WEALTH_HELP_CONTENT");
		contentRoot.GetComponent<VerticalLayoutGroup>().enabled = true;
	}
}
