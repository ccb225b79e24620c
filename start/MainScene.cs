// The host's part: what the "Main" scene holds, as Unity's scene file would. Built by start/ and by
// the tests' world alike.
using UnityEngine;

public static class MainScene
{
    /// Loads "Main": the UI root (a screen-sized Canvas, the UI manager under it with its two mask
    /// layers) and the GameObject holding FennoDorRuntime.
    public static void Load()
    {
        PlayerLoopHost.LoadScene("Main", () =>
        {
            UIRoot();
            new GameObject("FennoDorRuntime").AddComponent<FennoDorRuntime>();
        });
    }

    /// The UI root: a screen-sized Canvas, the UI manager under it with its two mask layers.
    public static GameObject UIRoot()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        GameObject manager = new GameObject("UIManager", typeof(RectTransform));
        Stretch(manager, canvas);
        manager.SetActive(false);
        ZUIManager ui = manager.AddComponent<ZUIManager>();
        ui.maskLayer = new GameObject("MaskLayer", typeof(RectTransform));
        Stretch(ui.maskLayer, manager);
        ui.transMaskLayer = new GameObject("TransMaskLayer", typeof(RectTransform));
        Stretch(ui.transMaskLayer, manager);
        manager.SetActive(true);
        return canvas;
    }

    public static void Stretch(GameObject child, GameObject parent)
    {
        RectTransform rect = child.GetComponent<RectTransform>();
        rect.SetParent(parent.transform, false);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
    }
}
