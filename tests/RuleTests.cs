/*
 * Checks the game's rules one at a time. Most tests change a threshold, a prefs value or a
 * component field, then read back counts, texts and flags. Many start a level with its spawner off
 * and put bugs in play by hand at chosen points, so each bug's kind and place are known. The Ui
 * and Swatter lookups search by name on each use, so they still find the objects after a reload
 * within a test.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that play rests on.
public class RuleTests : GameTest
{
    static UI_Ingame Ui => Find<UI_Ingame>("IngameUI");
    static Swatter Swatter => Find<Swatter>("Swatter");

    [Fact]
    public void GameLogicTestsTheWinBeforeTheLoss()
    {
        LoadGame();
        // Both ends are met at the start: a score of 0 is reached at once, and a threshold of 9
        // loses with 8 slices. The win message shows that the win is tested first.
        Logic.winConditionTreshhold.score = 0;
        Logic.winConditionTreshhold.pizzaLife = 9;
        StartLevel();
        Assert.Equal("YOU WON!", Ui.GameOverUI.text);
    }

    [Fact]
    public void KilledFriendsTimeOutAndALostPizzaEachShowTheLoseWindowWithoutBonusLines()
    {
        StartQuietLevel();
        Logic.winConditionTreshhold.killedFriends = 1;
        // Pool 2 gives a ladybug, which is a friend, and swatting it meets the killed-friends
        // threshold of 1.
        ClickOn(Spawn(2, 5, -5));
        AssertLost();
        LoadGame();
        Logic.winConditionTreshhold.time = 1;
        StartLevel();
        // With a one-second limit the level is still on at 0.9 seconds and lost by 1.1.
        Engine.Run(0.9f);
        Assert.False(Ui.GameOverUI.gameObject.activeSelf);
        Engine.Run(0.2f);
        AssertLost();
        StartQuietLevel();
        // A threshold of 9 is above the pizza's 8 slices, so the next frame loses.
        Logic.winConditionTreshhold.pizzaLife = 9;
        Engine.Frame();
        AssertLost();
    }

    static void AssertLost()
    {
        Assert.True(Ui.GameOverUI.gameObject.activeSelf);
        Assert.Equal("YOU LOST!", Ui.GameOverUI.text);
        // On a loss only the score line stays active; the time, life and total lines are hidden.
        Assert.True(Ui.GO_ScoreValue_UI.transform.parent.gameObject.activeSelf);
        Assert.False(Ui.GO_TimeBonusValue_UI.transform.parent.gameObject.activeSelf);
        Assert.False(Ui.GO_LifeBonusValue_UI.transform.parent.gameObject.activeSelf);
        Assert.False(Ui.GO_TotalScoreValue_UI.transform.parent.gameObject.activeSelf);
        // The output is read here first so that the check after Escape covers only the key press,
        // which makes no click after a loss.
        Engine.Show();
        Engine.Press(KeyCode.Escape);
        Assert.DoesNotContain("sound click", Engine.Show());
    }

    [Fact]
    public void SwatterHurtsKillsPenalisesFriendsAndSwatsOncePerPress()
    {
        StartQuietLevel();
        var beetle = Spawn(1, 5, -5);
        // The button is held over the beetle. The first frame shows the hit as scale 1.1, and 0.2
        // more seconds of holding add nothing.
        Engine.mouse = Camera.main.WorldToScreenPoint(beetle.transform.position);
        Engine.button = true;
        Engine.Frame();
        Assert.Equal(1.1f, beetle.transform.localScale.x, 3);
        Engine.Run(0.2f);
        Engine.button = false;
        Engine.Frame();
        // After release the beetle is alive at scale 1 with no score, because one press swats
        // once.
        Assert.True(beetle.collider.enabled);
        Assert.Equal(1, beetle.transform.localScale.x);
        Assert.Equal(0, Swatter.GetScore());
        // A new click kills the beetle for 20. A ladybug swat then takes 10 back, counts one
        // killed friend and adds one step to the fails bar.
        ClickOn(beetle);
        Assert.False(beetle.collider.enabled);
        Assert.Equal(20, Swatter.GetScore());
        ClickOn(Spawn(2, -5, -5));
        Assert.Equal(10, Swatter.GetScore());
        Assert.Equal(1, Swatter.GetKilledFriendsNum());
        Assert.Equal(1, Ui.failsUI.currentValue);
        Assert.Contains("sound wrong", Engine.Show());
    }

    [Fact]
    public void BonusesFreezeEveryoneKillOnlyHostileBugsAndRemoveAFail()
    {
        StartQuietLevel();
        var ant = Spawn(0, 5, -5);
        var ladybug = Spawn(2, -5, -5);
        ClickOn(Find<Bonus>("BonusFreezeEveryone"));
        // Freeze stops friends as well as hostile bugs.
        Assert.Equal(0, ladybug.speed);
        var position = ant.transform.position;
        // The ant stays put for 2.9 seconds and has its speed of 4 back by 3.1, so the freeze ends
        // near three seconds.
        Engine.Run(2.9f);
        Assert.Equal(position, ant.transform.position);
        Engine.Run(0.2f);
        Assert.Equal(4, ant.speed);
        // Kill-all takes only the ant, for its 10. The spared ladybug is then swatted to count a
        // killed friend, and remove-penalty takes that count away.
        ClickOn(Find<Bonus>("BonusKillAllEnemies"));
        Assert.False(ant.collider.enabled);
        Assert.True(ladybug.collider.enabled);
        Assert.Equal(10, Swatter.GetScore());
        ClickOn(ladybug);
        Assert.Equal(1, Swatter.GetKilledFriendsNum());
        ClickOn(Find<Bonus>("BonusRemovePenalty"));
        Assert.Equal(0, Swatter.GetKilledFriendsNum());
    }

    [Fact]
    public void PoolsHandOutTheirCopiesLastSlotFirstThenNull()
    {
        LoadGame();
        var parent = new GameObject("Pool");
        var bonuses = new BonusesList { bonusType = Find<Bonus>("BonusFreezeEveryone"), quantity = 2 };
        // Two copies are made as inactive children of the pool object.
        bonuses.Initialize(parent);
        Transform first = parent.transform.GetChild(0), last = parent.transform.GetChild(1);
        Assert.False(first.gameObject.activeSelf);
        // Copies come out from the last child back to the first, each becoming active as it is
        // handed out, and an empty pool gives null.
        Assert.Same(last.GetComponent(typeof(Bonus)), bonuses.GetBonus());
        Assert.Same(first.GetComponent(typeof(Bonus)), bonuses.GetBonus());
        Assert.Null(bonuses.GetBonus());
        Assert.True(first.gameObject.activeSelf);
        // Enemy pools follow the same order; this one is built from the menu spawner's first enemy
        // type.
        var enemies = new EnemiesList { enemyType = Find<EnemySpawner>("MenuSpawner").enemiesPool[0].enemyType, quantity = 2 };
        enemies.Initialize(parent);
        first = parent.transform.GetChild(0);
        last = parent.transform.GetChild(1);
        Assert.Same(last.GetComponent(typeof(Enemy)), enemies.GetEnemy());
        Assert.Same(first.GetComponent(typeof(Enemy)), enemies.GetEnemy());
        Assert.Null(enemies.GetEnemy());
    }

    [Fact]
    public void SpawnerReleasesABugPerDelayWaitsBetweenWavesAndStaysDone()
    {
        LoadGame();
        var menuSpawner = Find<EnemySpawner>("MenuSpawner");
        // The menu spawner marks the end of its waves with -1 and stays there.
        RunUntil(() => menuSpawner.GetCurrentWave() < 0);
        Engine.Run(3.5f);
        Assert.Equal(-1, menuSpawner.GetCurrentWave());
        StartLevel();
        int Bugs() => GameObject.FindGameObjectsWithTag("enemy").Length;
        RunUntil(() => Bugs() == 1);
        // One bug still stands after 1.9 seconds, because the next one waits for the spawn delay.
        Engine.Run(1.9f);
        Assert.Equal(1, Bugs());
        RunUntil(() => Bugs() == 3);
        // After the third bug, a pause between waves holds the count at 3 for 2.9 seconds, and the
        // fourth arrives by 3.1.
        Engine.Run(2.9f);
        Assert.Equal(3, Bugs());
        Engine.Run(0.2f);
        Assert.Equal(4, Bugs());
    }

    [Fact]
    public void OnlyACarriedSliceIsEatenAndDeathDropsItForTheSwatterToReturn()
    {
        StartQuietLevel();
        var pizza = Find<PizzaGenerator>("Pizza");
        var ladybug = Spawn(2, 6, 0);
        // A ladybug near the pizza leaves without a slice. The check !ladybug turns true once the
        // ladybug is destroyed, because a destroyed object equals null.
        RunUntil(() => !ladybug);
        Assert.Equal(8, pizza.GetCurrentPiecesQuantity());
        var ant = Spawn(0, 6, 0);
        RunUntil(() => GameObject.Find("grabbedPizzaPiece"));
        var slice = GameObject.Find("grabbedPizzaPiece").transform;
        Assert.Same(ant.transform, slice.parent);
        // A slice in an ant's hold ignores the swatter. When the ant dies, the slice drops with no
        // parent and its plain name back, and a click returns it to the pizza.
        ClickOn(slice);
        Assert.Same(ant.transform, slice.parent);
        ant.Die();
        Assert.Null(slice.parent);
        Assert.Equal("PizzaPiece", slice.name);
        ClickOn(slice);
        Assert.Same(pizza.transform, slice.parent);
        Assert.Contains("sound return", Engine.Show());
        // A ladybug goes home without the free slice it saw, even when an ant then carries it off.
        ladybug = Spawn(2, -10, 0);
        Spawn(0, 12, 0);
        RunUntil(() => Bugs("Ladybug").Length + Bugs("Ant").Length == 0);
        Assert.Equal(7, pizza.GetCurrentPiecesQuantity());
    }

    [Fact]
    public void SetStatsCountsTheBonusesAndSetsTheRecordOnlyWhenBeaten()
    {
        // Prefs are set before loading: a record of 500, level 2 and 30 points carried.
        PlayerPrefs.SetInt("TopScore", 500);
        PlayerPrefs.SetInt("CurrentLevel", 2);
        PlayerPrefs.SetInt("CurrentScore", 30);
        PlayerPrefs.SetInt("WentHome", 0);
        LoadGame();
        Assert.Equal(500, PlayerPrefs.GetInt("TopScore"));
        Engine.Show();
        // A time of 12 gives a time bonus of 120, so the total is 530 + 120 + 6 = 656.
        Ui.SetStats(530, 1, 12, 6);
        Assert.Equal("120", Ui.GO_TimeBonusValue_UI.text);
        Assert.Equal("6", Ui.GO_LifeBonusValue_UI.text);
        Assert.Equal("656", Ui.GO_TotalScoreValue_UI.text);
        // With time 0 the total is 540 + 0 + 6 = 546 and the time line is hidden. The stored
        // record ends at 540, the score argument rather than a total, and only one record sound
        // plays across both calls.
        Ui.SetStats(540, 1, 0, 6);
        Assert.Equal("546", Ui.GO_TotalScoreValue_UI.text);
        Assert.False(Ui.timeUI.gameObject.activeSelf);
        Assert.Equal(540, PlayerPrefs.GetInt("TopScore"));
        Assert.Single(Regex.Matches(Engine.Show(), "sound record"));
    }

    [Fact]
    public void ProgressBarScalesWithItsValueAndButtonsHitTheirRect()
    {
        StartQuietLevel();
        // The fails bar starts with value 0, so its width is zero.
        Assert.Equal(0, Ui.failsUI.transform.localScale.x);
        var lifes = Ui.lifesUI;
        // A value of 4 gives a scale of 2 (0.5 per unit), an x position of 2.75 and a texture
        // tiled 4 times. A value of 9 is refused and the value stays 4.
        lifes.SetValue(4);
        Assert.Equal(2, lifes.transform.localScale.x);
        Assert.Equal(2.75f, lifes.transform.localPosition.x);
        Assert.Equal(4, lifes.renderer.material.mainTextureScale.x);
        lifes.SetValue(9);
        Assert.Equal(4, lifes.currentValue);
        // The pause button's rect takes the first point and refuses the other two.
        Assert.True(Ui.pauseButton.IsPressed(new Vector3(11.7f, 0, 8.3f)));
        Assert.False(Ui.pauseButton.IsPressed(new Vector3(11.8f, 0, 9)));
        Assert.False(Ui.pauseButton.IsPressed(new Vector3(11, 0, 9.8f)));
    }

    [Fact]
    public void TextShowsOneMessageUntilHiddenAndSpriteFramesWalkTheGrid()
    {
        StartQuietLevel();
        var record = Ui.recordText;
        // The second message is dropped while the first is showing. The text grows from scale 0 to
        // about 1 within a second and is hidden by about 2.1 seconds.
        record.Show("A");
        record.Show("B");
        Assert.Equal("A", ((TextMesh)record.GetComponent(typeof(TextMesh))).text);
        Assert.Equal(0, record.transform.localScale.x);
        Engine.Run(1);
        Assert.InRange(record.transform.localScale.x, 1, 1.05f);
        Engine.Run(1.1f);
        Assert.False(record.IsEnabled());
        var body = Spawn(0, 5, -5).transform.GetChild(0).renderer.material;
        var offsets = new List<string> { body.mainTextureOffset.ToString() };
        // Each change of offset is logged: the frames walk a 2 by 2 grid along x, then up y, then
        // back to the start.
        for (int i = 0; i < 25; i++, Engine.Frame())
            if (offsets[^1] != body.mainTextureOffset.ToString()) offsets.Add(body.mainTextureOffset.ToString());
        Assert.Equal(new[] { "(0, 0)", "(0.5, 0)", "(0, 0.5)", "(0.5, 0.5)", "(0, 0)" }, offsets.GetRange(0, 5));
    }

    [Fact]
    public void AnimatorRepeatsAMovementByItsOwnCyclesAndBlinkKeepsTheLocalScale()
    {
        LoadGame();
        var logo = (SimpleAnimator)GameObject.Find("Logo").GetComponent(typeof(SimpleAnimator));
        // With cycling off and movement 1 set to 3 cycles, six seconds leave the logo 2.8 to 3.3
        // to the left of its start.
        logo.cycled = false;
        logo.movements[1].cycles = 3;
        float x = logo.transform.position.x;
        Engine.Run(6);
        Assert.InRange(logo.transform.position.x - x, -3.3f, -2.8f);
        var parent = new GameObject("Scaled");
        parent.transform.localScale = new Vector3(2, 2, 2);
        var child = new GameObject("Blinking");
        child.transform.parent = parent.transform;
        // Setting the parent keeps the world scale, which makes the local scale 0.5 under a parent
        // of 2, so this line resets it to 1.
        child.transform.localScale = Vector3.one;
        var blink = (SimpleScaleBlinkAnimation)child.AddComponent(typeof(SimpleScaleBlinkAnimation));
        Engine.Frame();
        blink.Scale();
        Engine.Run(0.3f);
        // After the blink the local scale is back at 1, not at the world scale of 2.
        Assert.Equal(Vector3.one, child.transform.localScale);
    }
}
