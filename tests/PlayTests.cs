/*
 * Plays the game through the Engine class as a player would. Each test loads a scene, feeds it
 * clicks, key presses and elapsed time, then checks the texts, prefs, time scale, sounds and
 * objects that the scripts leave behind. Time only moves in Engine.Run and Engine.Frame, so the
 * durations passed to them set the timing that each check depends on. ClickOn turns a world
 * position into a screen point, while some clicks use fixed screen coordinates. String checks
 * search the output that Engine.Show returns.
 */
using UnityEngine;
using Xunit;

// One test for each thing a player does in the game, through the example's scenes as the program
// loads them.
public class PlayTests : GameTest
{
    [Fact]
    public void SplashFadesInStaysFadesOutThenLoadsTheMenu()
    {
        Engine.Load(0);
        // This is set before any frame runs. The runs below fall at 0.26, 0.76, 2.81 and 3.11
        // seconds after loading: half alpha on the way in, then full alpha, then half alpha on the
        // way out while scene 0 is still loaded, and finally scene 1.
        Find<Splash>("Splash").appearanceTime = 0.5f;
        var splash = Find<GUITexture>("Splash");
        Engine.Run(0.26f);
        Assert.InRange(splash.color.a, 0.4f, 0.6f);
        Engine.Run(0.5f);
        Assert.InRange(splash.color.a, 0.95f, 1.05f);
        Engine.Run(2.05f);
        Assert.InRange(splash.color.a, 0.4f, 0.6f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(0.3f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MainMenuShowsTheRecordAndPlayLeadsThroughTheHelpWindowToTheLevel()
    {
        PlayerPrefs.SetInt("TopScore", 120);
        LoadGame();
        var menu = Find<UI_MainMenu>("MainMenu");
        Assert.Equal("РЕКОРД: 120", menu.record.text);
        Assert.False(menu.gameLogic.enabled);
        // Three seconds let the menu's own spawner put a ladybug out, and the play click must
        // clear it along with the play button.
        Engine.Run(3);
        Assert.NotNull(GameObject.Find("Ladybug(Clone)"));
        ClickOn(menu.playButton);
        Assert.True(menu.helpWindow.activeSelf);
        Assert.Null(GameObject.Find("Ladybug(Clone)"));
        Assert.Null(GameObject.Find("PlayButton"));
        // This click closes the help window, and one more frame brings up the level objects and
        // deactivates the menu.
        Engine.Click(400, 300);
        Engine.Frame();
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(Logic.enabled);
        Assert.NotNull(GameObject.Find("Swatter"));
        Assert.NotNull(GameObject.Find("IngameUI"));
        Assert.NotNull(GameObject.Find("EnemySpawner"));
        LoadGame();
        ClickOn(Find<UI_MainMenu>("MainMenu").exitButton);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MusicAndSoundButtonsSwitchAndTheStateOutlivesReloadAndRestart()
    {
        LoadGame();
        var menu = Find<UI_MainMenu>("MainMenu");
        // Sound is switched off first, so the music click that follows makes no click sound.
        ClickOn(menu.soundButton);
        ClickOn(menu.musicButton);
        Assert.True(menu.soundManager.music.mute);
        Assert.DoesNotContain("sound click", Engine.Show());
        // Reopening the same prefs file and resetting the engine imitates a restart, so only what
        // was saved to prefs survives it.
        PlayerPrefs.Open(prefsFile);
        Engine.Reset();
        LoadGame();
        menu = Find<UI_MainMenu>("MainMenu");
        Assert.True(menu.soundManager.music.mute);
        Assert.Equal("musicOff", menu.musicButton.GetMeshRenderer().material.mainTexture.name);
        ClickOn(menu.musicButton);
        Assert.False(menu.soundManager.music.mute);
        Assert.Equal("musicOn", menu.musicButton.GetMeshRenderer().material.mainTexture.name);
        ClickOn(menu.musicButton);
        Assert.Equal("musicOff", menu.musicButton.GetMeshRenderer().material.mainTexture.name);
        StartLevel();
        var ui = Find<UI_Ingame>("IngameUI");
        // Sound is still off from the first clicks, so the in-game button starts on its off
        // texture.
        Assert.Equal("soundOff", ui.soundButton.GetMeshRenderer().material.mainTexture.name);
        // The game is paused with Escape before the in-game buttons are clicked. Once sound is
        // back on, the music click is heard.
        Engine.Press(KeyCode.Escape);
        ClickOn(ui.soundButton);
        Assert.True(ui.soundManager.GetSoundsEnabled());
        ClickOn(ui.musicButton);
        Assert.False(ui.soundManager.music.mute);
        Assert.Contains("sound click", Engine.Show());
    }

    [Fact]
    public void AltEnterTogglesFullScreenAndAltF4Quits()
    {
        // Held for several frames, the keys toggle once.
        void Hold(params KeyCode[] held) { Engine.keys.UnionWith(held); Engine.Frame(); Engine.Frame(); Engine.keys.Clear(); }
        Engine.Load(0);
        Hold(KeyCode.LeftAlt, KeyCode.Return);
        Assert.True(Screen.fullScreen);
        // The toggle also works in the menu scene, where it turns full screen back off.
        LoadGame();
        Hold(KeyCode.RightAlt, KeyCode.Return);
        Assert.False(Screen.fullScreen);
        // F4 alone leaves the program running; it quits only with Alt held.
        Engine.Press(KeyCode.F4);
        Assert.False(Engine.quit);
        Engine.Press(KeyCode.LeftAlt, KeyCode.F4);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PromosShowAfterTheirDelayAndOpenTheirUrl()
    {
        LoadGame();
        Assert.DoesNotContain("ПОПРОБУЙ И ДРУГИЕ ИГРЫ:", Engine.Show());
        // The promo label appears only after two seconds in the menu. The fixed click point lands
        // on a promo and puts its link in the output.
        Engine.Run(2);
        Assert.Contains("label \"ПОПРОБУЙ И ДРУГИЕ ИГРЫ:\"", Engine.Show());
        Engine.Click(707, 415);
        Assert.Contains("url http://localhost/frog-jump", Engine.Show());
    }

    [Fact]
    public void WavesSpawnOneBugPerDelayThenTheNextLevelIsFasterWithTheScoreCarried()
    {
        LoadGame();
        // RuleTests shows that a threshold of 9 loses with a full 8-slice pizza; 0 keeps eaten
        // slices from ending this run.
        Logic.winConditionTreshhold.pizzaLife = 0;
        StartLevel();
        RunUntil(() => Bugs("Ant").Length == 1);
        var first = Bugs("Ant")[0];
        // The second ant comes between 1.9 and 2.1 seconds after the first, which puts the spawn
        // delay near two seconds.
        Engine.Run(1.9f);
        Assert.Single(Bugs("Ant"));
        Engine.Run(0.2f);
        Assert.Equal(2, Bugs("Ant").Length);
        ClickOn(first);
        // CurrentLevel turning 2 marks the next level. A tenth of a second later it runs at time
        // scale 1.2 and still holds the ant's 10 points.
        RunUntil(() => PlayerPrefs.GetInt("CurrentLevel") == 2);
        Engine.Run(0.1f);
        Assert.Equal(1.2f, Time.timeScale);
        Assert.Equal("LEVEL 2", Find<TextMesh>("RecordText").text);
        Assert.Equal("10", Find<TextMesh>("Score").text);
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void HostileBugsEatCarriedSlicesUntilThePizzaIsLost()
    {
        LoadGame();
        StartLevel();
        var pizza = Find<PizzaGenerator>("Pizza");
        // A carried slice still counts among the 8 until it is eaten. The lifes bar shows the drop
        // one frame after the count falls.
        RunUntil(() => GameObject.Find("grabbedPizzaPiece"));
        Assert.Equal(8, pizza.GetCurrentPiecesQuantity());
        RunUntil(() => pizza.GetCurrentPiecesQuantity() < 8);
        Engine.Frame();
        Assert.Equal(7, Find<UI_ProgressBar>("LifesBar").currentValue);
        Assert.Contains("sound eaten", Engine.Show());
        RunUntil(() => GameObject.Find("GameOver"));
        Assert.Equal(4, pizza.GetCurrentPiecesQuantity());
        Assert.Equal("YOU LOST!", Find<TextMesh>("GameOver").text);
    }

    [Fact]
    public void SwattingKillsABugForItsCostAndAClickOnTheGroundIsAMiss()
    {
        LoadGame();
        StartLevel();
        RunUntil(() => Bugs("Ant").Length == 1);
        ClickOn(Bugs("Ant")[0]);
        Assert.Equal(10, Find<Swatter>("Swatter").GetScore());
        Assert.Empty(Bugs("Ant"));
        // A point away from every bug is a miss: it gives the miss sound, 50 miss particles at
        // that same point and a miss count of 1.
        Engine.Click(600, 100);
        var screen = Engine.Show();
        Assert.Contains("ScoreText", screen);
        Assert.Contains("antDead", screen);
        // The newline keeps this check from matching the splatMiss line.
        Assert.Contains("sound splat\n", screen);
        Assert.Contains("sound splatMiss", screen);
        Assert.Contains("particles SwatFX_miss 50 at (600, 100)", screen);
        Assert.Equal(1, Find<Swatter>("Swatter").GetMissesNum());
    }

    [Fact]
    public void KillAllBonusKillsTheHostileBugsAndPaysTheirCosts()
    {
        LoadGame();
        StartLevel();
        // One ant is swatted for 10 and the bonus kills the other two for 10 each, which makes 30.
        // The used bonus then leaves the scene.
        RunUntil(() => Bugs("Ant").Length == 3);
        ClickOn(Bugs("Ant")[0]);
        ClickOn(Find<Bonus>("BonusKillAllEnemies"));
        Assert.Empty(Bugs("Ant"));
        Assert.Equal(30, Find<Swatter>("Swatter").GetScore());
        Assert.Null(GameObject.Find("BonusKillAllEnemies"));
    }

    [Fact]
    public void PauseMenuPausesResumesRestartsIntoPlayAndExitsToTheMenu()
    {
        LoadGame();
        StartLevel();
        var ui = Find<UI_Ingame>("IngameUI");
        Engine.Press(KeyCode.Escape);
        // Escape pauses at time scale 0, and a full second of frames leaves Time.time unchanged.
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.resumeButton.GetMeshRenderer().enabled);
        float time = Time.time;
        Engine.Run(1);
        Assert.Equal(time, Time.time);
        ClickOn(ui.resumeButton);
        Assert.Equal(1, Time.timeScale);
        ClickOn(ui.pauseButton);
        // Restart replays the level at once, unpaused and with the game logic on, without the main
        // menu.
        ClickOn(ui.restartButton);
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("MainMenu"));
        Assert.True(Logic.enabled);
        Assert.Equal(1, Time.timeScale);
        Engine.Press(KeyCode.Escape);
        ClickOn(Find<UI_Ingame>("IngameUI").exitButton);
        Engine.Run(0.1f);
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.False(Logic.enabled);
    }

    [Fact]
    public void WinShowsTheTotalsAndANewRecordThatTheMenuShows()
    {
        LoadGame();
        // A score threshold of 10 lets the first swatted ant win.
        Logic.winConditionTreshhold.score = 10;
        StartLevel();
        RunUntil(() => Bugs("Ant").Length == 1);
        ClickOn(Bugs("Ant")[0]);
        var ui = Find<UI_Ingame>("IngameUI");
        Assert.Equal("YOU WON!", ui.GameOverUI.text);
        Assert.Equal("10", ui.GO_ScoreValue_UI.text);
        // The life bonus here is 8, and the total adds score, time bonus and life bonus.
        Assert.Equal("8", ui.GO_LifeBonusValue_UI.text);
        int total = 10 + int.Parse(ui.GO_TimeBonusValue_UI.text) + 8;
        Assert.Equal(total.ToString(), ui.GO_TotalScoreValue_UI.text);
        // Each test gets a new prefs file, so this first total becomes the record that the menu
        // shows after exit.
        Assert.Equal(total, PlayerPrefs.GetInt("TopScore"));
        Assert.Equal("NEW RECORD!", ((TextMesh)ui.recordText.GetComponent(typeof(TextMesh))).text);
        ClickOn(ui.exitButton);
        Engine.Run(0.1f);
        Assert.Equal("РЕКОРД: " + total, Find<TextMesh>("Record").text);
    }

    [Fact]
    public void AnimatorsMoveBlinkPopUpAndCycleFrames()
    {
        LoadGame();
        var logo = GameObject.Find("Logo").transform;
        // The logo is 0.5 to the right after half a second and 0.3 to the right after 1.5 seconds.
        float x = logo.position.x;
        Engine.Run(0.5f);
        Assert.InRange(logo.position.x - x, 0.45f, 0.55f);
        Engine.Run(1);
        Assert.InRange(logo.position.x - x, 0.25f, 0.35f);
        var button = Find<UI_MainMenu>("MainMenu").soundButton.transform;
        // A clicked button jumps to scale 3 and is back at 2 after 0.3 seconds.
        ClickOn(button);
        Assert.Equal(3, button.localScale.x);
        Engine.Run(0.3f);
        Assert.Equal(2, button.localScale.x);
        StartLevel();
        RunUntil(() => Bugs("Ant").Length == 1);
        Engine.Frame();
        var body = Bugs("Ant")[0].transform.GetChild(0).renderer.material;
        // A texture scale of 0.5 shows half the sheet's width per frame, and 0.12 seconds move the
        // offset on by one frame.
        Assert.Equal(0.5f, body.mainTextureScale.x);
        Assert.Equal(0, body.mainTextureOffset.x);
        Engine.Run(0.12f);
        Assert.Equal(0.5f, body.mainTextureOffset.x);
        // Child 1 of the ant is the score popup. It is partly grown 0.2 seconds after the swat and
        // hidden by 0.7 seconds.
        var scoreText = Bugs("Ant")[0].transform.GetChild(1);
        ClickOn(Bugs("Ant")[0]);
        Engine.Run(0.2f);
        Assert.InRange(scoreText.localScale.x, 0.2f, 0.6f);
        Engine.Run(0.5f);
        Assert.False(scoreText.renderer.enabled);
    }
}
