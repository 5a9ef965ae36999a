using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh engine with the example's scenes and its settings in a new file.
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        PlayerPrefs.Open(prefsFile);
        Engine.Reset();
        Scenes.Register();
    }

    // No script may throw during a test.
    public void Dispose() => Assert.Equal(0, Engine.errors);

    protected static T Find<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));

    protected static void ClickOn(Component target)
    {
        var p = Camera.main.WorldToScreenPoint(target.transform.position);
        Engine.Click(p.x, p.y);
    }

    protected static GameLogic Logic => Find<GameLogic>("GameLogic");

    // Scene 1 as the program loads it, past its first frame.
    protected static void LoadGame()
    {
        Engine.Load(1);
        Engine.Run(0.1f);
    }

    // Play, then the click that closes the help window.
    protected static void StartLevel()
    {
        ClickOn(Find<UI_MainMenu>("MainMenu").playButton);
        Engine.Click(400, 300);
        Engine.Frame();
    }

    // The level with no bugs of its own, for bugs put in play by hand.
    protected static void StartQuietLevel()
    {
        LoadGame();
        StartLevel();
        Find<EnemySpawner>("EnemySpawner").enabled = false;
    }

    // A bug from the level spawner's pools (0 ants, 1 beetles, 2 ladybugs), put in play at a point.
    protected static Enemy Spawn(int pool, float x, float z)
    {
        var enemy = Find<EnemySpawner>("EnemySpawner").enemiesPool[pool].GetEnemy();
        enemy.transform.position = new Vector3(x, 0, z);
        enemy.setLookForPizzaLocation(GameObject.Find("Pizza").transform);
        Engine.Frame();
        return enemy;
    }

    protected static void RunUntil(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.step) Engine.Frame();
        Assert.True(done());
    }

    // The living bugs of a kind in play.
    protected static Enemy[] Bugs(string kind) => GameObject.FindGameObjectsWithTag("enemy")
        .Where(g => g.name == kind + "(Clone)").Select(g => (Enemy)g.GetComponent(typeof(Enemy))).Where(e => e.collider.enabled).ToArray();
}
