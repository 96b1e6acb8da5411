using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, as the engine's world is global. Serialized fields are set
/// by name, as a scene file would hold them.
/// </summary>
public abstract class SceneTest {
    protected SceneTest() {
        EngineLoop.Reset();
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
}
