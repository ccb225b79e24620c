/*
 * Shop dialog that lists pack and gem offers as clones of two template objects. Init builds the
 * clones, records them in _allItems, and schedules staggered open animations for only the first
 * two packs and first four gems. OnExpand reveals every item in table order and enables scrolling.
 * OnClose animates the visible items out and pops the dialog. A verified purchase event also
 * closes it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ZMainShopDialog : FennoDorDialogBase
{
    public enum FromWhere
    {
        noGem,
        popUp,
        iapShop
    }

    public GameObject gemPrefab;

    public GameObject packagePrefab;

    public GameObject expandButton;

    public RectTransform layoutRoot;

    public ScrollRect scrollRect;

    public RectTransform contentRootParent;
    public RectTransform contentRoot;

    /// <summary>
    /// Set only from outside. When true, closing skips the gem rewarded-video offer.
    /// </summary>
    private bool _hasPurchaseAction;

    private readonly List<Item> _allItems = new List<Item>();

    /// <summary>
    /// Passed to each item's Init, so SetSlot must run before Start for the items to receive it.
    /// </summary>
    private string _slot;

    private float AnimInterval = 0.05f;

    private class Item
    {
        public ZComponentBase comp;

        public ZTableIapStore.Entry entry;

        public Item(ZComponentBase comp, ZTableIapStore.Entry entry)
        {
            this.comp = comp;
            this.entry = entry;
        }
    }

    public void SetSlot(string slot)
    {
        _slot = slot;
    }

    private void Awake()
    {
        // Scrolling stays off until OnExpand.
        scrollRect.enabled = false;
    }

    // Use this for initialization
    private void Start()
    {
        Init();
        var eventComp = GetEventComp();
        eventComp.Listen<GameEvents.IAP_PurchaseVerified>(evt =>
        {
            if (gameObject != null)
            {
                OnClose();
            }
        });
    }

    public bool hasPurchaseAction
    {
        set => _hasPurchaseAction = value;
    }

    private void Init()
    {
        _allItems.Clear();
        var beginner = new ZShopShowItems("beginner");
        var package = new ZShopShowItems("package");
        var gem = new ZShopShowItems("gem");

        // Beginner packs show only if never bought and with time left. Package entries are added
        // unfiltered.
        var packList = beginner.GetFullList().Where(e =>
            FennoDorTableTools.GetPurchaseCount(e) == 0 && FennoDorTableTools.GetPackLeftTime(e) > 0).ToList();
        packList.AddRange(package.GetFullList());
        packagePrefab.SetActive(false);
        var delay = 0.0f;
        for (var i = 0; i < packList.Count; i++)
        {
            var item = Instantiate(packagePrefab, packagePrefab.transform.parent, false);
            var comp = item.GetComponent<ZShopPackItem>();

            // Play open ainm
            if (i < 2)
            {
                item.SetActive(true);
                PlayOpenAnim(comp, delay);
                // Shown packs open one interval apart: delays 0 and 0.05, leaving 0.1 for the
                // gems.
                delay += AnimInterval;
            }
            else
            {
                // Hide
                item.SetActive(false);
            }

            comp.Init(packList[i], this, _slot);
            _allItems.Add(new Item(comp, packList[i]));
        }

        var gemList = gem.GetFullList();
        gemPrefab.SetActive(false);
        for (int i = 0; i < gemList.Count; i++)
        {
            var item = Instantiate(gemPrefab, gemPrefab.transform.parent, false);
            var comp = item.GetComponent<ZShopGemItem>();

            // Play open ainm
            if (i < 4)
            {
                item.SetActive(true);
                PlayOpenAnim(comp, delay);
                // Gems open in pairs. With 0.1 carried over from two packs, gems 0 and 1 start at
                // 0.1 and gems 2 and 3 at 0.15.
                if (i % 2 == 1)
                {
                    delay += AnimInterval;
                }
            }
            else
            {
                // Hide
                item.SetActive(false);
            }

            comp.Init(gemList[i], this, _slot);
            _allItems.Add(new Item(comp, gemList[i]));
        }

        // The layout is rebuilt first so the sizes are final before centering. lx is half the
        // spare width: a parent 800 wide with content 600 wide gives 100.
        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutRoot);
        var lx = (contentRootParent.rect.width - contentRoot.rect.width) / 2;
        contentRoot.anchoredPosition = new Vector2(lx, 0);
        foreach (var entry in _allItems)
        {
            // Deactivates items after the layout has measured them. Each PlayOpenAnim callback
            // activates its item again.
            if (entry.comp.gameObject.activeSelf)
            {
                entry.comp.gameObject.SetActive(false);
            }
        }
    }

    public void OnExpand()
    {
        scrollRect.enabled = true;
        float delay = 0.0f;
        // Sorts by ascending Order. The sibling indices set below make the on-screen order match.
        _allItems.Sort((a, b) => a.entry.Order - b.entry.Order);
        for (int i = 0; i < _allItems.Count; i++)
        {
            var item = _allItems[i];
            // Every item is hidden and reopened, including ones already showing, one interval
            // apart in sorted order.
            _allItems[i].comp.gameObject.SetActive(false);

            _allItems[i].comp.transform.SetSiblingIndex(i);
            PlayOpenAnim(_allItems[i].comp, delay);
            delay += AnimInterval;
        }

        expandButton.SetActive(false);
        LayoutRebuilder.MarkLayoutForRebuild(layoutRoot);
    }

    public override void OnClose()
    {
        var delay = 0.0f;
        foreach (var item in _allItems)
        {
            if (item.comp.gameObject.activeSelf)
            {
                // All visible items start closing together after a fixed 0.1 seconds, with no
                // stagger.
                PlayCloseAnim(item.comp, 0.1f);
            }
        }

        // Handed to PopDialog as its callback. The gem rewarded-video check runs only when no
        // purchase action was flagged.
        var closeAction = new System.Action(() =>
        {
            if (_hasPurchaseAction == false)
            {
                var evtComp = GetEventComp();
                var info = GameEvents.ZGA_CheckRvAvailability.Create(ZAdLogic.RvType.gem, available =>
                {
                    var isNetworkAvailable = Application.internetReachability != NetworkReachability.NotReachable;
                    // The video is requested only if it is available and the device has some
                    // network reachability.
                    if (available)
                    {
                        if (isNetworkAvailable)
                            evtComp.Send(GameEvents.ZGA_TryShowRv.Create(ZAdLogic.RvType.gem, false));
                    }
                });
                evtComp.Send(info);
            }
        });
        Singleton<ZUIManager>.Instance.PopDialog(this, closeAction);
    }

    public void PlayOpenAnim(ZComponentBase comp, float delay)
    {
        this.Delay(delay, () =>
        {
            comp.gameObject.SetActive(true);
            comp.PlayAnimation("form_mid_open");
            LayoutRebuilder.MarkLayoutForRebuild(layoutRoot);
        });
    }

    public void PlayCloseAnim(ZComponentBase comp, float delay)
    {
        this.Delay(delay, () => { comp.PlayAnimation("form_mid_close"); });
    }
}
