// One test a job (../shared/jobs.md), each through the scene as the example builds it.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static void Load(string scene)
    {
        Scenes.Register();
        Time.timeScale = 1f;
        Host.Load(scene);
        Host.Frame();
    }

    [Fact]
    public void PauseMenuFreezesAndResumes()
    {
        Load("CleaningLvl");
        Host.Key(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Pause Panel"));
        Host.Key(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Pause Panel"));
    }
}
