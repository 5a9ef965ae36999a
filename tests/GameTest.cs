using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh engine with the example's scenes and its settings in a new file.
public abstract class GameTest
{
    protected readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        PlayerPrefs.Open(prefsFile);
        Engine.Reset();
        Scenes.Register();
    }

    protected static T Find<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));

    protected static void ClickOn(Component target)
    {
        var p = Camera.main.WorldToScreenPoint(target.transform.position);
        Engine.Click(p.x, p.y);
    }

    // Scene 1 as the program loads it, past its first frame.
    protected static void LoadGame()
    {
        Engine.Load(1);
        Engine.Run(0.1f);
    }
}
