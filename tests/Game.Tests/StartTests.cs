using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest {
    [Fact]
    public void StartBindsTheGameAndHandsAppViewSettingsOn() {
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "settings"));
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings", "game.json"), "{\"tutorial\": false}");

        var main = StartGame(app => app.ammoDecay = 33f);
        var binder = Binder(main);

        Assert.Equal(33f, binder.GetInstance<ISetting<float>>(SWorld.fAMMO_DECAY).val);
        Assert.Same(main.transform, binder.GetInstance<ISetting<Transform>>(GApp.tCONTEXT_PARENT).val);
        // GameStartCmd made the preference manager, which pushed the saved file into the settings.
        Assert.False(binder.GetInstance<ISetting<bool>>(SGame.bTUTORIAL).val);
        Assert.Equal(GameState.GENERATING, binder.GetInstance<ISetting<GameState>>().val);
        Assert.Equal(1, SL0Wrapper.difficulty);

        var second = new GameObject("App2");
        second.transform.SetParent(main.transform);
        second.AddComponent<AppView>().ammoDecay = 5f;
        Frames(2);
        Assert.True(second == null);
        Assert.Equal(33f, binder.GetInstance<ISetting<float>>(SWorld.fAMMO_DECAY).val);
    }
}
