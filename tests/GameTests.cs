using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene from a new load, with no saved values.</summary>
public class GameTests
{
    public GameTests()
    {
        Loop.LoadScene();
        PlayerPrefs.DeleteAll();
        UserSettings.SoundEnabled = true;
        Example.Build();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Example.Run(line);
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static Vector3 Runner => GameObject.Find("Player").transform.position;

    [Fact]
    public void Run_MovesForwardFasterShowsDistanceAndTheCameraFollows()
    {
        Run("wait 2");
        Assert.InRange(Find<Player>("Player").boost, 15.4f, 15.6f);
        Assert.InRange(Runner.z, 24f, 25f);
        Assert.Equal("24", Find<UILabel>("lDistance").text);
        Assert.Equal("24", Find<UILabel>("lBestDistance").text);
        Assert.Equal(-8f, GameObject.Find("Main Camera").transform.position.z - Runner.z, 3);
    }
}
