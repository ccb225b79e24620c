/*
 * UI component that writes a level number into its Text. It implements IPointerClickHandler, but
 * the click handler has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ZMapNode : ZComponentBase, IPointerClickHandler
{
    public Text text;

    void Init(int leveId)
    {
        text.text = leveId.ToString();
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
    }
    #endregion
}
