/*
 * Shows the failed banner, either the normal or the unlimited version. After showtime seconds it
 * closes itself and then runs the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZM3_Level_Failed_Dialog : FennoDorDialogBase {

    public GameObject normal;
    public GameObject unlimited;

    public void Init(float showtime, bool isUnlimited, Action callback) {
        normal.SetActive(!isUnlimited);
        unlimited.SetActive(isUnlimited);

        StartCoroutine(Wait(showtime, callback));
    }

    System.Collections.IEnumerator Wait(float time, Action callback) {
        yield return new WaitForSeconds(time);
        OnClose();
        // The callback runs after OnClose and is not null-checked, so callers must pass one.
        callback();
    }

}
