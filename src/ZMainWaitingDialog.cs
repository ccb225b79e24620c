/*
 * Shows one shared "waiting" overlay that is counted by depth. Each ShowWaiting raises the depth,
 * loads the prefab the first time and reuses that cached instance afterwards. HideWaiting lowers
 * the depth and hides the overlay only when the depth reaches zero. While the overlay is visible,
 * Update spins the indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainWaitingDialog : ZComponentBase
{
    public Transform rotateObj;
    public Text message;
    public float rotateSpeed = 360;
    /// <summary>
    /// Nested Show and Hide calls must be balanced. Extra hides are clamped to zero, so a later
    /// Show starts from one again.
    /// </summary>
    private static int waitingDepth = 0;
    private static GameObject _currentDialog;

    public static void ShowWaiting(string tid = null)
    {
        waitingDepth++;
        if(_currentDialog == null)
        {
            _currentDialog = Singleton<ZUIManager>.Instance.LoadPrefabToFront("Dialogs/Main_Waiting_Dialog");
        }
        _currentDialog.SetActive(true);
        // Moving the overlay to the last sibling draws it above any UI opened since the last time
        // it was shown.
        _currentDialog.transform.SetAsLastSibling();
        ZMainWaitingDialog dlg = _currentDialog.GetComponent<ZMainWaitingDialog>();
        if(dlg != null)
        {
            dlg.SetUp(tid);
        }
    }

    public static void HideWaiting()
    {
        waitingDepth--;
        if (waitingDepth <= 0)
        {
            waitingDepth = 0;
            if(_currentDialog != null)
            {
                _currentDialog.SetActive(false);
            }
        }
    }

    public void SetUp(string tid)
    {
        // A null or empty tid hides the label, so the overlay shows only the spinner.
        if(string.IsNullOrEmpty(tid))
        {
            message.gameObject.SetActive(false);
        }
        else
        {
            message.gameObject.SetActive(true);
            ZLocalizeLabel.SetText(message, tid);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        
        if(rotateObj != null)
        {
            // rotateSpeed is in degrees per second, so the default of 360 turns the object once
            // per second.
            rotateObj.Rotate(Vector3.forward * Time.smoothDeltaTime * rotateSpeed);
        }
    }
}
