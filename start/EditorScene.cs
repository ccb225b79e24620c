// The host's part: what the level editor's scene holds, as Unity's scene file would. Built by
// start/ when its arguments name the "Editor" scene.
using TaldaVelEditor;
using UnityEngine;

public static class EditorScene
{
    /// Loads "Editor": the UI root as "Main" has it, and the level editor under it.
    public static void Load()
    {
        PlayerLoopHost.LoadScene("Editor", () => Editor(MainScene.UIRoot()));
    }

    /// The GameObject holding the level editor's dialog, with the area of the canvas that its
    /// board is fitted into.
    public static ZEditorEraseDialog Editor(GameObject canvas)
    {
        GameObject mapArea = new GameObject("MapArea", typeof(RectTransform));
        MainScene.Stretch(mapArea, canvas);
        ZEditorEraseDialog editor = new GameObject("ZEditorEraseDialog").AddComponent<ZEditorEraseDialog>();
        editor.mapArea = mapArea.GetComponent<RectTransform>();
        return editor;
    }
}
