/*
 * Runs the scene from GameScene.Build under xUnit: the constructor gives each test a fresh scene,
 * and the tests step the engine at 60 frames a second, press arrow keys through Input.Press, click
 * buttons by invoking their listeners, then assert on which objects are active, the score and life
 * texts and the manager's fields. Engine, Input and MouseAnimSystem.IsBusy are static, which is
 * why runs are kept serial and Fresh resets them before each build. Tests that rest on chance
 * either force the outcome through energy or retry until both outcomes appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules they rest on, all through the example's scene.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Index i is the key for mouse i, so holes[Mouse()] is the right answer.
    /// </summary>
    static readonly KeyCode[] holes = { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.DownArrow };
    GameScene scene;
    UI ui => scene.ui;
    MouseGameSystem mice => scene.mouseGame;
    GameManagerr manager => scene.ui.manager;
    Transform cat => scene.ui.controller.transform;

    public GameTests()
    {
        Fresh();
    }

    void Fresh()
    {
        Engine.Reset();
        // Engine.Reset leaves this static flag alone, and a test ending mid-animation would leave
        // it set.
        MouseAnimSystem.IsBusy = false;
        scene = GameScene.Build();
        // A few frames let every script wake and start before the test acts.
        Run(0.05f);
    }

    static void Run(float seconds)
    {
        // About seconds times 60 steps of 1/60 s; Run(1) is exactly 60.
        for (var i = 0; i < seconds * 60; i++)
        {
            Engine.Step(1 / 60f);
        }
    }

    /// <summary>
    /// Index of the first visible mouse, or -1 when none shows.
    /// </summary>
    int Mouse() => System.Array.FindIndex(mice.fareler, f => f.activeSelf);

    void Answer(bool right)
    {
        // Waits up to 120 frames for a mouse to show with no close animation running, so the key
        // lands on a mouse ready for an answer.
        for (var i = 0; i < 120 && (Mouse() < 0 || MouseAnimSystem.IsBusy); i++)
        {
            Run(1 / 60f);
        }
        // A wrong answer presses the next hole, wrapping: for mouse 3 it presses holes[0].
        Input.Press(holes[(Mouse() + (right ? 0 : 1)) % 4]);
        Run(1 / 60f);
    }

    void OpenFightPanel()
    {
        ui.FightPanel.GetComponent<Animator>().SetBool("fightAc", true);
        Run(0.1f);
    }

    void AssertBackAtCheckpoint()
    {
        // The cat at 15, between checkpoints 0, 10 and 20, falls back to 10, on lane 0 at scale 1.
        Assert.Equal((10f, 0f, 1f, 0), (cat.position.x, cat.position.y, cat.localScale.x, ui.controller.konum));
        Assert.True(ui.characterrr.startBlinking);
        Assert.False(ui.characterrr.col.enabled);
    }

    [Fact]
    public void MouseRoundAnswersAndRivalTurns()
    {
        ui.SavasBtn.onClick.Invoke();
        Run(0.9f);
        Assert.Equal(-1, Mouse());
        // No mouse within 0.9 s of the fight choice, exactly one by 1.1 s.
        Run(0.2f);
        Assert.Single(mice.fareler, f => f.activeSelf);
        Run(0.6f);
        Assert.Equal(("0", "0"), (mice.bizimPuan.text, mice.rakipPuan.text));
        int first = Mouse();
        Answer(true);
        Assert.True(mice.bizimpatiler[first].activeSelf);
        Assert.Equal("1", mice.bizimPuan.text);
        Run(0.3f);
        Assert.False(mice.bizimpatiler[first].activeSelf);
        // By now the rival has had its turn, so the two scores add up to 2.
        Run(0.5f);
        Assert.Equal(2, int.Parse(mice.bizimPuan.text) + int.Parse(mice.rakipPuan.text));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RoundEndsAtTenThenOpensAgainAtZero(bool right)
    {
        for (var round = 0; round < 2; round++)
        {
            ui.SavasBtn.onClick.Invoke();
            Run(0.5f);
            // A key before any mouse shows must score nothing.
            Input.Press(KeyCode.UpArrow);
            Run(1 / 60f);
            Assert.Equal(("0", "0", -1), (mice.bizimPuan.text, mice.rakipPuan.text, Mouse()));
            Assert.False(mice.mouseWin.activeSelf || mice.mouseLose.activeSelf);
            for (var i = 0; i < 10; i++)
            {
                Answer(right);
            }
            Assert.True((right ? mice.mouseWin : mice.mouseLose).activeSelf);
            Assert.False(ui.Choices.activeSelf);
            Run(2.05f);
            Assert.False(ui.FightPanel2.activeSelf);
            // The game is unpaused after the first round and paused again after the second.
            Assert.Equal(round == 1, manager.isPaused);
            Run(1);
            // The closed panel is back at scale 0 for the next round.
            Assert.Equal(0, ui.FightPanel2.transform.localScale.x);
        }
    }

    [Fact]
    public void FightChoiceOpensTheMouseRound()
    {
        ui.SavasBtn.onClick.Invoke();
        Assert.True(ui.FightPanel2.activeSelf);
        Run(1.1f);
        Assert.Equal(1, ui.FightPanel2.transform.localScale.x);
        Assert.True(Mouse() >= 0);
    }

    bool Luck()
    {
        int life = manager.Life;
        ui.SansBtn.onClick.Invoke();
        Assert.False(ui.Choices.activeSelf);
        Assert.False(manager.isPaused);
        bool lost = ui.YemekLose.activeSelf;
        Assert.NotEqual(lost, ui.YemekWin.activeSelf);
        // A loss costs one life, a win adds one up to 9: from 8 a win gives 9.
        Assert.Equal(lost ? life - 1 : System.Math.Min(life + 1, 9), manager.Life);
        if (lost)
        {
            AssertBackAtCheckpoint();
        }
        return lost;
    }

    [Fact]
    public void LuckChoiceWinsOrLoses()
    {
        Luck();
        Run(2.05f);
        Assert.False(ui.YemekLose.activeSelf || ui.YemekWin.activeSelf);
    }

    [Fact]
    public void LuckChoiceHasBothOutcomesAndCapsLives()
    {
        var seen = new System.Collections.Generic.HashSet<bool>();
        // The outcome is random, so up to 60 fresh scenes are tried until both have shown.
        for (var i = 0; i < 60 && seen.Count < 2; i++)
        {
            Fresh();
            manager.Life = 8;
            seen.Add(Luck());
        }
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void FightPanelResultPausesOnce()
    {
        OpenFightPanel();
        Assert.False(ui.Choices.activeSelf);
        Assert.False(ui.FightPanel.GetComponent<FightSystem>().enabled);
        // From 5 lives a win leaves 7 and a loss 4.
        Assert.Equal(ui.YemekWin.activeSelf ? 7 : 4, manager.Life);
        Assert.NotEqual(ui.YemekWin.activeSelf, ui.YemekLose.activeSelf);
        Run(0.7f);
        Assert.False(manager.isPaused);
        Run(1);
        Assert.False(manager.isPaused);
    }

    [Fact]
    public void FightWinCapsLivesLossBlinksBackAtCheckpoint()
    {
        ui.FightPanel.GetComponent<Animator>().state = "fightPanel";
        OpenFightPanel();
        Assert.Equal(5, manager.Life);

        Fresh();
        // A full bar of 100 beats every roll of Random.Range(0, 100), which tops out at 99, so the
        // win is certain; at zero energy no roll is below 0, so the loss is.
        manager.Energy = manager.MaxEnergy;
        manager.Life = 8;
        OpenFightPanel();
        Assert.Equal(9, manager.Life);
        Assert.True(ui.YemekWin.activeSelf);

        Fresh();
        manager.Energy = 0;
        OpenFightPanel();
        Assert.Equal(4, manager.Life);
        Assert.True(ui.YemekLose.activeSelf);
        AssertBackAtCheckpoint();
        var sprite = cat.GetComponent<SpriteRenderer>();
        bool hidden = false;
        // Sixty frames cover a second of blinking, which hides the sprite in every even tenth of a
        // second, the first one included.
        for (var i = 0; i < 60; i++)
        {
            Run(1 / 60f);
            hidden |= !sprite.enabled;
        }
        Assert.True(hidden);
        // Over 1.5 s have now passed, so blinking has ended and the collider is back on.
        Run(1);
        Assert.True(sprite.enabled && ui.characterrr.col.enabled && !ui.characterrr.startBlinking);
    }

    [Fact]
    public void LastCheckpointIsTheGreatestNotBeyondTheCat()
    {
        Assert.Equal(10, CheckpointSystem.instance.GetLastCheckpoint().x);
        cat.position = new Vector3(-5, 0, 0);
        // Behind every checkpoint, the first one is returned.
        Assert.Equal(0, CheckpointSystem.instance.GetLastCheckpoint().x);
    }

    [Fact]
    public void DisplayShowsLivesAndEnergy()
    {
        Assert.Equal(Enumerable.Range(0, 9).Select(i => i < 5), ui.kediCanlari.Select(c => c.activeSelf));
        // 33 of 120 is 27.5 percent, shown rounded up.
        Assert.Equal("% 28", ui.Energy.text);
        Assert.Equal(28, ui.energyBar.value);
    }

    [Fact]
    public void SoundManagerPlaysAndStops()
    {
        var sound = SoundManager.instance;
        Assert.True(sound.Sounds[0]._sources[0].isPlaying);
        sound.StopBackgroundMusic();
        Assert.False(sound.Sounds[0]._sources[0].isPlaying);
        sound.PlaySound("Catch");
        Assert.True(sound.Sounds[1]._sources[0].isPlaying);
        sound.StopSound("Catch");
        Assert.False(sound.Sounds[1]._sources[0].isPlaying);
    }

    [Fact]
    public void SecondSoundManagerLeavesAndBusySoundsGetASource()
    {
        var copy = new GameObject("SoundManager").AddComponent<SoundManager>();
        copy.Sounds.Add(new SoundClass { Clip = new AudioClip { length = 1 } });
        Run(0.05f);
        // The extra manager is destroyed, so it equals null, and its sound never got a source.
        Assert.True(copy == null);
        Assert.Empty(copy.Sounds[0]._sources);

        var sources = SoundManager.instance.Sounds[1]._sources;
        SoundManager.instance.PlaySound("Catch");
        SoundManager.instance.PlaySound("Catch");
        Assert.Equal(2, sources.Count);
        // After 0.6 s the half-second Catch clip has ended, so the next play reuses a source.
        Run(0.6f);
        SoundManager.instance.PlaySound("Catch");
        Assert.Equal(2, sources.Count);
    }

    [Fact]
    public void SceneryDriftsAndTreeWaitsForChoices()
    {
        float cloud = scene.cloud.transform.position.x, tree = scene.tree.transform.position.x;
        Run(1);
        // The cloud drifts about one unit a second.
        Assert.InRange(scene.cloud.transform.position.x - cloud, 0.95f, 1.05f);
        Assert.Equal(tree, scene.tree.transform.position.x);
        ui.Choices.SetActive(false);
        Run(1);
        Assert.InRange(scene.tree.transform.position.x - tree, 0.95f, 1.05f);
    }

    [Fact]
    public void FoodStepsThroughSpritesAndWraps()
    {
        var sprite = scene.food.GetComponent<SpriteRenderer>();
        Run(0.1f);
        Assert.Same(scene.food.yemSpritelari[1], sprite.sprite);
        // By 0.34 s the sprites have wrapped back to the first.
        Run(0.24f);
        Assert.Same(scene.food.yemSpritelari[0], sprite.sprite);
    }
}
