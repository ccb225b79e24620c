/*
 * Plays the audio entry whose id is the int value of type whenever the Button on the same object
 * is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ZPlaySound : MonoBehaviour
{
	public ButtonSound type = ButtonSound.Button;
	private void Awake()
	{
		var btn = GetComponent<Button>();
		btn.onClick.AddListener(() =>
		{
			PlaySound();
		});
	}

	public void PlaySound()
	{
		Singleton<ZAudioManager>.Instance.PlayAudio((int)type);
	}
}
