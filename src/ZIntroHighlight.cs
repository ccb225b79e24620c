/*
 * Holds a list of intro step names and runs in edit mode too.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ZIntroHighlight : ZComponentBase
{
    public List<string> bindIntroSteps = new List<string>();

}
