using System;
using System.Collections.Generic;
using System.Linq;
using TaldaVel;
using TaldaVelEditor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The level editor, a scene of its own (start/EditorScene.cs). Its scene would replace the
    /// world's, so the test puts the editor's GameObject, as that scene holds it, beside the home
    /// screen, and takes away afterwards what the editor's start added to the world.
    [Collection("World")]
    public class LevelEditorTests : IDisposable
    {
        readonly List<string> _errors = new List<string>();
        readonly Application.LogCallback _onLog;
        readonly List<GameObject> _roots;
        readonly ZEditorEraseDialog _editor;

        public LevelEditorTests(GameWorld world)
        {
            Assert.True(world.booted);
            _onLog = Player.CollectErrors(_errors);
            _roots = PlayerLoopHost.RootObjects().ToList();
            _editor = EditorScene.Editor(_roots.First(r => r.name == "Canvas"));
        }

        /// The editor's start hooked its error log onto the application, switched the music off and
        /// added its own logics and board; they go with it. The singletons it made first stay, as
        /// the world's own.
        public void Dispose()
        {
            Application.logMessageReceived -= (Application.LogCallback)Delegate.CreateDelegate(typeof(Application.LogCallback), _editor, "HandleException");
            Singleton<ZAudioManager>.Instance.MusicSetting(Singleton<FennoDorSettings>.Instance.musicEnabled);
            UnityEngine.Object.Destroy(_editor.mapArea.gameObject);
            foreach (GameObject root in PlayerLoopHost.RootObjects().Except(_roots).ToList())
            {
                if (root == _editor.gameObject || root.GetComponent<ZLogicBase>() != null || root.GetComponent<ZEraseMapBoard>() != null)
                {
                    UnityEngine.Object.Destroy(root);
                }
            }
            PlayerLoopHost.Step();
            Application.logMessageReceived -= _onLog;
        }

        [Fact]
        public void TheEditorLoadsAShippedLevelAndSavesItAsTheFileHoldsIt()
        {
            PlayerLoopHost.Step();

            // What the editor's load button does with the file it is given.
            string file = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>("Levels/level_003", true).text;
            ZEraseMapData map = new ZEraseMapData();
            JsonUtility.FromJsonOverwrite(file, map);
            _editor.Load(map);
            PlayerLoopHost.Step();

            // The shipped file is in the shape the editor saves, so saving it again changes nothing.
            Assert.Equal(file, JsonUtility.ToJson(_editor.Save(), true));

            // A hole (EMPTY, as the game reads it) mid-board is saved as a hole again.
            map = new ZEraseMapData();
            JsonUtility.FromJsonOverwrite(file, map);
            map.layers[0].elements[27] = ZElementName.EMPTY.ToString();
            string holed = JsonUtility.ToJson(map, true);
            _editor.Load(map);
            PlayerLoopHost.Step();
            Assert.Equal(holed, JsonUtility.ToJson(_editor.Save(), true));
            Assert.Empty(_errors);
        }
    }
}
