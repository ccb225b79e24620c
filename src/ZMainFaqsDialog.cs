/*
 * Overlays a native web view on the dialog's area. Start turns the RectTransform's canvas-relative
 * size and offset into screen-pixel insets and begins loading; the view is shown only after the
 * appear animation ends, hidden on close and on pause, and shown again on resume.
 */
using System;
using UnityEngine;

public class ZMainFaqsDialog : FennoDorDialogBase
{
	private UniWebView webView;
	public RectTransform rectWebView;
	private bool _isHide = false;

	void Start()
	{
		var parentCanvas = GameUtils.FindParentType<Canvas>(Singleton<ZUIManager>.Instance.transform);
		var rtParentCanvas = parentCanvas.gameObject.GetComponent<RectTransform>();
		int screenWidth = UniWebViewHelper.screenWidth;
		int screenHeight = UniWebViewHelper.screenHeight;
		// Canvas-relative size is scaled to pixels, e.g. an 800-wide rect on a 1000-wide canvas
		// with a 2000-pixel screen gives 1600, leaving a 200-pixel inset on each side.
		var uiWidth = (rectWebView.rect.width * 1.0) / rtParentCanvas.rect.width * screenWidth;
		var uiHeight = (rectWebView.rect.height * 1.0) / rtParentCanvas.rect.height * screenHeight;
		// The vertical shift moves one inset up and the other down by the same
		// amount.
		var offsetY = (int)((rectWebView.localPosition.y / rtParentCanvas.rect.height) * screenHeight);
		var offsetLeft = (int)((screenWidth - uiWidth) / 2);
		var offsetBottom = (int)((screenHeight - uiHeight) / 2);
		webView = rectWebView.GetComponent<UniWebView>();
		webView.insets = new UniWebViewEdgeInsets(offsetBottom - offsetY, offsetLeft, offsetBottom + offsetY, offsetLeft);
		webView.zoomEnable = true;
		webView.SetShowSpinnerWhenLoading(false);
		webView.SetUseWideViewPort(true);
		// The page is chosen by the current language code in lower case.
		webView.url = "https://faq-res.example/home/faq/FAQ_" + Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower() + ".html";
		webView.OnReceivedKeyCode += OnReceivedKeyCode;
		webView.Load();
	}
	protected override void OnAppearFinished()
	{
		webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}

	public override void OnClose()
	{
		webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
		Singleton<ZUIManager>.Instance.PopDialog(this);
	}

	void OnReceivedKeyCode(UniWebView wv, int keyCode)
	{
		// Key code 4 from the web view is routed to the dialog's back-key handling.
		if (keyCode == 4)
		{
			OnBackKey();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
		}
		else
		{
			webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
		}
	}
}
