/*
 * Keeps the latest 60 log messages and, while a UI Text target is set, rewrites that Text with all
 * of them, one per line.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZDebugLogger : Singleton<ZDebugLogger>
{
    private bool open;
    private UnityEngine.UI.Text output;
    private readonly Queue<string> log = new Queue<string>();

    public void Init()
    {
    }

    public bool Switch(UnityEngine.UI.Text o)
    {
        // Each call flips visibility and rebinds the output, so the first call shows the Text and
        // the next one hides it.
        open = !open;
        output = o;
        output.gameObject.SetActive(open);
        Print();
        return open;
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // The queue holds at most 60 entries, and the oldest message is dropped once a 61st
        // arrives.
        log.Enqueue(logString);
        if (log.Count > 60)
        {
            log.Dequeue();
        }
        Print();
    }

    private void Print()
    {
        if (output != null)
        {
            output.text = string.Empty;
            foreach (string s in log)
            {
                output.text += s + "\n";
            }
        }
    }
}
