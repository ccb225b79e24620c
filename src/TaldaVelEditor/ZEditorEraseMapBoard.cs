/*
 * Draws the level editor's overlays over an erase-map board: text labels for drop points,
 * collection drops and collect points, and see-through coloured squares for three per-cell weight
 * layers. Awake builds four child roots under the current map grid. InitMap must run next; it
 * records the board size, sizes the three sprite grids and shifts the roots so the board is
 * centred. After that the Set… methods are called per cell and change only that cell's overlay,
 * while the Display methods show or hide a whole layer at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using TaldaVel;

namespace TaldaVelEditor{
public class ZEditorEraseMapBoard : ZEraseMapBoard
{



    /// <summary>
    /// Board size in cells, recorded by InitMap; the dictionary keys (y * _width + x) and the
    /// bounds check in SetItemBoosterView both depend on it.
    /// </summary>
    private int _width;
    private int _height;
    
    /// <summary>
    /// Each overlay layer has its own root so the whole layer can be shown, hidden or moved
    /// together; _editorRoot holds every text label.
    /// </summary>
    private Transform _editorRoot;
    private Transform _itemBoosterRoot;
    private Transform _cellWeightRoot;
    private Transform _collectionWeightRoot;


    /// <summary>
    /// Label transforms keyed by cell index y * _width + x; on a 9-wide board cell (2,3) is key 29.
    /// A key is present only while its label exists.
    /// </summary>
    private Dictionary<int, Transform> _dropViews = new Dictionary<int, Transform>();
    private Dictionary<int, Transform> _collectionDropViews = new Dictionary<int, Transform>();
    private Dictionary<int, Transform> _collectPointViews = new Dictionary<int, Transform>();
    

    /// <summary>
    /// Per-cell renderers for each weight layer, filled in lazily; once a renderer is created it is
    /// reused and only shown, hidden or recoloured.
    /// </summary>
    private ZMapUtil<SpriteRenderer> _itemBoosterViews;
    private ZMapUtil<SpriteRenderer> _cellWeightViews;
    private ZMapUtil<SpriteRenderer> _collectionWeightViews;

    /// <summary>
    /// One 128x128 white sprite shared by all three weight layers, built on first use and tinted
    /// per cell.
    /// </summary>
    private Sprite _whiteSprite;

    public override void Awake()
    {
        // CreateRoot parents each root to currentMapGrid, so that grid must exist by the time
        // base.Awake returns.
        base.Awake();

        _editorRoot = CreateRoot("editor_root");
        _cellWeightRoot = CreateRoot("cellWeight_root");
        _itemBoosterRoot = CreateRoot("itemGen_root");
        _collectionWeightRoot = CreateRoot("collectionWeight_root");
    }


    private Transform CreateRoot(string name){
        GameObject root = new GameObject(name);
        root.layer = ZEraseDefine.M3_Layer;
        root.transform.parent = currentMapGrid.transform;
        root.transform.localPosition = Vector3.zero;
        root.transform.localScale = Vector3.one;
        return root.transform;
    }



    public void InitMap(ZEditorEraseMap eraseMap)
    {
        _width = eraseMap.width;
        _height = eraseMap.height;


        // Input is optional; when it is present it is sized to the board and listens for tap and
        // slide gestures.
        if (_input != null){
            _input.Init(_width, _height);
            _input.RegisterGesture(ZGestureRecognizer2d.GestureType.TAP, ZGestureRecognizer2d.GestureType.SLIDE);
        }

        currentMapGrid.InitRoot(_width,_height);
        currentMapGrid.groundView.InitEditorMap(eraseMap);
        // The three sprite grids are created here, so the weight setters need InitMap to have run
        // first.
        _itemBoosterViews = new ZMapUtil<SpriteRenderer>(_width, _height);
        _cellWeightViews = new ZMapUtil<SpriteRenderer>(_width, _height);
        _collectionWeightViews = new ZMapUtil<SpriteRenderer>(_width, _height);


        //对齐中心
        Vector3 pos = currentMapGrid.transform.localPosition;
        // Shifts the overlay roots back by half the board at 128 units per cell; a 9 by 7 board
        // moves them -576 on x and -448 on y, and z drops by 1 so they sit in front.
        pos.x += _width * 128 * -0.5f;
        pos.y += _height * 128 * -0.5f;
        pos.z -= 1;//z轴上靠前一点
        _editorRoot.localPosition = pos;
        _itemBoosterRoot.localPosition = pos;
        _cellWeightRoot.localPosition = pos;
        _collectionWeightRoot.localPosition = pos;
    }

    //只是地图大小发生变化
    public void SyncMapSize(ZEditorEraseMap eraseMap){

        // Only the ground view is resynced; _width, _height and the overlay grids keep the sizes
        // set by InitMap.
        currentMapGrid.groundView.SyncEditorGround(eraseMap);
        
    }




    /// <summary>
    /// An index of -1 only clears the cell; any other index replaces the old label with a new one
    /// that reads drop- followed by the index and sits 40 units higher.
    /// </summary>
    public void SetDrop(ZCoordinate co, int index =-1)
    {
        int key = co.y * _width + co.x;
        Transform tf;
        if (_dropViews.TryGetValue(key, out tf)){
            Destroy(tf.gameObject);
            _dropViews.Remove(key);
        }
        if (index != -1)
            _dropViews.Add(key, CreateLabel("drop-" + index, _editorRoot, Coordinate2Pos(co), 40));
    }

    public void SetCollectionDrop(ZCoordinate co, bool value){
        int key = co.y * _width + co.x;
        Transform tf;
        if (_collectionDropViews.TryGetValue(key, out tf)){
            // Setting true on a cell that already has a label keeps that label, so repeated calls
            // never stack duplicates; false destroys it, and false on an empty cell does nothing.
            if (value)
                return;
            Destroy(tf.gameObject);
            _collectionDropViews.Remove(key);
        }
        if (value){
            _collectionDropViews.Add(key, CreateLabel("掉落", _editorRoot, Coordinate2Pos(co)));
        }
    }

    public void SetCollectPoint(ZCoordinate co, bool value)
    {
        int key = co.y * _width + co.x;
        Transform tf;
        if (_collectPointViews.TryGetValue(key, out tf))
        {
            // Same add-once, remove-on-false rule as SetCollectionDrop.
            if (value)
                return;
            Destroy(tf.gameObject);
            _collectPointViews.Remove(key);
        }

        if (value)
        {
            _collectPointViews.Add(key, CreateLabel("收集", _editorRoot, Coordinate2Pos(co)));
        }
    }

    /// <summary>
    /// The three weight setters share SetItemBoosterView and differ only in which sprite grid and
    /// root they draw into.
    /// </summary>
    public void SetCellWeightType(ZCoordinate co, int type){
        SetItemBoosterView(_cellWeightViews, _cellWeightRoot, co, type);
    }

    public void SetCollectionWeightType(ZCoordinate co, int type){
        SetItemBoosterView(_collectionWeightViews, _collectionWeightRoot, co, type);
    }

    public void SetItemBoosterType(ZCoordinate co, int type){
        SetItemBoosterView(_itemBoosterViews, _itemBoosterRoot, co, type);
    }

    //设置基础权重
    public void SetItemBoosterView(ZMapUtil<SpriteRenderer> views , Transform parent , ZCoordinate co, int type)
    {
        // Coordinates outside the recorded board size are ignored and nothing is created.
        if (!co.IsInBox(_width, _height))
            return;
        
        if (_whiteSprite == null)
        {
            // A pixels-per-unit value of 1 makes the sprite 128 world units wide, the same 128
            // units per cell that InitMap uses to centre the board.
            Texture2D tex = new Texture2D(128, 128, TextureFormat.ARGB32, false);
            for (int i = 0; i < 128; i++){
                for (int j = 0; j < 128; j++){
                    tex.SetPixel(i,j, Color.white);
                }
            }
            tex.Apply();
            _whiteSprite = Sprite.Create(tex, new Rect(0, 0,  128, 128), new Vector2(0.5f,0.5f), 1);
        }
        
        
        // A cell's renderer is made on first use, placed at the cell position with z 0 under the
        // given root, and stored so later calls only change it.
        SpriteRenderer sp = views.Get(co.x, co.y);
        if (sp == null){
            Vector2 pos = Coordinate2Pos(co);

            GameObject go = new GameObject("Booster", typeof(SpriteRenderer));
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(pos.x,pos.y,0);
            sp = go.GetComponent<SpriteRenderer>();
            sp.sprite = _whiteSprite;
            GameUtils.SetRenderLayerAndOrder(go, "Ground", 1000);
            go.layer = ZEraseDefine.M3_Layer;
            views.Set(co.x, co.y, sp);
        }

        // Type 0 hides the square, 1 tints it green, and any other value tints it red, both
        // colours at 40% opacity; type 2 and type -1 both give red.
        if (type == 0){
            sp.enabled = false;
        }
        else if (type == 1){ // 可以生成
            sp.enabled = true;
            sp.color = new Color(0,1,0,0.4f);
        }else{
            sp.enabled = true;
            sp.color = new Color(1, 0, 0, 0.4f);
        }
    }

    public void SetItemBoosterDisplay(bool val)
    {
        _itemBoosterRoot.gameObject.SetActive(val);
    }

    public void SetCellWeightDisplay(bool val)
    {
        _cellWeightRoot.gameObject.SetActive(val);
    }

    public void SetCollectionWeightDisplay(bool val)
    {
        _collectionWeightRoot.gameObject.SetActive(val);
    }

    /// <summary>
    /// Builds a world-space Canvas holding bold, black, centred Text at size 30; txt is both its
    /// text and its object name, offset raises it on y, and z is fixed at 20.
    /// </summary>
    private Transform CreateLabel(string txt, Transform parent, Vector2 position, int offset = 0)
    {
        GameObject go = new GameObject(txt, typeof(Text), typeof(Canvas));
        go.layer = LayerMask.NameToLayer("UI");
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(position.x, position.y + offset, 20);
        Text tx = go.GetComponent<Text>();
        tx.fontStyle = FontStyle.Bold;
        tx.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        tx.alignment = TextAnchor.MiddleCenter;
        tx.fontSize = 30;
        tx.color = Color.black;
        tx.text = txt;

        Canvas cs = go.GetComponent<Canvas>();
        cs.renderMode = RenderMode.WorldSpace;
        cs.sortingLayerName = "UponGameUI"; //确保丝带在掉珠子上方显示

        return go.transform;
    }

    public void UpdateOffset(ZCoordinate offset)
    {
        // Moves the grid, and every overlay root with it, by 128 units per row of offset.y;
        // offset.x is not used, and x and z are set to 0.
        currentMapGrid.transform.localPosition = new Vector3(0, 128 * offset.y, 0);
    }
}
}
