// The host's part: loads the "Main" scene (one GameObject with FennoDorRuntime), or the level editor's
// "Editor" scene when an argument names it, runs the engine stand-in's player loop for a number of
// frames, then prints the scene as the editor's hierarchy shows it.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 600;
        bool hasServer = false;
        string scene = "Main";
        foreach (string arg in args)
        {
            if (arg.StartsWith("http://") || arg.StartsWith("https://"))
            {
                PlayerPrefs.SetString("main_url", arg);
                PlayerPrefs.SetString("ota_url", arg + "/ota");
                hasServer = true;
            }
            else if (char.IsDigit(arg[0]))
            {
                frames = int.Parse(arg);
            }
            else
            {
                scene = arg;
            }
        }

        if (scene == "Editor")
        {
            EditorScene.Load();
        }
        else
        {
            MainScene.Load();
        }
        // Frames never sleep, while the server's replies arrive on their own threads: with a server,
        // each frame leaves a millisecond for them, so a login's few round trips fit in the frames.
        for (int i = 0; i < frames; i++)
        {
            PlayerLoopHost.Step();
            if (hasServer)
            {
                Thread.Sleep(1);
            }
        }

        foreach (GameObject root in PlayerLoopHost.RootObjects())
        {
            Print(root.transform, 0);
        }
        return 0;
    }

    private static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        string line = new string(' ', depth * 2) + t.name;
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            line += ": " + text.text.Replace("\n", " ");
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            Print(child, depth + 1);
        }
    }
}
