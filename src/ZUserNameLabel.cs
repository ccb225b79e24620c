/*
 * Sets a Text on the same object to the user's name on each name event; without a Text it
 * subscribes to nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZUserNameLabel : ZComponentBase
{
    Text label;

    private void Start()
    {
        label = GetComponent<Text>();
        if(label != null)
        {
            var ec = GetEventComp();
            ec.Listen<UserDataProps.Name>(evt =>
            {
                label.text = evt.name;
            });
        }
    }
}
