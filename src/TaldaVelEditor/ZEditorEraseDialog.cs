/*
 * Runs an in-game level editor for a tile-based erase puzzle. An immediate-mode GUI drawn in OnGUI
 * edits map size, game mode, targets, layered cell contents, wormholes, drop generators and weight
 * tables, and board touch events are routed through OnTouch into the map controller. Editor state
 * lives in string fields bound to text boxes and in GuiList menus. Save turns all of it, plus the
 * controller's cells, into a ZEraseMapData, and Load does the reverse after Clear. That data goes
 * to JSON files, to a play-test started by event, and to coroutine-driven AI simulations. Start
 * must run first, because OnGUI draws nothing until it sets _inited.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.IO;
using Crosstales.FB;
using System;
using System.Diagnostics;
using TaldaVel;
using Debug = UnityEngine.Debug;

namespace TaldaVelEditor
{
    /// <summary>
    /// Holds every piece of editor state; nothing reaches a file or the game until Save is called
    /// from a file button, the play button or the AI tab.
    /// </summary>
    public class ZEditorEraseDialog : FennoDorDialogBase
    {
        /// <summary>
        /// Owns the editable board drawn into mapArea; it is created in InitMap during Start, so
        /// any method that uses it must run after Start.
        /// </summary>
        private ZEditorEraseMapController _mapController;
        /// <summary>
        /// Edit shows the board and the full editing GUI; Play hides the board in SetMode, and
        /// OnGUI then draws only the return and auto-play buttons.
        /// </summary>
        private EditorMode _mode;
        /// <summary>
        /// Bot built once in Start and re-initialised from the live erase flow on every AIMove
        /// call.
        /// </summary>
        private ZBotAI _ai;
        /// <summary>
        /// Set at the end of Start; OnGUI draws nothing before then, because the menus and
        /// _mapController it reads are still null.
        /// </summary>
        private bool _inited = false;
        /// <summary>
        /// Vertical shift changed by the up and down buttons; OnTouch subtracts it from incoming
        /// coordinates, and Clear resets it to zero.
        /// </summary>
        private ZCoordinate _mapOffset;
        /// <summary>
        /// Rect that the map controller draws the board into; it is passed to
        /// ZEditorEraseMapController in InitMap.
        /// </summary>
        public RectTransform mapArea;
        /// <summary>
        /// Assigned to GUI.skin at the start of every OnGUI pass.
        /// </summary>
        public GUISkin uiSkin;

        #region Files

        /// <summary>
        /// Folder under Unity's persistent data path; the string is rebuilt on every read.
        /// </summary>
        public static string TEMP_MAP
        {
            get
            {
                return Application.persistentDataPath + "/erase_maps";
            }
        }

        /// <summary>
        /// _fileName and _filePath name the currently open file; while either is empty, the save
        /// button asks for a path first. Load and the first save set them, and save-as leaves them
        /// unchanged.
        /// </summary>
        private string _fileName;
        private string _filePath;

        /// <summary>
        /// Tabs of the right-hand panel, switched in EditUI.
        /// </summary>
        public enum Editor
        {
            Basic = 0,
            Drops,
            AI,
        }

        /// <summary>
        /// Sub-tabs of the drops tab: per-generator weights, or the single magic box weight table.
        /// </summary>
        public enum DropMenu
        {
            GenPos = 0,
            MagicBox,
        }

        /// <summary>
        /// Edit is value 0 and so the default of _mode, which means the editor starts in edit mode.
        /// </summary>
        public enum EditorMode
        {
            Edit = 0,
            Play,
        }

        /// <summary>
        /// Selects which weight table the weight layer edits and paints; each value pairs one
        /// EditorItemBooster with one weight config in ZEraseMapData.
        /// </summary>
        public enum WeightMenu
        {
            Booster = 0,
            Cell,
            Collection,
        }
        
        /// <summary>
        /// Each GuiList pairs display names with ids and keeps a currentIndex; GUI toolbars write
        /// that index, and OnTouch reads the chosen id through GetId.
        /// </summary>
        private GuiList<Editor> _mainMenu;
        private GuiList<DropMenu> _dropMenu;
        private GuiList<Editor_Layer> _layerMenu;
        private GuiList<ZElementName> _sandLayerMenu;
        private GuiList<ZElementName> _jellyLayerMenu;
        private GuiList<ZElementName> _woodLayerMenu;
        private GuiList<WeightMenu> _weightLayerMenu;
        /// <summary>
        /// The three EditorItemBooster objects hold the text of three weights plus the slot index
        /// to paint; Save parses the weight text with int.Parse.
        /// </summary>
        private EditorItemBooster _itemBoosterMenu;
        private EditorItemBooster _cellWeightMenu;
        private EditorItemBooster _collectionWeightMenu;
        /// <summary>
        /// Element menus are built by ZEditorUIBuilder during field initialisation, before Start
        /// runs; the remaining layer menus are created in InitLayerMenu.
        /// </summary>
        private GuiList<Editor_Element_Group> _objectGroupMenu = ZEditorUIBuilder.BuildObjectMenu();

        private GuiList<ZElementName> _objectCellMenu = ZEditorUIBuilder.BuildObjectCellMenu();
        private GuiList<ZElementName> _objectNormalMenu = ZEditorUIBuilder.BuildObjectNormalMenu();
        private GuiList<ZElementName> _objectBoosterMenu = ZEditorUIBuilder.BuildObjectBoosterMenu();
        private GuiList<ZElementName> _objectEnergyBombMenu = ZEditorUIBuilder.BuildObjectEnergyBombMenu();
        private GuiList<ZElementName> _objectCollectionMenu = ZEditorUIBuilder.BuildObjectCollectionMenu();
        private GuiList<ZElementName> _objectStoneMenu = ZEditorUIBuilder.BuildObjectStoneMenu();
        private GuiList<ZElementName> _objectStatueMenu = ZEditorUIBuilder.BuildObjectStatueMenu();
        private GuiList<ZElementName> _objectBulbMenu = ZEditorUIBuilder.BuildObjectBulbMenu();
        private GuiList<ZElementName> _objectHanoiMenu = ZEditorUIBuilder.BuildObjectHanoiMenu();
        private GuiList<ZElementName> _objectRainbowCakeMenu = ZEditorUIBuilder.BuildObjectRainbowCakeMenu();
        private GuiList<ZElementName> _objectGiftBoxMenu = ZEditorUIBuilder.BuildObjectGiftBoxMenu();
        private GuiList<ZElementName> _objectJamBagMenu = ZEditorUIBuilder.BuildObjectJamBagMenu();
        private GuiList<ZElementName> _objectOtherMenu = ZEditorUIBuilder.BuildObjectOtherMenu();
        private GuiList<ZElementName> _cirrusLayerMenu = ZEditorUIBuilder.BuildCirrusMenu();
        private GuiList<ZElementName> _iceLayerMenu = ZEditorUIBuilder.BuildIceMenu();
        private GuiList<ZElementName> _bubbleLayerMenu = ZEditorUIBuilder.BuildBubbleMenu();
        private GuiList<Editor_Other_Layer> _otherLayerMenu;

        /// <summary>
        /// While true, each EraseWaitForInput event makes the bot play the next move; it is toggled
        /// in play mode and reset by Clear.
        /// </summary>
        private bool _autoPlay = false;

        /// <summary>
        /// Actions of the Other layer: set or remove a generator, a collection generator or a
        /// collect point at the touched cell.
        /// </summary>
        public enum Editor_Other_Layer
        {
            Gen = 0,
            RemoveGen,
            CollectionGen,
            RemoveCollectionGen,
            CollectPoint,
            RemoveCollectPoint,
        }

        #endregion

        #region Generate

        /// <summary>
        /// Number of drop generators. It fixes the first dimension of _dropConfigs, the number of
        /// creators Save writes, and the number of buttons in DropPointList.
        /// </summary>
        private const int Default_Drop_COUNT = 10;
        /// <summary>
        /// Indexed [generator, drop type]; weights stay as strings bound to text fields and are
        /// parsed only when saving.
        /// </summary>
        private DropCfgItem[,] _dropConfigs;
        /// <summary>
        /// Weight table for the magic box contents, one entry per type returned by
        /// BuildMagicBoxDropCfg.
        /// </summary>
        private DropCfgItem[] _magicBoxDropConfig;

        #endregion

        #region Answer

        /// <summary>
        /// While true, OnGUI draws the tip window and OnTouch ignores board input.
        /// </summary>
        private bool _showTip = false;    
        
        /// <summary>
        /// Receives true for OK and false for NO; when null, the buttons only close the window.
        /// </summary>
        private System.Action<bool> _tipCallback;

        #endregion

        #region AI Performance

        /// <summary>
        /// Step-count mode runs _runMovingCount simulations with the level limit overridden by
        /// _runMovingLimit. AIInfo then reports moves or time used instead of the average left.
        /// </summary>
        private bool _runMoving = false;
        private int _runMovingCount = 100;
        private int _runMovingLimit = 1000;
        /// <summary>
        /// Minimum, maximum and average of moves or time used; AIInfo recomputes them on every draw
        /// from _aiLeftMoveList.
        /// </summary>
        private float _runMovingMin = 0;
        private float _runMovingMax = 0;
        private float _runMovingAve = 0;

        #endregion

        #region 单元测试

        /// <summary>
        /// Folder scanned for *.unit files; AIInfo fills it lazily from PlayerPrefs.
        /// </summary>
        private string _unitTestPath = string.Empty;
        /// <summary>
        /// _unitCount is the number of files found and _unitPassed how many of them pass; failing
        /// descriptions collect in _unitUnPassedMsg, one per line.
        /// </summary>
        private int _unitCount = 0;
        private int _unitPassed = 0;
        private string _unitUnPassedMsg = string.Empty;

        #endregion

        #region 道具预设

        /// <summary>
        /// Three pre-game item flags; index i maps to the i-th id string in GetUsedItems.
        /// </summary>
        bool[] _levelItems = new bool[3];

        #endregion

        #region 传送门

        /// <summary>
        /// _isEditingWormHole opens the numbered button list. _selectedWormHole 0 means delete
        /// mode, and 1 to 20 select the slot at that value minus one.
        /// </summary>
        private bool _isEditingWormHole = false;
        private int _selectedWormHole = 1;
        private const int Default_WormHole_COUNT = 20;
        /// <summary>
        /// 0 edits the start of a pair and 1 the end, matching the two names in _wormHoleOperNames
        /// and the second index of wormHoles.
        /// </summary>
        private int _wormHoleOperation = 0;
        private string[] _wormHoleOperNames = new string[] { "起点", "终点" };
        /// <summary>
        /// [slot, 0] is the start and [slot, 1] the end. Clear fills every slot with
        /// ZCoordinate.invalid, and Save writes only pairs whose ends both lie inside the map and
        /// differ from each other.
        /// </summary>
        private ZCoordinate[,] wormHoles = new ZCoordinate[Default_WormHole_COUNT, 2];

        #endregion

        #region 掉落

        /// <summary>
        /// isEditingDrop shows the generator picker instead of the weight list. _selectedDropIndex
        /// picks both the row of _dropConfigs that GenPosDropInfo edits and the generator index the
        /// Other layer paints.
        /// </summary>
        bool isEditingDrop = false;
        int _selectedDropIndex = 0;

        #endregion

        #region 地图

        /// <summary>
        /// Map size and limit stay as text while typing; Save and MapSize parse them with
        /// int.Parse, which throws on non-numeric text.
        /// </summary>
        private string _map_width = 11.ToString();
        private string _map_height = 9.ToString();
        /// <summary>
        /// True for move-limited levels, false for time-limited ones; both modes share _map_limit.
        /// </summary>
        private bool _moveMode = true;
        private string _map_limit = 20.ToString();
        /// <summary>
        /// Shared by both drop weight lists, so switching sub-tabs keeps the same scroll offset.
        /// </summary>
        private Vector2 scrollPosition = Vector2.zero;

        #endregion

        #region AI

        /// <summary>
        /// Number of simulations in normal mode, editable in AIInfo; text that does not parse keeps
        /// the previous value.
        /// </summary>
        private int _aiSimCount = 20;
        private GUIStyle _redStyle;
        /// <summary>
        /// Created on first access and then cached; used to draw _inputError in red.
        /// </summary>
        private GUIStyle redStyle
        {
            get
            {
                if (_redStyle == null)
                {
                    _redStyle = new GUIStyle();
                    _redStyle.normal.textColor = Color.red;
                }
                return _redStyle;
            }
        }

        #endregion

        #region 收集目标
        
        /// <summary>
        /// Normal targets carry a typed count, while special targets get their counts from the map
        /// at save time.
        /// </summary>
        private GuiList<ZLvTarget> _normalTarget = ZEditorUIBuilder.BuildNormalTarget();
        private GuiList<ZLvTarget> _specialTarget = ZEditorUIBuilder.BuildSpecialTarget();
        /// <summary>
        /// The bread target is kept outside both lists and is not counted against MaxTarget in
        /// GameTarget.
        /// </summary>
        private GuiList<ZLvTarget>.Item _breadTarget = new GuiList<ZLvTarget>.Item();

        /// <summary>
        /// Upper bound on targets switched on through TargetToggle; normal, collection and special
        /// targets share one counter per draw.
        /// </summary>
        const int MaxTarget = 2;

        string _tipStr = string.Empty;

        /// <summary>
        /// Text of the jam bag drop limit, edited with the jam bag element group and written by
        /// Save as an int.
        /// </summary>
        string _jamBagCountLimit = "-1";

        /// <summary>
        /// Group switches in the target panel. Turning the normal group off deselects every normal
        /// target, and the collection flag decides whether Save writes a collection target.
        /// </summary>
        private bool _normalTargetGroup = true;
        private bool _collectionTargetGroup = true;

        #endregion

        /// <summary>
        /// Text fields and three kind flags for the collection target; created in
        /// InitCollectionTarget.
        /// </summary>
        private EditorCollectionTarget _collectionTarget;

        /// <summary>
        /// Order matters here. Tables are loaded and the logic components spawned before InitUI
        /// registers listeners and InitMap builds the board, and _inited is set only after both
        /// exist.
        /// </summary>
        void Start()
        {
            _ai = new ZBotAI(false);
            ZTableManager.Instance.LoadTables("Tables/0");
            List<Type> objList = new List<Type>
            {
                typeof(ZAudioLogic),
                typeof(ZEraseLogic),
            };
            // Each type in the list gets its own GameObject, named after the type, with that type
            // added as a component.
            foreach (Type t in objList)
            {
                GameObject go = new GameObject(t.Name);
                go.AddComponent(t);
            }
            Singleton<ZAudioManager>.Instance.MusicSetting(false);
            InitUI();
            InitMap();
            _inited = true;
            // From here on, every logged exception goes to HandleException.
            Application.logMessageReceived += HandleException;
        }

        /// <summary>
        /// Only exceptions are acted on. The previous error.log in the data folder is deleted, the
        /// message and stack trace are written as UTF-8, and the file is opened with the system
        /// open command, so the file always holds just the newest exception.
        /// </summary>
        private void HandleException(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                string error = Application.dataPath + "/error.log";

                if (File.Exists(error))
                {
                    File.Delete(error);
                }

                File.WriteAllText(error, condition + "\n" + stackTrace, Encoding.UTF8);
                Process.Start("open", error);
            }
        }

        /// <summary>
        /// Builds the controller on mapArea and fills a default map; called once from Start, while
        /// the new button calls InitMap and FillDefaultMap on the existing controller.
        /// </summary>
        private void InitMap()
        {
            _mapController = new ZEditorEraseMapController(mapArea);
            _mapController.FillDefaultMap();
        }

        /// <summary>
        /// Starts a play-test: open dialogs are cleared, default game music is preloaded, and an
        /// EraseStartGame editor event carries the saved map and the pre-game item ids. MainMenu
        /// calls it after SetMode(Play).
        /// </summary>
        void PlayGame(ZEraseMapData data, string[] usedItems)
        {
            Singleton<ZUIManager>.Instance.ClearDialogs();
            Singleton<ZAudioManager>.Instance.PreloadDefaultMusic(WhereAudioPlay.Game);
            GetEventComp().Send(GameEvents.EraseStartGame.CreateEditor(0, data, usedItems));
        }

        /// <summary>
        /// Ends a play-test by clearing dialogs, stopping audio and sending EraseEndGame; callers
        /// switch to Edit mode first so the board is visible again.
        /// </summary>
        void ReturnEdit()
        {
            Singleton<ZUIManager>.Instance.ClearDialogs();
            Singleton<ZAudioManager>.Instance.StopAudios();
            GetEventComp().Send(GameEvents.EraseEndGame.Create());
        }

        /// <summary>
        /// Plays one bot move in the running game. It does nothing unless an erase controller
        /// exists and is waiting for input, or when the bot returns no move. A SWAP swaps coFrom
        /// with coTo; any other move type taps coFrom. While _autoPlay is on, each move leads to
        /// the next input wait and so to the next call.
        /// </summary>
        private void AIMove()
        {
            ZEraseMapController m = Singleton<ZEraseManager>.Instance.eraseController;
            if (m == null || !m.isWaitingForInput)
                return;
            _ai.Init(m.eraseFlow);
            ZBotAI.AIMove move = _ai.GetMove();
            if (move == null)
                return;
            if (move.type == ZBotAI.AIMoveType.SWAP)
            {
                m.Swap(move.coFrom, move.coTo);
            }
            else
            {
                m.Tap(move.coFrom);
            }
        }

        private bool _isRunningAI = false;
        private int _aiWinCount = 0;
        private List<float> _aiLeftMoveList;
        private float _autoShuffCount = 0;
        private float _aiSimProcess = 0;
        private ZMapMode _aiMode = ZMapMode.MOVE;
        private string _inputError = null;

        /// <summary>
        /// Resets the win counter and starts AIProcess; the caller sets _isRunningAI, and the
        /// coroutine clears it when it finishes.
        /// </summary>
        void RunAiSim(ZEraseMapData mapData, string[] boosters)
        {
            _aiWinCount = 0;
            StartCoroutine(AIProcess(mapData, boosters));
        }

        /// <summary>
        /// Runs one ZBotTask per frame, yielding between tasks so the GUI can redraw progress. In
        /// step-count mode the run count and the map limit come from the _runMoving fields; the
        /// limit is written into the mapData passed in, which AIInfo builds fresh from Save. Only
        /// successful runs add their remaining moves or time to _aiLeftMoveList.
        /// </summary>
        System.Collections.IEnumerator AIProcess(ZEraseMapData mapData, string[] boosters)
        {
            int runTimes = _aiSimCount;
            if (_runMoving)
            {
                runTimes = _runMovingCount;
                mapData.limit = _runMovingLimit;
            }
            _aiLeftMoveList = new List<float>(runTimes);
            _aiMode = mapData.mode;
            int shuffCountTotal = 0;
            for (int i = 0; i < runTimes; i++)
            {
                ZBotTask aiTask = new ZBotTask(mapData, boosters, _runMoving);
                aiTask.Run();
                // Progress fraction after this run; for example, 5 of 20 runs gives 0.25.
                _aiSimProcess = (i + 1) * 1f / runTimes;
                shuffCountTotal += aiTask.shuffCount;
                if (aiTask.isSuccess)
                {
                    _aiWinCount++;
                    _aiLeftMoveList.Add(aiTask.leftMoveOrTime);
                }
                yield return null;
            }
            // Average number of shuffles over all runs, successful or not; with zero runs the
            // float division gives NaN.
            _autoShuffCount = shuffCountTotal * 1.0f / runTimes;
            _isRunningAI = false;
        }

        #region Tools

        /// <summary>
        /// Switches the mode and keeps the edit board active only in Edit mode.
        /// </summary>
        public void SetMode(EditorMode mode)
        {
            _mode = mode;
            _mapController.eraseMapBoard.gameObject.SetActive(_mode == EditorMode.Edit);
        }

        /// <summary>
        /// Resets the editor fields to their defaults: an 11 by 9 map, move mode with limit 20,
        /// auto play off, fresh weight menus and targets, every wormhole slot invalid, no pre-game
        /// items and rebuilt drop tables. The board itself is not touched; the new button
        /// reinitialises it separately, and Load overwrites it.
        /// </summary>
        public void Clear()
        {
            _mapOffset = ZCoordinate.zero;
            _map_width = 11.ToString();
            _map_height = 9.ToString();
            _moveMode = true;
            _map_limit = 20.ToString();
            _autoPlay = false;

            _isEditingWormHole = false;
            _selectedWormHole = 1;
            _wormHoleOperation = 0;
            _itemBoosterMenu = new EditorItemBooster();
            _cellWeightMenu = new EditorItemBooster();
            _collectionWeightMenu = new EditorItemBooster();
            _normalTarget = ZEditorUIBuilder.BuildNormalTarget();
            _specialTarget = ZEditorUIBuilder.BuildSpecialTarget();
            _breadTarget = new GuiList<ZLvTarget>.Item();
            InitWeightLayerMenu();
            for (int i = 0; i < Default_WormHole_COUNT; i++)
            {
                wormHoles[i, 0] = ZCoordinate.invalid;
                wormHoles[i, 1] = ZCoordinate.invalid;
            }
            _levelItems = new bool[3];
            InitDrops();
        }

        /// <summary>
        /// Builds a ZEraseMapData from editor state, then lets the controller add the cell
        /// contents. Size, limit, weight and collection fields use int.Parse, so bad text throws
        /// before any caller writes a file. Drop weights, target counts and the jam bag limit use
        /// TryParse, which turns bad text into 0.
        /// </summary>
        public ZEraseMapData Save()
        {
            ZEraseMapData data = new ZEraseMapData();
            data.width = int.Parse(_map_width);
            data.height = int.Parse(_map_height);
            data.limit = int.Parse(_map_limit);
            data.mode = _moveMode ? ZMapMode.MOVE : ZMapMode.TIME;

            data.itemBoosterConfig.normal = int.Parse(_itemBoosterMenu.normalWeight);
            data.itemBoosterConfig.special1 = int.Parse(_itemBoosterMenu.special1Weight);
            data.itemBoosterConfig.special2 = int.Parse(_itemBoosterMenu.special2Weight);

            data.cellWeightConfig.normal = int.Parse(_cellWeightMenu.normalWeight);
            data.cellWeightConfig.special1 = int.Parse(_cellWeightMenu.special1Weight);
            data.cellWeightConfig.special2 = int.Parse(_cellWeightMenu.special2Weight);

            data.collectionWeightConfig.normal = int.Parse(_collectionWeightMenu.normalWeight);
            data.collectionWeightConfig.special1 = int.Parse(_collectionWeightMenu.special1Weight);
            data.collectionWeightConfig.special2 = int.Parse(_collectionWeightMenu.special2Weight);

            // Only complete wormhole pairs inside the current width and height with distinct ends
            // are saved. Slot order is kept, so Load puts pair i back into slot i.
            for (int i = 0; i < Default_WormHole_COUNT; i++)
            {
                var w = wormHoles[i, 0];
                var to = wormHoles[i, 1];
                if (w.IsInBox(data.width, data.height) && to.IsInBox(data.width, data.height) && w != to)
                {
                    ZEraseMapData.CoordinatePair co = new ZEraseMapData.CoordinatePair();
                    co.from = w;
                    co.to = to;
                    data.wormHole.Add(co);
                }
            }
            // One creator per generator is always added, even with no positive weights, so the
            // saved data has exactly Default_Drop_COUNT creators. Entries whose weight is 0 or
            // unparsable are left out; for example, weights "5", "0" and "x" give one element with
            // weight 5.
            for (int i = 0; i < Default_Drop_COUNT; i++)
            {
                var creator = new ZEraseMapData.CreatorData();
                creator.elements = new List<ZEraseMapData.KeyValue>();
                for (int j = 0; j < _dropConfigs.GetLength(1); j++)
                {
                    var cfg = _dropConfigs[i, j];
                    int weight = 0;
                    int.TryParse(cfg.weight, out weight);
                    if (weight > 0)
                    {
                        creator.elements.Add(new ZEraseMapData.KeyValue(cfg.type.ToString(), weight));
                    }
                }
                data.creators.Add(creator);
            }

            // The magic box contents use the same filter, so only positive weights are written.
            var giftBoxCreator = new ZEraseMapData.CreatorData();
            giftBoxCreator.elements = new List<ZEraseMapData.KeyValue>();

            for (int i = 0; i < _magicBoxDropConfig.Length; i++)
            {
                var cfg = _magicBoxDropConfig[i];
                int weight = 0;
                int.TryParse(cfg.weight, out weight);
                if(weight > 0)
                {
                    giftBoxCreator.elements.Add(new ZEraseMapData.KeyValue(cfg.type.ToString(), weight));
                }
            }

            data.magicBoxCreator = giftBoxCreator;

            // Selected normal targets take their count from the text field, with 0 for text that
            // does not parse.
            for (int i = 0; i < _normalTarget.count; i++)
            {
                if (_normalTarget.GetItem(i).selected)
                {
                    int count = 0;
                    int.TryParse(_normalTarget.GetItem(i).value, out count);
                    data.targets.Add(
                        new ZEraseMapData.Target()
                        {
                            name = _normalTarget.GetId(i).ToString(),
                            count = count
                        });
                }
            }

            if(_breadTarget.selected)
            {
                int count = 0;
                int.TryParse(_breadTarget.value, out count);
                data.targets.Add(
                new ZEraseMapData.Target()
                {
                    name = ZLvTarget.BREAD.ToString(),
                    count = count
                });
            }

            // Special target counts come from the current board, not from any typed value. JAM
            // counts cells without jam; every other target counts matching elements on its target
            // layer.
            for (int i = 0; i < _specialTarget.count; i++)
            {
                if (_specialTarget.GetItem(i).selected)
                {
                    var target = _specialTarget.GetId(i);
                    int count = 0;
                    if (target == ZLvTarget.JAM)
                    {
                        count = _mapController.CountCellWithoutJamInMap();
                    }
                    else
                    {
                        count = _mapController.CountTargetInMap(target.GetTargetLayer(), target);
                    }
                    data.targets.Add(
                        new ZEraseMapData.Target()
                        {
                            name = target.ToString(),
                            count = count
                        });
                }
            }

            // The collection target is written twice: as a COLLECTION entry in targets and as
            // collectionTarget details. Its elements list the checked collection kinds in the
            // order 1, 2, 3.
            if(_collectionTargetGroup)
            {
                data.targets.Add(
                    new ZEraseMapData.Target()
                    {
                        name = ZLvTarget.COLLECTION.ToString(),
                        count = int.Parse(_collectionTarget.total)
                    });
                data.collectionTarget.isTarget = true;
                List<string > collectionItems = new List<string>();
                if(_collectionTarget.collection1)
                {
                    collectionItems.Add(ZElementName.COLLECTION1.ToString());
                }
                if (_collectionTarget.collection2)
                {
                    collectionItems.Add(ZElementName.COLLECTION2.ToString());
                }
                if (_collectionTarget.collection3)
                {
                    collectionItems.Add(ZElementName.COLLECTION3.ToString());
                }
                data.collectionTarget.elements = collectionItems.ToArray();
                data.collectionTarget.total = int.Parse(_collectionTarget.total);
                data.collectionTarget.min = int.Parse(_collectionTarget.min);
            }
            else
            {
                data.collectionTarget.isTarget = false;
            }

            // TryParse stores the parsed value, or 0 when the text is not a number.
            int limit = -1;
            int.TryParse(_jamBagCountLimit, out limit);
            data.jamBagCountLimit = limit;

            // Cell data is written last, by the controller, into the same object.
            _mapController.Save(data);
            return data;
        }

        /// <summary>
        /// Restores editor state from a map. Clear resets the fields, and then size, mode, limit,
        /// weight tables, board, wormholes, drop weights, targets and collection target are copied
        /// in. Enum.Parse throws on an element or target name that the enums do not contain, which
        /// stops the load partway.
        /// </summary>
        public void Load(ZEraseMapData mapData)
        {
            Clear();
            _map_width = mapData.width.ToString();
            _map_height = mapData.height.ToString();
            _moveMode = mapData.mode == ZMapMode.MOVE;
            _map_limit = mapData.limit.ToString();
            _jamBagCountLimit = mapData.jamBagCountLimit.ToString();

            _itemBoosterMenu.normalWeight = mapData.itemBoosterConfig.normal.ToString();
            _itemBoosterMenu.special1Weight = mapData.itemBoosterConfig.special1.ToString();
            _itemBoosterMenu.special2Weight = mapData.itemBoosterConfig.special2.ToString();

            _cellWeightMenu.normalWeight = mapData.cellWeightConfig.normal.ToString();
            _cellWeightMenu.special1Weight = mapData.cellWeightConfig.special1.ToString();
            _cellWeightMenu.special2Weight = mapData.cellWeightConfig.special2.ToString();

            _collectionWeightMenu.normalWeight = mapData.collectionWeightConfig.normal.ToString();
            _collectionWeightMenu.special1Weight = mapData.collectionWeightConfig.special1.ToString();
            _collectionWeightMenu.special2Weight = mapData.collectionWeightConfig.special2.ToString();

            _mapController.Load(mapData);
            // Pair i fills slot i; the start marker is added with true and the end marker with
            // false, both tagged with index i. This runs after the board itself has been loaded.
            for (int i = 0; i < mapData.wormHole.Count; i++)
            {
                var pair = mapData.wormHole[i];
                var from = pair.from;
                wormHoles[i, 0] = from;
                _mapController.AddWormHole(from, true, i);

                var two = mapData.wormHole[i];
                var to = two.to;

                wormHoles[i, 1] = to;
                _mapController.AddWormHole(to, false, i);
            }

            // Every drop weight is zeroed first, so types missing from a creator end up at 0
            // instead of keeping the InitDrops defaults.
            for (int i = 0; i < _dropConfigs.GetLength(0); i++)
            {
                for (int j = 0; j < _dropConfigs.GetLength(1); j++)
                {
                    _dropConfigs[i, j].weight = "0";
                }
            }

            var creators = mapData.creators;
            // Creator i maps to generator row i. Each element is matched to the drop type with the
            // same name, and a name with no column in the row is skipped.
            for (int i = 0; i < creators.Count; i++)
            {
                var creator = creators[i];
                for (int j = 0; j < creator.elements.Count; j++)
                {
                    var element = creator.elements[j];
                    for (int k = 0; k < _dropConfigs.GetLength(1); k++)
                    {
                        if (_dropConfigs[i, k].type == (ZElementName)Enum.Parse(typeof(ZElementName), element.k))
                        {
                            _dropConfigs[i, k].weight = element.v.ToString();
                            break;
                        }
                    }
                }
            }

            // The same zero-then-fill pass runs for the magic box table; a null element list
            // leaves every weight at 0.
            for(int i = 0; i < _magicBoxDropConfig.Length; i ++)
            {
                _magicBoxDropConfig[i].weight = "0";
            }

            var magicBoxCreator = mapData.magicBoxCreator;
            var magicBoxCreatorElement = magicBoxCreator.elements;
            if(magicBoxCreatorElement != null)
            {
                for (int i = 0; i < magicBoxCreatorElement.Count; i++)
                {
                    var element = magicBoxCreatorElement[i];
                    
                    for (int j = 0; j < _magicBoxDropConfig.Length; j++)
                    {
                        if(_magicBoxDropConfig[j].type == (ZElementName)Enum.Parse(typeof(ZElementName), element.k))
                        {
                            _magicBoxDropConfig[j].weight = element.v.ToString();
                            break;
                        }
                    }
                };
            }
            

            var targets = mapData.targets;
            // Targets are deselected before matching; special target values are emptied because
            // Save recomputes their counts.
            for (int i = 0; i < _normalTarget.count; i++)
            {
                _normalTarget.GetItem(i).selected = false;
            }
            for (int i = 0; i < _specialTarget.count; i++)
            {
                _specialTarget.GetItem(i).selected = false;
                _specialTarget.GetItem(i).value = string.Empty;
            }
            _breadTarget.selected = false;
            // The normal group switch turns on only if at least one loaded target matches a normal
            // target.
            _normalTargetGroup = false;
            // Each saved target is matched by name against the special, normal and bread targets;
            // a name that matches none of them selects nothing here.
            for (int i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                var lvTarget = (ZLvTarget)Enum.Parse(typeof(ZLvTarget), target.name);
                for (int j = 0; j < _specialTarget.count; j++)
                {
                    if(lvTarget == _specialTarget.GetId(j))
                    {
                        _specialTarget.GetItem(j).selected = true;
                    }
                }
                for (int j = 0; j < _normalTarget.count; j++)
                {
                    if (lvTarget == _normalTarget.GetId(j))
                    {
                        _normalTarget.GetItem(j).selected = true;
                        _normalTarget.GetItem(j).value = target.count.ToString();
                        _normalTargetGroup = true;
                    }
                }
                if(lvTarget == ZLvTarget.BREAD)
                {
                    _breadTarget.selected = true;
                    _breadTarget.value = target.count.ToString();
                }
            }

            // The collection kind flags are cleared and then set from the saved element names; the
            // min and total text is replaced only when the collection target is on.
            _collectionTargetGroup = mapData.collectionTarget.isTarget;
            _collectionTarget.collection1 = _collectionTarget.collection2 = _collectionTarget.collection3 = false;
            if(_collectionTargetGroup)
            {
                foreach(var element in mapData.collectionTarget.elements)
                {
                    var name = GameUtils.ParseEnum<ZElementName>(element, false);
                    if(name == ZElementName.COLLECTION1)
                    {
                        _collectionTarget.collection1 = true;
                    }
                    else if(name == ZElementName.COLLECTION2)
                    {
                        _collectionTarget.collection2 = true;
                    }
                    else if(name == ZElementName.COLLECTION3)
                    {
                        _collectionTarget.collection3 = true;
                    }
                }
                _collectionTarget.min = mapData.collectionTarget.min.ToString();
                _collectionTarget.total = mapData.collectionTarget.total.ToString();
            }
        }

        /// <summary>
        /// Check run before play, save and AI runs; it shows a tip and returns false when a gift
        /// box is on the board but no magic box weight is positive.
        /// </summary>
        bool SaveCheck()
        {
            if(!CheckGiftBox())
            {
                ShowTip("神秘礼盒掉落权重配置不正确,全是0");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the board has no gift box. Otherwise it returns true only if at least
        /// one magic box weight parses to more than 0, so all "0" or all non-numeric text returns
        /// false.
        /// </summary>
        bool CheckGiftBox()
        {
            if(_mapController.HaveGiftBox())
            {
                bool old = false;
                for (int i = 0; i < _magicBoxDropConfig.Length; i++)
                {
                    var cfg = _magicBoxDropConfig[i];
                    int weight = 0;
                    int.TryParse(cfg.weight, out weight);
                    if (weight > 0)
                    {
                        old = true;//已经有了确定有礼盒
                        break;
                    }
                }
                return old;
            }
            
            return true;
        }

        /// <summary>
        /// Runs every *.unit file in the folder. Each file is JSON for a ZUnitTestData whose
        /// levelName names a level file in the same folder, and a ZUnitRunner runs the pair. A pass
        /// is counted; a failure appends its description. A missing folder only shows a tip, while
        /// a missing level file makes File.ReadAllText throw.
        /// </summary>
        void UnitTest(string path)
        {
            if (!Directory.Exists(path))
            {
                ShowTip("目录不存在");
                return;
            }
            DirectoryInfo TheFolder = new DirectoryInfo(path);
            FileInfo[] files = TheFolder.GetFiles("*.unit");
            _unitCount = files.Length;
            _unitPassed = 0;
            _unitUnPassedMsg = string.Empty;
            foreach (var f in files)
            {
                ZUnitTestData data = new ZUnitTestData();
                string dataStr = File.ReadAllText(f.FullName);
                JsonUtility.FromJsonOverwrite(dataStr, data);
                data.Init();
                ZEraseMapData mapData = new ZEraseMapData();
                
                string levelFile = path + "/" + data.levelName;
                dataStr = File.ReadAllText(levelFile);
                JsonUtility.FromJsonOverwrite(dataStr, mapData);
                ZUnitRunner runner = new ZUnitRunner(mapData, data);
                if (runner.Run())
                {
                    _unitPassed++;
                }
                else
                {
                    _unitUnPassedMsg += data.description + "\n";
                }
            }
            // When every file passes, the failure text is replaced by the all-passed message; this
            // also happens when the folder holds no .unit files, since 0 >= 0.
            if (_unitPassed >= _unitCount)
            {
                _unitUnPassedMsg = "全部通过";
            }
        }

        #endregion

        #region UI

        /// <summary>
        /// Registers event listeners and builds the menus, drop tables and collection target;
        /// called from Start before InitMap.
        /// </summary>
        private void InitUI()
        {
            FennoDorEventComponent eventComp = GetEventComp();
            // Tap and slide events both go to OnTouch, so a slide applies the current tool at each
            // reported coordinate just as a tap does.
            eventComp.Listen<GameEvents.EraseAction>((GameEvents.EraseAction evt) =>
            {
                if (evt.eventType == ZEraseActionType.TAP)
                {
                    OnTouch(evt.coordinate);
                }
                else if (evt.eventType == ZEraseActionType.SLIDE)
                {
                    OnTouch(evt.coordinate);
                }
            });
            // Each input wait triggers one bot move while auto play is on.
            eventComp.Listen<GameEvents.EraseWaitForInput>((GameEvents.EraseWaitForInput evt) =>
            {
                if (_autoPlay)
                {
                    AIMove();
                }
            });
            // A finished game returns to edit mode the same way the return button does.
            eventComp.Listen<GameEvents.EraseGameFinish>((GameEvents.EraseGameFinish evt) =>
            {
                SetMode(EditorMode.Edit);
                ReturnEdit();
            });
            InitMainMenu();
            InitDropMenu();
            InitLayerMenu();
            InitDrops();

            InitCollectionTarget();
        }

        void InitMainMenu()
        {
            _mainMenu = new GuiList<Editor>();
            _mainMenu.Add("基础", Editor.Basic);
            _mainMenu.Add("掉落", Editor.Drops);
            _mainMenu.Add("AI测试", Editor.AI);
        }

        void InitDropMenu()
        {
            _dropMenu = new GuiList<DropMenu>();
            _dropMenu.Add("生成点", DropMenu.GenPos);
            _dropMenu.Add("神秘礼盒", DropMenu.MagicBox);
        }

        /// <summary>
        /// Adds the layer tabs in toolbar order and then builds their sub-menus; the cirrus, ice
        /// and bubble menus come from field initialisers instead.
        /// </summary>
        void InitLayerMenu()
        {
            _layerMenu = new GuiList<Editor_Layer>();
            _layerMenu.Add("元素", Editor_Layer.Object);
            _layerMenu.Add("沙地", Editor_Layer.Sand);
            _layerMenu.Add("藤蔓", Editor_Layer.Cirrus);
            _layerMenu.Add("冰块", Editor_Layer.Jelly);
            _layerMenu.Add("蜂蜜", Editor_Layer.Ice);
            _layerMenu.Add("木板", Editor_Layer.Wood);
            _layerMenu.Add("泡泡", Editor_Layer.Bubble);
            _layerMenu.Add("传送门", Editor_Layer.WormHole);
            _layerMenu.Add("权重", Editor_Layer.Weight);
			_layerMenu.Add("其它", Editor_Layer.Other);
            InitSandLayerMenu();
            InitJellyLayerMenu();
            InitWoodLayerMenu();
            InitWeightLayerMenu();
            InitOtherLayerMenu();
            InitItemBoosterMenu();
            InitCellWeightMenu();
            InitCollectionMenu();
        }

        void InitSandLayerMenu()
        {
            _sandLayerMenu = new GuiList<ZElementName>();
            _sandLayerMenu.Add("沙地1", ZElementName.SAND_L1);
            _sandLayerMenu.Add("沙地2", ZElementName.SAND_L2);
            _sandLayerMenu.Add("沙地3", ZElementName.SAND_L3);
            _sandLayerMenu.Add("果酱", ZElementName.JAM);
            // Each of these layer menus ends with an EMPTY entry, which OnTouch treats as a remove
            // on that layer.
            _sandLayerMenu.Add("删除", ZElementName.EMPTY);
        }

        void InitWoodLayerMenu()
        {
            _woodLayerMenu = new GuiList<ZElementName>();
            _woodLayerMenu.Add("木板1层", ZElementName.WOOD_1);
            _woodLayerMenu.Add("木板2层", ZElementName.WOOD_2);
            _woodLayerMenu.Add("木板3层", ZElementName.WOOD_3);
            _woodLayerMenu.Add("删除", ZElementName.EMPTY);
        }

        void InitJellyLayerMenu()
        {
            _jellyLayerMenu = new GuiList<ZElementName>();
            _jellyLayerMenu.Add("冰块1", ZElementName.JELLY_L1);
            _jellyLayerMenu.Add("冰块2", ZElementName.JELLY_L2);
            _jellyLayerMenu.Add("删除", ZElementName.EMPTY);
        }
        
        /// <summary>
        /// Clear also calls this, which rebuilds the menu and so resets its selection to the first
        /// entry.
        /// </summary>
        void InitWeightLayerMenu()
        {
            _weightLayerMenu = new GuiList<WeightMenu>();
            _weightLayerMenu.Add("预埋道具", WeightMenu.Booster);
            _weightLayerMenu.Add("格子权重", WeightMenu.Cell);
            _weightLayerMenu.Add("掉落物生成", WeightMenu.Collection);
        }

        void InitItemBoosterMenu()
        {
            _itemBoosterMenu = new EditorItemBooster();
        }

        /// <summary>
        /// The cell and collection weight tables start at 10, 1 and 0 for the three slots.
        /// </summary>
        void InitCellWeightMenu()
        {
            _cellWeightMenu = new EditorItemBooster();
            _cellWeightMenu.normalWeight = 10.ToString();
            _cellWeightMenu.special1Weight = 1.ToString();
            _cellWeightMenu.special2Weight = 0.ToString();
        }

        void InitCollectionMenu()
        {
            _collectionWeightMenu = new EditorItemBooster();
            _collectionWeightMenu.normalWeight = 10.ToString();
            _collectionWeightMenu.special1Weight = 1.ToString();
            _collectionWeightMenu.special2Weight = 0.ToString();
        }

        void InitOtherLayerMenu()
        {
            _otherLayerMenu = new GuiList<Editor_Other_Layer>();
            _otherLayerMenu.Add("生成点+", Editor_Other_Layer.Gen);
            _otherLayerMenu.Add("生成点-", Editor_Other_Layer.RemoveGen);
            _otherLayerMenu.Add("收集生成+", Editor_Other_Layer.CollectionGen);
            _otherLayerMenu.Add("收集生成-", Editor_Other_Layer.RemoveCollectionGen);
            _otherLayerMenu.Add("收集点+", Editor_Other_Layer.CollectPoint);
            _otherLayerMenu.Add("收集点-", Editor_Other_Layer.RemoveCollectPoint);
        }

        /// <summary>
        /// Allocates fresh drop tables from the builder and closes the generator picker. Row 0 of
        /// _dropConfigs keeps each config with its builder weight; for every other row, the weight
        /// is set to "0" before the config is stored.
        /// </summary>
        void InitDrops()
        {
            isEditingDrop = false;
            _selectedDropIndex = 0;
            var normalDrops = ZEditorUIBuilder.BuildDropCfg();
            var giftBoxDrops = ZEditorUIBuilder.BuildMagicBoxDropCfg();
            _dropConfigs = new DropCfgItem[Default_Drop_COUNT, normalDrops.Count];
            _magicBoxDropConfig = new DropCfgItem[giftBoxDrops.Count];
            for (int i = 0; i < Default_Drop_COUNT; i++)
            {
                for (int j = 0; j < normalDrops.Count; j++)
                {
                    DropCfgItem cfg = normalDrops[j];
                    if (i != 0)
                    {
                        cfg.weight = 0.ToString();
                    }
                    _dropConfigs[i, j] = cfg;
                }
            }
            for(int i = 0; i < giftBoxDrops.Count; i ++)
            {
                _magicBoxDropConfig[i] = giftBoxDrops[i];
            }
        }

        /// <summary>
        /// Draws a 100-pixel label beside a 50-pixel text field, indented by space pixels, and
        /// returns the edited text, which callers must store back.
        /// </summary>
        string TextFieldWithLabel(int space, string name, string value)
        {
            GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
            GUILayout.Space(space);
            GUILayout.Label(name, GUILayout.Width(100));
            value = GUILayout.TextField(value, GUILayout.Width(50));
            GUILayout.EndHorizontal();
            return value;
        }

        /// <summary>
        /// Unity calls this several times per frame, for layout and input events. Edit mode draws
        /// the full editor; play mode draws only the return button and a button whose caption shows
        /// whether auto play is on. The tip window is drawn last in either mode.
        /// </summary>
        void OnGUI()
        {
            if (!_inited)
                return;
            GUI.skin = uiSkin;
            if(_mode == EditorMode.Edit)
            {
                EditUI();
            }
            else
            {
                GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
                if (GUILayout.Button("返回"))
                {
                    SetMode(EditorMode.Edit);
                    ReturnEdit();
                }

                if (_autoPlay)
                {
                    if (GUILayout.Button("自动"))
                    {
                        _autoPlay = false;
                    }
                }
                else
                {
                    // Switching to auto plays one move at once instead of waiting for the next
                    // EraseWaitForInput event.
                    if (GUILayout.Button("手动"))
                    {
                        _autoPlay = true;
                        AIMove();
                    }
                }

                GUILayout.EndHorizontal();
            }

            if(_showTip)
            {
                // 400 by 200 window centred on screen; DoTip fills its contents.
                GUILayout.Window(0, new Rect(Screen.width / 2 - 200, Screen.height / 2 - 80, 400, 200), DoTip, _tipStr);
            }
        }

        /// <summary>
        /// The left area, Screen.width minus 350 pixels wide, holds the file buttons and layer
        /// tools. A 300-pixel panel on the right edge holds the tabs and, pushed to the bottom by
        /// FlexibleSpace, the offset buttons.
        /// </summary>
        void EditUI()
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width - 350, Screen.height));
            GUILayout.BeginVertical();
            MainMenu();
            ItemMenu();
            GUILayout.EndVertical();
            GUILayout.EndArea();
            GUILayout.BeginArea(new Rect(Screen.width - 300, 0, 300, Screen.height));
            GUILayout.BeginVertical();
            // The toolbar writes the chosen tab back into the menu, and GetId then selects which
            // panel to draw.
            _mainMenu.currentIndex = GUILayout.Toolbar(_mainMenu.currentIndex, _mainMenu.names.ToArray());
            var menu = _mainMenu.GetId();
            switch(menu)
            {
                case Editor.Basic:
                    BasicInfo();
                    break;
                case Editor.Drops:
                    DropInfo();
                    break;
                case Editor.AI:
                    AIInfo();
                    break;
            }
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            ControlMenu();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Moves the board view one row up or down by changing the y offset and passing it to the
        /// controller; OnTouch subtracts the same offset from touches.
        /// </summary>
        void ControlMenu()
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.BeginVertical();
            if (GUILayout.Button("上移", GUILayout.Width(100)))
            {
                _mapOffset.y += 1;
                _mapController.UpdateOffset(_mapOffset);
            }
            if (GUILayout.Button("下移", GUILayout.Width(100)))
            {
                _mapOffset.y -= 1;
                _mapController.UpdateOffset(_mapOffset);
            }
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Maps each checked pre-game item flag to its fixed id string, in index order.
        /// </summary>
        string[] GetUsedItems()
        {
            List<string> usedItems = new List<string>();
            string[] preItems = new string[] { "pre_double_bomb", "pre_line_erase", "pre_color_erase" };
            for (int i = 0; i < _levelItems.Length; i++)
            {
                if (_levelItems[i])
                {
                    usedItems.Add(preItems[i]);
                }
            }
            return usedItems.ToArray();
        }

        /// <summary>
        /// Top row of the editor: the current file name, or a placeholder when there is none,
        /// followed by the play, new, load, save and save-as buttons. Each button that saves, plays
        /// or writes a file calls SaveCheck first.
        /// </summary>
        void MainMenu()
        {
            GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));

            GUI.color = Color.black;
            if (string.IsNullOrEmpty(_fileName))
            {
                GUILayout.Label("#新文件");
            }
            else
            {
                GUILayout.Label(_fileName);
            }

            GUI.color = Color.white;

            if(GUILayout.Button("试玩"))
            {
                // The mode switches first so the edit board is hidden, and then the saved data
                // starts the game.
                if (SaveCheck())
                {
                    SetMode(EditorMode.Play);
                    PlayGame(Save(), GetUsedItems());
                }
            }
            
            if (GUILayout.Button("新建"))
            {
                // The reset runs only in the confirm branch of the tip callback.
                ShowTip("确定要新建吗？", confirm =>
                {
                    if(confirm)
                    {
                        _fileName = null;
                        Clear();
                        _mapController.InitMap();
                        _mapController.FillDefaultMap();
                    }
                });
            }
            if (GUILayout.Button("加载"))
            {
                // The start folder is remembered under LEVEL_PATHS and defaults to the project's
                // Resources/Levels folder.
                string paths = PlayerPrefs.GetString("LEVEL_PATHS", Application.dataPath + "/Resources/Levels");
                string selectFile = FileBrowser.OpenSingleFile("加载", paths, "json");
                if (!string.IsNullOrEmpty(selectFile))
                {
                    // The name is the text after the last '/' and the folder is everything before
                    // that slash; "/a/b/L1.json" gives "L1.json" and "/a/b". Only '/' is used as a
                    // separator.
                    string[] pos = selectFile.Split('/');
                    _fileName = pos[pos.Length - 1];
                    _filePath = selectFile.Substring(0, selectFile.Length - _fileName.Length - 1);
                    PlayerPrefs.SetString("LEVEL_PATHS", _filePath);
                    ZEraseMapData mapData = new ZEraseMapData();
                    string dataStr = File.ReadAllText(selectFile);
                    // FromJsonOverwrite fills a new object, so fields missing from the file keep
                    // their ZEraseMapData defaults.
                    JsonUtility.FromJsonOverwrite(dataStr, mapData);
                    Load(mapData);
                }
            }
            if (GUILayout.Button("保存"))
            {
                // With no file known, the save dialog picks one and that choice becomes the
                // current file; otherwise the same path is overwritten.
                if(string.IsNullOrEmpty(_fileName) || string.IsNullOrEmpty(_filePath))
                {
                    if(SaveCheck())
                    {
                        string paths = PlayerPrefs.GetString("LEVEL_PATHS", Application.dataPath + "/Resources/Levels");
                        string path = FileBrowser.SaveFile("保存", paths, "temp", "json");
                        if (!string.IsNullOrEmpty(path))
                        {
                            string[] pos = path.Split('/');
                            _fileName = pos[pos.Length - 1];
                            _filePath = path.Substring(0, path.Length - _fileName.Length - 1);
                            PlayerPrefs.SetString("LEVEL_PATHS", _filePath);
                            string json = JsonUtility.ToJson(Save(), true);
                            File.WriteAllText(path, json, Encoding.UTF8);
                        }
                    }
                }
                else
                {
                    if (SaveCheck())
                    {
                        string json = JsonUtility.ToJson(Save(), true);
                        string path = _filePath + "/" + _fileName;
                        File.WriteAllText(path, json, Encoding.UTF8);
                        Debug.Log("save sucessfully at " + path);
                    }
                }
            }

            // Save-as writes to the chosen path but leaves _fileName, _filePath and the remembered
            // folder unchanged.
            if(GUILayout.Button("另存为"))
            {
                if (SaveCheck())
                {
                    string path = FileBrowser.SaveFile("保存", Application.dataPath + "/Resources/Levels", "Level", "json");
                    if (!string.IsNullOrEmpty(path))
                    {
                        string json = JsonUtility.ToJson(Save(), true);
                        File.WriteAllText(path, json, Encoding.UTF8);
                    }
                }
            }

            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Applies the current layer tool at a board coordinate. It is ignored in play mode and
        /// while a tip is open, and the map offset is removed first so the coordinate refers to the
        /// unshifted map.
        /// </summary>
        void OnTouch(ZCoordinate co)
        {
            if (_mode == EditorMode.Play || _showTip)
                return;

            co -= _mapOffset;
            var menu = _layerMenu.GetId();
            switch (menu)
            {
                case Editor_Layer.Object:
                    OnTouchObjGroup(co);
                    break;
                case Editor_Layer.Sand:
                    {
                        // The sand layer calls SetElement with a null param and the CENTER shape,
                        // while the other layers use the two-argument overload.
                        var elementName = _sandLayerMenu.GetId();
                        if (elementName == ZElementName.EMPTY)
                        {
                            _mapController.RemoveElement(ZElementLayer.SAND, co, ZCellShape.CENTER);
                        }
                        else
                        {
                            _mapController.SetElement(co, elementName, null, ZCellShape.CENTER);
                        }
                    }
                    break;
                case Editor_Layer.Cirrus:
                    {
                        var elementName = _cirrusLayerMenu.GetId();
                        if (elementName == ZElementName.EMPTY)
                        {
                            _mapController.RemoveElement(ZElementLayer.CIRRUS, co, ZCellShape.CENTER);
                        }
                        else
                        {
                            _mapController.SetElement(co, elementName);
                        }
                    }
                    break;
                case Editor_Layer.Jelly:
                    {
                        var elementName = _jellyLayerMenu.GetId();
                        if (elementName == ZElementName.EMPTY)
                        {
                            _mapController.RemoveElement(ZElementLayer.JELLY, co, ZCellShape.CENTER);
                        }
                        else
                        {
                            _mapController.SetElement(co, elementName);
                        }
                    }
                    break;
                case Editor_Layer.Ice:
                    {
                        var elementName = _iceLayerMenu.GetId();
                        if (elementName == ZElementName.EMPTY)
                        {
                            _mapController.RemoveElement(ZElementLayer.ICE, co, ZCellShape.CENTER);
                        }
                        else
                        {
                            _mapController.SetElement(co, elementName);
                        }
                    }
                    break;
                case Editor_Layer.Wood:
                    {
                        var elementName = _woodLayerMenu.GetId();
                        if (elementName == ZElementName.EMPTY)
                        {
                            _mapController.RemoveElement(ZElementLayer.WOOD, co, ZCellShape.CENTER);
                        }
                        else
                        {
                            _mapController.SetElement(co, elementName);
                        }
                    }
                    break;
                case Editor_Layer.Bubble:
                    {
                        var elementName = _bubbleLayerMenu.GetId();
                        if (elementName == ZElementName.EMPTY)
                        {
                            _mapController.RemoveElement(ZElementLayer.BUBBLE, co, ZCellShape.CENTER);
                        }
                        else
                        {
                            _mapController.SetElement(co, elementName);
                        }
                    }
                    break;
                case Editor_Layer.WormHole:
                    {
                        // Delete mode resets any slot end equal to co to (-1, -1) and asks the
                        // controller to remove the wormhole at co.
                        if (_selectedWormHole == 0)
                        {
                            //删除
                            for (int i = 0; i < Default_WormHole_COUNT; i++)
                            {
                                for (int j = 0; j < 2; j++)
                                {
                                    if (wormHoles[i, j] == co)
                                        wormHoles[i, j] = new ZCoordinate(-1, -1);
                                    _mapController.RemoveWormHole(co);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the chosen end of the chosen slot moves. An old marker at
                            // a non-negative coordinate is removed, and then the new one is added
                            // with true for a start, tagged with the slot index.
                            var oldCo = wormHoles[_selectedWormHole - 1, _wormHoleOperation];
                            if (oldCo.x >= 0 && oldCo.y >= 0)
                            {
                                _mapController.RemoveWormHole(oldCo);
                            }
                            wormHoles[_selectedWormHole - 1, _wormHoleOperation] = co;
                            _mapController.AddWormHole(co, _wormHoleOperation == 0, _selectedWormHole - 1);
                        }
                    }
                    break;
                case Editor_Layer.Weight:
                    {
                        // Paints the selected slot index of the active weight table onto the cell.
                        if (_weightLayerMenu.GetId() == WeightMenu.Booster)
                        {
                            _mapController.SetItemBoosterType(co, _itemBoosterMenu.selectedIndex);
                        }
                        else if (_weightLayerMenu.GetId() == WeightMenu.Cell)
                        {
                            _mapController.SetCellWeightType(co, _cellWeightMenu.selectedIndex);
                        }
                        else if (_weightLayerMenu.GetId() == WeightMenu.Collection)
                        {
                            _mapController.SetCollectionWeightType(co, _collectionWeightMenu.selectedIndex);
                        }
                    }
                    break;
                case Editor_Layer.Other:
                    {
                        // Gen paints the generator currently picked in the drops tab, so the index
                        // a cell receives depends on _selectedDropIndex.
                        if(_otherLayerMenu.GetId() == Editor_Other_Layer.Gen)
                        {
                            _mapController.SetDrop(co, _selectedDropIndex);
                        }
                        else if(_otherLayerMenu.GetId() == Editor_Other_Layer.RemoveGen)
                        {
                            _mapController.RemoveDrop(co);
                        }
                        else if (_otherLayerMenu.GetId() == Editor_Other_Layer.CollectionGen)
                        {
                            _mapController.SetCollectionDrop(co);
                        }
                        else if (_otherLayerMenu.GetId() == Editor_Other_Layer.RemoveCollectionGen)
                        {
                            _mapController.RemoveCollectionDrop(co);
                        }
                        else if (_otherLayerMenu.GetId() == Editor_Other_Layer.CollectPoint)
                        {
                            _mapController.SetCollectPoint(co);
                        }
                        else if (_otherLayerMenu.GetId() == Editor_Other_Layer.RemoveCollectPoint)
                        {
                            _mapController.RemoveCollectPoint(co);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Resolves the element to place from the current object group and its sub-menu. It places
        /// the element with a param string that is empty for every group except rainbow cake.
        /// </summary>
        void OnTouchObjGroup(ZCoordinate co)
        {
            ZElementName name = ZElementName.NULL;
            string param = string.Empty;
            var group = _objectGroupMenu.GetId();
            switch(group)
            {
                case Editor_Element_Group.Cell:
                    name = _objectCellMenu.GetId();
                    break;
                case Editor_Element_Group.Normal:
                    name = _objectNormalMenu.GetId();
                    break;
                case Editor_Element_Group.EnergyBomb:
                    name = _objectEnergyBombMenu.GetId();
                    break;
                case Editor_Element_Group.Collection:
                    name = _objectCollectionMenu.GetId();
                    break;
                case Editor_Element_Group.Booster:
                    name = _objectBoosterMenu.GetId();
                    break;
                case Editor_Element_Group.Stone:
                    name = _objectStoneMenu.GetId();
                    break;
                case Editor_Element_Group.Statue:
                    name = _objectStatueMenu.GetId();
                    break;
                case Editor_Element_Group.Bulb:
                    name = _objectBulbMenu.GetId();
                    break;
                case Editor_Element_Group.Hanoi:
                    name = _objectHanoiMenu.GetId();
                    break;
                case Editor_Element_Group.RainBowCake:
                    // Rainbow cake has no single choice; param is a bit mask. It starts at 1 and
                    // ORs in the RainBowColor value at position i+1 of Enum.GetValues for each
                    // checked toggle i, so toggles 0 and 2 give 1 | values[1] | values[3].
                    name = ZElementName.RAINBOW_CAKE;
                    int value = 1;
                    Array colors = Enum.GetValues(typeof(RainBowColor));
                    {//获取彩虹蛋糕的生成配置
                        for (int i = 0; i < _objectRainbowCakeMenu.count; i++)
                        {
                            bool selected = _objectRainbowCakeMenu.IsSelected(i);
                            if (selected)
                            {
                                value |= (int)colors.GetValue(i + 1);
                            }
                        }
                        param = value.ToString();
                    }
                    break;
                case Editor_Element_Group.GiftBox:
                    name = _objectGiftBoxMenu.GetId();
                    break;
                case Editor_Element_Group.JamBag:
                    name = _objectJamBagMenu.GetId();
                    break;
				case Editor_Element_Group.Other:
                    name = _objectOtherMenu.GetId();
                    break;
            }
            _mapController.SetElement(co, name, param);
        }

        /// <summary>
        /// Draws names as several toolbars of at most limit buttons each, keeping one global index
        /// across them. Each row gets the index minus the number of earlier buttons, and it changes
        /// the index only when that local value is in range, so rows without the selection cannot
        /// reset it. With 10 names and limit 7, index 8 shows as 1 in the second row, and clicking
        /// that row's first button returns 7.
        /// </summary>
        private int ToolbarWithFixItem(string[] names, int limit, int index)
        {
            List<string> localNames = new List<string>();
            int preTotal = 0;
            for (int i = 0; i < names.Length; i++)
            {
                localNames.Add(names[i]);
                if (localNames.Count >= limit)
                {
                    int localIndex = index - preTotal;
                    localIndex = GUILayout.Toolbar(localIndex, localNames.ToArray(), GUILayout.ExpandWidth(false), GUILayout.MaxWidth(1000));
                    if (localIndex >= 0 && localIndex < localNames.Count)
                    {
                        index = localIndex + preTotal;
                    }
                    // preTotal becomes the number of names already drawn.
                    preTotal = i + 1;
                    localNames.Clear();
                }
            }
            if (localNames.Count > 0)
            {
                int localIndex = index - preTotal;
                localIndex = GUILayout.Toolbar(localIndex, localNames.ToArray(), GUILayout.ExpandWidth(false));
                if (localIndex >= 0 && localIndex < localNames.Count)
                {
                    index = localIndex + preTotal;
                }
            }
            return index;
        }

        /// <summary>
        /// Draws 21 buttons stacked under rect, where 0 is delete mode and 1 to 20 are the slots;
        /// returns the clicked value or -1.
        /// </summary>
        int DropWormHoleList(Rect rect)
        {
            int select = -1;
            for (int i = 0; i <= Default_WormHole_COUNT; i++)
            {
                string name = i == 0 ? "删除" : i.ToString();
                if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), name))
                {
                    select = i;
                }

            }
            return select;
        }

        /// <summary>
        /// Slot picker button with its drop-down list, plus the start/end toolbar. GetLastRect
        /// gives the button's position, so the list is drawn directly below it.
        /// </summary>
        void GUIWormHole()
        {
            GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
            string name = _selectedWormHole == 0 ? "删除" : _selectedWormHole.ToString();
            if (GUILayout.Button(name, GUILayout.MaxWidth(80)))
            {
                _isEditingWormHole = !_isEditingWormHole;
            }
            var lastRect = GUILayoutUtility.GetLastRect();
            if (_isEditingWormHole)
            {
                int selected = DropWormHoleList(lastRect);
                if (selected != -1)
                {
                    _selectedWormHole = selected;
                    _isEditingWormHole = false;
                }
            }
            _wormHoleOperation = GUILayout.Toolbar(_wormHoleOperation, _wormHoleOperNames, GUILayout.MaxWidth(200));
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// The three-option toolbar picks which weight slot OnTouch paints; the three fields hold
        /// the weights Save parses, in the order normal, special1, special2.
        /// </summary>
        void GUIItemGen(EditorItemBooster menu)
        {
            menu.selectedIndex = GUILayout.Toolbar(menu.selectedIndex, new string[] { "白", "绿", "红" }, GUILayout.ExpandWidth(false), GUILayout.Width(300));
            GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
            menu.normalWeight = GUILayout.TextField(menu.normalWeight, GUILayout.Width(100));
            menu.special1Weight = GUILayout.TextField(menu.special1Weight, GUILayout.Width(100));
            menu.special2Weight = GUILayout.TextField(menu.special2Weight, GUILayout.Width(100));
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Draws the layer toolbar and the options of the active layer; OnTouch reads the same
        /// menus when the board is touched.
        /// </summary>
        void ItemMenu()
        {
            GUILayout.BeginVertical("Box");

            GUILayout.BeginVertical("Box");
            var index = GUILayout.Toolbar(_layerMenu.currentIndex, _layerMenu.names.ToArray(), GUILayout.ExpandWidth(true));
            _layerMenu.currentIndex = index;
            GUILayout.EndVertical();
            var gid = _layerMenu.GetId(index);
            switch (gid)
            {
                case Editor_Layer.Object:
                    ElementGroup();
                    break;
                case Editor_Layer.Sand:
                    _sandLayerMenu.currentIndex = GUILayout.Toolbar(_sandLayerMenu.currentIndex, _sandLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    break;
                case Editor_Layer.Ice:
                    _iceLayerMenu.currentIndex = GUILayout.Toolbar(_iceLayerMenu.currentIndex, _iceLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    break;
                case Editor_Layer.Cirrus:
                    _cirrusLayerMenu.currentIndex = GUILayout.Toolbar(_cirrusLayerMenu.currentIndex, _cirrusLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    break;
                case Editor_Layer.Jelly:
                    _jellyLayerMenu.currentIndex = GUILayout.Toolbar(_jellyLayerMenu.currentIndex, _jellyLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    break;
                case Editor_Layer.Wood:
                    _woodLayerMenu.currentIndex = GUILayout.Toolbar(_woodLayerMenu.currentIndex, _woodLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    break;
                case Editor_Layer.Bubble:
                    _bubbleLayerMenu.currentIndex = GUILayout.Toolbar(_bubbleLayerMenu.currentIndex, _bubbleLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    break;
                case Editor_Layer.WormHole:
                    GUIWormHole();
                    break;
                case Editor_Layer.Weight:
                    _weightLayerMenu.currentIndex = GUILayout.Toolbar(_weightLayerMenu.currentIndex, _weightLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    var weightMenu = _weightLayerMenu.GetId(_weightLayerMenu.currentIndex);
                    if (weightMenu == WeightMenu.Booster)
                    {
                        GUIItemGen(_itemBoosterMenu);
                    }
                    else if (weightMenu == WeightMenu.Cell)
                    {
                        GUIItemGen(_cellWeightMenu);
                    }
                    else if (weightMenu == WeightMenu.Collection)
                    {
                        GUIItemGen(_collectionWeightMenu);
                    }
                    // The display flags are set on every draw, with only the flag of the active
                    // weight table true.
                    _mapController.SetItemBoosterDisplay(weightMenu == WeightMenu.Booster);
                    _mapController.SetCellWeightDisplay(weightMenu == WeightMenu.Cell);
                    _mapController.SetCollectionWeightDisplay(weightMenu == WeightMenu.Collection);
                    break;

                case Editor_Layer.Other:
                    _otherLayerMenu.currentIndex = GUILayout.Toolbar(_otherLayerMenu.currentIndex, _otherLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
                    break;
            }

            GUILayout.EndVertical();
        }
        
        /// <summary>
        /// Single-choice toolbar that writes the choice back into the list's currentIndex.
        /// </summary>
        void ToolBarMenu<T>(GuiList<T> list)
        {
            list.currentIndex = GUILayout.Toolbar(list.currentIndex, list.names.ToArray(), GUILayout.ExpandWidth(false));
        }

        /// <summary>
        /// Independent toggles instead of a single choice; used for the rainbow cake colours, which
        /// are read back through IsSelected.
        /// </summary>
        void ToggleMenu<T>(GuiList<T> list)
        {
            GUILayout.BeginHorizontal();
            for (int i = 0; i < list.count; i++)
            {
                var item = list.GetItem(i);
                item.selected = GUILayout.Toggle(item.selected, item.name, GUILayout.Width(100));
            }
            GUILayout.EndHorizontal();
        }

        void ElementGroup()
        {
            GUILayout.BeginVertical("Box");
            // Element groups wrap into rows of seven buttons.
            _objectGroupMenu.currentIndex = ToolbarWithFixItem(_objectGroupMenu.names.ToArray(), 7, _objectGroupMenu.currentIndex);
            GUILayout.EndVertical();
            var group = _objectGroupMenu.GetId(_objectGroupMenu.currentIndex);
            switch(group)
            {
                case Editor_Element_Group.Cell:
                    ToolBarMenu(_objectCellMenu);
                    break;
                case Editor_Element_Group.Normal:
                    ToolBarMenu(_objectNormalMenu);
                    break;
                case Editor_Element_Group.EnergyBomb:
                    ToolBarMenu(_objectEnergyBombMenu);
                    break;
                case Editor_Element_Group.Collection:
                    ToolBarMenu(_objectCollectionMenu);
                    break;
                case Editor_Element_Group.Booster:
                    ToolBarMenu(_objectBoosterMenu);
                    break;
                case Editor_Element_Group.Stone:
                    ToolBarMenu(_objectStoneMenu);
                    break;
                case Editor_Element_Group.Statue:
                    ToolBarMenu(_objectStatueMenu);
                    break;
                case Editor_Element_Group.Hanoi:
                    ToolBarMenu(_objectHanoiMenu);
                    break;
                case Editor_Element_Group.Bulb:
                    ToolBarMenu(_objectBulbMenu);
                    break;
                case Editor_Element_Group.RainBowCake:
                    ToggleMenu(_objectRainbowCakeMenu);
                    break;
                case Editor_Element_Group.GiftBox:
                    ToolBarMenu(_objectGiftBoxMenu);
                    break;
                case Editor_Element_Group.JamBag:
                    ToolBarMenu(_objectJamBagMenu);
                    // The jam bag limit field appears only with the jam bag group; its text goes
                    // to Save as jamBagCountLimit.
                    GUILayout.TextArea("最大掉落数量:", GUILayout.Width(150));
                    _jamBagCountLimit = GUILayout.TextField(_jamBagCountLimit, GUILayout.Width(100));
                    break;
                case Editor_Element_Group.Other:
                    ToolBarMenu(_objectOtherMenu);
                    break;
            }
        }

        /// <summary>
        /// Basic tab order: map size, game mode, pre-game items, targets.
        /// </summary>
        void BasicInfo()
        {
            MapSize();
            GameMode();
            GameItem();
            GameTarget();
        }

        void DropInfo()
        {
            _dropMenu.currentIndex = GUILayout.Toolbar(_dropMenu.currentIndex, _dropMenu.names.ToArray());
            var menu = _dropMenu.GetId();
            switch(menu)
            {
                case DropMenu.GenPos:
                    GenPosDropInfo();
                    break;
                case DropMenu.MagicBox:
                    MagicBoxDropInfo();
                    break;
            }
        }

        /// <summary>
        /// The generator button opens a list of Default_Drop_COUNT buttons, and the weight list is
        /// hidden while that list is open. Otherwise every drop type of the selected row is shown
        /// with an editable weight string.
        /// </summary>
        void GenPosDropInfo()
        {
            GUILayout.BeginHorizontal("Box");
   
            GUILayout.Label("生成点", GUILayout.Width(150));
            if (GUILayout.Button("生成点-" + _selectedDropIndex.ToString()))
            {
                isEditingDrop = !isEditingDrop;
            }
            var lastRect = GUILayoutUtility.GetLastRect();
            GUILayout.EndHorizontal();
            if (isEditingDrop)
            {
                int selected = DropPointList(lastRect);
                if (selected != -1)
                {
                    _selectedDropIndex = selected;
                    isEditingDrop = false;
                }
            }
            else
            {
                this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition);
                for (int i = 0; i < _dropConfigs.GetLength(1); i++)
                {
                    GUILayout.BeginHorizontal("Box", GUILayout.MaxHeight(30));
                    GUILayout.Label(_dropConfigs[_selectedDropIndex, i].name, GUILayout.Width(100));
                    string inputStr = GUILayout.TextField(_dropConfigs[_selectedDropIndex, i].weight, GUILayout.Width(50));
			    
                    _dropConfigs[_selectedDropIndex, i].weight = inputStr;
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();
            }
        }

        /// <summary>
        /// Editable weight for each magic box type; shares scrollPosition with the generator weight
        /// list.
        /// </summary>
        void MagicBoxDropInfo()
        {
            this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition);
            for (int i = 0; i < _magicBoxDropConfig.Length; i++)
            {
                GUILayout.BeginHorizontal("Box", GUILayout.MaxHeight(30));
                GUILayout.Label(_magicBoxDropConfig[i].name, GUILayout.Width(100));
                string inputStr = GUILayout.TextField(_magicBoxDropConfig[i].weight, GUILayout.Width(50));

                _magicBoxDropConfig[i].weight = inputStr;
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }

        /// <summary>
        /// Ten numbered buttons under rect; returns the clicked generator index or -1.
        /// </summary>
        int DropPointList(Rect rect)
        {
            int select = -1;
            for (int i = 0; i < Default_Drop_COUNT; i++)
            {
                if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), "" + i))
                {
                    select = i;
                }
            }
            return select;
        }

        /// <summary>
        /// AI test tab. Two toggles drive one flag, so they act as a pair. The GO button saves and
        /// starts a simulation unless one is already running or _inputError is set, and results are
        /// shown once no run is active.
        /// </summary>
        void AIInfo()
        {
            GUILayout.BeginVertical("Box");
            GUILayout.BeginHorizontal();
            _runMoving = !GUILayout.Toggle(!_runMoving, "正常模式");
            _runMoving = GUILayout.Toggle(_runMoving, "跑步数模式");
            GUILayout.EndHorizontal();
            int aiCount = 0;
            if (!_runMoving)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("计算次数", GUILayout.Width(100));
                int simCount;
                if (int.TryParse(GUILayout.TextField(_aiSimCount.ToString(), GUILayout.Width(50)), out simCount))
                {
                    _aiSimCount = simCount;
                }
                GUILayout.EndHorizontal();
                aiCount = _aiSimCount;
            }
            else
            {
                aiCount = _runMovingCount;
            }
            // The win rate uses the configured run count; 14 wins out of 20 shows 70.00%.
            float winProcess = _aiWinCount * 1.0f / aiCount;
            GUILayout.Label("胜率:" + string.Format("{0:F}",winProcess * 100) + "%");
            GUILayout.HorizontalSlider(winProcess, 0, 1);
            if(_isRunningAI)
            {
                GUILayout.Label("进度:" + string.Format("{0:F}", _aiSimProcess * 100) + "%");
                GUILayout.HorizontalSlider(_aiSimProcess, 0, 1);
            }
            else if(_inputError != null)
            {
                GUILayout.Label(_inputError, redStyle);
            }
            else if(GUILayout.Button("GO"))
            {
                if (SaveCheck())
                {
                    ClearUserScore();
                    _isRunningAI = true;
                    RunAiSim(Save(), GetUsedItems());
                }
            }
            if (!_isRunningAI && _aiLeftMoveList != null && _aiLeftMoveList.Count > 0)
            {
                if (!_runMoving)
                {
                    // Normal mode shows the average moves or time left, taken over successful runs
                    // only.
                    int count = _aiLeftMoveList.Count;
                    float total = 0;
                    for (int i = 0; i < _aiLeftMoveList.Count; i++)
                    {
                        total += _aiLeftMoveList[i];
                    }
                    float ave = total / count;
                    string strAve = _aiMode == ZMapMode.MOVE ? "平均剩余步数：" : "平均剩余时间：";
                    GUILayout.Label(strAve + ave.ToString(), GUILayout.Width(350));
                }
                else
                {
                    // In step-count mode each successful run contributes the limit minus what was
                    // left; with limit 1000 and 940 left, the run used 60. The average divides the
                    // sum by _runMovingCount, not by the number of successes.
                    _runMovingMin = _runMovingLimit * 1.0f;
                    _runMovingMax = 0;
                    float total = 0;
                    for (int i = 0; i < _aiLeftMoveList.Count; i++)
                    {
                        float res = _runMovingLimit - _aiLeftMoveList[i];
                        if (res < _runMovingMin) _runMovingMin = res;
                        if (res > _runMovingMax) _runMovingMax = res;
                        total += res;
                    }
                    _runMovingAve = total / _runMovingCount;
                    string max = _aiMode == ZMapMode.MOVE ? "最大步数：" : "最长时间：";
                    string min = _aiMode == ZMapMode.MOVE ? "最小步数：" : "最短时间：";
                    string ave = _aiMode == ZMapMode.MOVE ? "平均步数：" : "平均时间：";
                    GUILayout.Label("运行次数：" + _runMovingCount.ToString(), GUILayout.Width(350));
                    GUILayout.Label(max + _runMovingMax.ToString(), GUILayout.Width(350));
                    GUILayout.Label(min + _runMovingMin.ToString(), GUILayout.Width(350));
                    GUILayout.Label(ave + _runMovingAve.ToString(), GUILayout.Width(350));

                }
                GUILayout.Label("平均shuff次数：" + _autoShuffCount.ToString(), GUILayout.Width(350));
            }

            // Unit test section. The folder comes from UNIT_PATH in PlayerPrefs or defaults to the
            // project's M3UnitTest folder, and the folder dialog's result is stored back.
            float unitTestProcess = 0;
            if(_unitCount > 0)
            {
                unitTestProcess = _unitPassed * 1.0f / _unitCount;
            }
            if (string.IsNullOrEmpty(_unitTestPath))
            {
                string path = PlayerPrefs.GetString("UNIT_PATH", Application.dataPath + "/M3UnitTest");
                if (!string.IsNullOrEmpty(path))
                {
                    _unitTestPath = path;
                }
            }
            GUILayout.Label("单元测试目录");
            GUILayout.Label(_unitTestPath);
            if (GUILayout.Button("切换目录"))
            {
                _unitTestPath = FileBrowser.OpenSingleFolder("选择单元测试的目录", _unitTestPath);
                PlayerPrefs.SetString("UNIT_PATH", _unitTestPath);
            }
            GUILayout.Label("进度 : " + _unitPassed + "/" + _unitCount);
            GUILayout.HorizontalSlider(unitTestProcess, 0, 1);
            if (GUILayout.Button("单元测试"))
            {
                UnitTest(_unitTestPath);
            }
            GUILayout.TextArea(_unitUnPassedMsg);
            GUILayout.EndVertical();
        }

        void ClearUserScore()
        {
        }

        /// <summary>
        /// Resizes the board only when confirmed; Save reads the same fields, and int.Parse throws
        /// on text that is not a number.
        /// </summary>
        void MapSize()
        {
            GUILayout.BeginHorizontal("Box");
            GUILayout.Label("宽", GUILayout.Width(30));
            _map_width = GUILayout.TextField(_map_width, GUILayout.Width(50));
            GUILayout.Label("高", GUILayout.Width(30));
            _map_height = GUILayout.TextField(_map_height, GUILayout.Width(50));
            if (GUILayout.Button("确认"))
            {
                _mapController.SetMapSize(int.Parse(_map_width), int.Parse(_map_height));
            }
            GUILayout.EndHorizontal();
        }

        void GameItem()
        {
            GUILayout.Box("游戏道具");
            GUILayout.BeginVertical("Box");
            GUILayout.BeginHorizontal();
            _levelItems[0] = GUILayout.Toggle(_levelItems[0], "道具1");
            _levelItems[1] = GUILayout.Toggle(_levelItems[1], "道具2");
            _levelItems[2] = GUILayout.Toggle(_levelItems[2], "道具3");
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Two toggles bound to _moveMode act as radio buttons; the limit field appears beside
        /// whichever is active, and both edit _map_limit.
        /// </summary>
        void GameMode()
        {
            GUILayout.Box("游戏模式");
            GUILayout.BeginVertical("Box");
            GUILayout.BeginHorizontal(GUILayout.MaxWidth(100));
            _moveMode = GUILayout.Toggle(_moveMode, "步数");
            if(_moveMode)
            {
                _map_limit = GUILayout.TextField(_map_limit, GUILayout.Width(50));
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal(GUILayout.MaxWidth(100));
            _moveMode = !GUILayout.Toggle(!_moveMode, "时间");
            if (!_moveMode)
            {
                _map_limit = GUILayout.TextField(_map_limit, GUILayout.Width(50));
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        void InitCollectionTarget()
        {
            _collectionTarget = new EditorCollectionTarget();
        }
        
        /// <summary>
        /// Returns the toggle state, but refuses to turn on, or keep on, any target once count has
        /// reached MaxTarget; each target left on raises count.
        /// </summary>
        bool TargetToggle(bool value, string name, ref int count)
        {
            if (GUILayout.Toggle(value, name) && count < MaxTarget)
            {
                count++;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// targetCount restarts at 0 on each draw, so only the first two checked targets, in the
        /// draw order normal, collection, special, stay on. Loading three normal targets, for
        /// example, leaves only the first two checked after one draw.
        /// </summary>
        void GameTarget()
        {
            GUILayout.Box("游戏目标");
            GUILayout.BeginVertical("Box");
            int targetCount = 0;
            _normalTargetGroup = GUILayout.Toggle(_normalTargetGroup, "普通元素");
            if (_normalTargetGroup)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Space(30);
                GUILayout.BeginVertical();
                for (int i = 0; i < _normalTarget.count; i++)
                {
                    GUILayout.BeginHorizontal();
                    var item = _normalTarget.GetItem(i);
                    item.selected = TargetToggle(item.selected, item.name, ref targetCount);
                    item.value = GUILayout.TextField(item.value, GUILayout.Width(50));
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }
            else
            {
                for (int i = 0; i < _normalTarget.count; i++)
                {
                    _normalTarget.GetItem(i).selected = false;
                }
            }

            GUILayout.BeginHorizontal();
            // Bread uses a plain toggle and is not limited by MaxTarget.
            _breadTarget.selected = GUILayout.Toggle(_breadTarget.selected, "面包");
            if(_breadTarget.selected)
            {
                 _breadTarget.value = GUILayout.TextField(_breadTarget.value, GUILayout.Width(50));
            }
            GUILayout.EndHorizontal();
            _collectionTargetGroup = TargetToggle(_collectionTargetGroup, "掉落物", ref targetCount);
            if(_collectionTargetGroup)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Space(30);
                GUILayout.BeginVertical();
                _collectionTarget.total = TextFieldWithLabel(0, "收集数量", _collectionTarget.total);
                _collectionTarget.min = TextFieldWithLabel(0, "掉落阀值", _collectionTarget.min);
                _collectionTarget.collection1 = GUILayout.Toggle(_collectionTarget.collection1, "掉落物1");
                _collectionTarget.collection2 = GUILayout.Toggle(_collectionTarget.collection2, "掉落物2");
                _collectionTarget.collection3 = GUILayout.Toggle(_collectionTarget.collection3, "掉落物3");
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }
            
            for (int i = 0; i < _specialTarget.count; i++)
            {
                var item = _specialTarget.GetItem(i);
                item.selected = TargetToggle(item.selected, item.name, ref targetCount);
            }
			
			GUILayout.EndVertical();
        }

        /// <summary>
        /// Opens the tip window with a message and an optional callback; a second call before it
        /// closes replaces both the text and the callback.
        /// </summary>
        void ShowTip(string tip, Action<bool> callback = null)
        {
            _showTip = true;
            _tipStr = tip;
            _tipCallback = callback;
        }

        /// <summary>
        /// Both buttons close the window and call the callback after a 0.1 s delay set through
        /// Delay, with true for OK and false for NO.
        /// </summary>
        void DoTip(int windowID) {
            GUILayout.BeginVertical();
            GUILayout.Space(30);
            if (GUILayout.Button("OK"))
            {
                this.Delay(0.1f, () => {
                    _showTip = false;
                    if (_tipCallback != null)
                    {
                        _tipCallback(true);
                    }
                });
            }
            GUILayout.Space(20);
            if (GUILayout.Button("NO"))
            {
                this.Delay(0.1f, () => {
                    _showTip = false;
                    if (_tipCallback != null)
                    {
                        _tipCallback(false);
                    }
                });
            }
            GUILayout.EndVertical();
        }

        #endregion
    }
}
