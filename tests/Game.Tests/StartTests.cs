using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest {
    [Fact]
    public void StartBindsTheGameAndHandsAppViewSettingsOn() {
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "settings"));
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings", "system.json"), "{\"fov\": 70}");

        var main = StartGame(app => app.ammoDecay = 33f);
        var binder = Binder(main);

        Assert.Equal(33f, binder.GetInstance<ISetting<float>>(SWorld.fAMMO_DECAY).val);
        Assert.Same(main.transform, binder.GetInstance<ISetting<Transform>>(GApp.tCONTEXT_PARENT).val);
        // GameStartCmd made the graphics manager, which pushed the saved file into the settings.
        Assert.Equal(70f, binder.GetInstance<ISetting<float>>(SPerf.fFOV).val);
        // SL0Wrapper was made at start: the instance it set then is the context's singleton.
        var madeAtStart = typeof(SL0Wrapper).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.Same(madeAtStart, binder.GetInstance<SL0Wrapper>());

        var second = new GameObject("App2");
        second.transform.SetParent(main.transform);
        second.AddComponent<AppView>().ammoDecay = 5f;
        Frames(2);
        Assert.True(second == null);
        Assert.Equal(33f, binder.GetInstance<ISetting<float>>(SWorld.fAMMO_DECAY).val);
    }
}
