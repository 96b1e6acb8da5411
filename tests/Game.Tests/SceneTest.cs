using System;
using System.IO;
using System.Reflection;
using Sigtrap.BetterUI;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and an empty data folder, as the engine's world is global.
/// Serialized fields are set by name, as a scene file would hold them.
/// </summary>
public abstract class SceneTest {
    protected SceneTest() {
        EngineLoop.Reset();
        Rewired.VirtualDevice.Clear();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// Starts the program as the host does: the scene's context object with the start component and
    /// AppView beside it, set up before they wake, then one frame.
    /// </summary>
    protected static GameObject StartGame(Action<AppView> setUp = null) {
        var main = new GameObject("Main");
        main.SetActive(false);
        main.AddComponent<GameContextView>();
        var view = main.AddComponent<AppView>();
        setUp?.Invoke(view);
        main.SetActive(true);
        Frames(1);
        return main;
    }

    protected static IInjectionBinder Binder(GameObject main) {
        return main.GetComponent<GameContextView>().context.injectionBinder;
    }

    static FieldInfo Field(object target, string field) {
        for (var t = target.GetType(); t != null; t = t.BaseType) {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new System.ArgumentException(field);
    }

    protected static T Set<T>(T target, string field, object value) {
        Field(target, field).SetValue(target, value);
        return target;
    }

    protected static V Get<V>(object target, string field) {
        return (V)Field(target, field).GetValue(target);
    }

    protected static void Frames(int n) {
        EngineLoop.Run(n);
    }

    // Scene building for the menu tests: a child, a component on a new child, fields by name, a
    // button, a click.
    protected static GameObject Child(GameObject parent, string name, bool active = true) {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    protected static UIInteractable Button(GameObject parent, string name, bool label = false) {
        var b = Add<UIInteractable>(parent, name);
        if (label) Add<LangText>(b.gameObject, "Text");
        return b;
    }

    protected static void SetAll(object target, params object[] fields) {
        for (int i = 0; i < fields.Length; i += 2) Set(target, (string)fields[i], fields[i + 1]);
    }

    protected static void Click(Component c) {
        c.GetComponent<BetterButton>().OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }
}
