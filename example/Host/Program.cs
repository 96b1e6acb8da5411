using System;
using UnityEngine;

/// <summary>
/// Does the engine's part and no more: makes the scene's context object with the start component and
/// AppView, and the input view under it, as the scene holds them, then runs frames until the game
/// quits or the frame count (the first argument) runs out.
/// </summary>
public static class Program {
    public static int Main(string[] args) {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        var main = new GameObject("Main");
        main.SetActive(false);
        main.AddComponent<GameContextView>();
        main.AddComponent<AppView>();
        Under(main, "Input").AddComponent<Input_View>();
        main.SetActive(true);
        EngineLoop.Run(frames);
        Console.WriteLine("Ran " + Time.frameCount + " frames" + (EngineLoop.quitRequested ? "; the game quit." : "."));
        return 0;
    }

    static GameObject Under(GameObject parent, string name) {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
