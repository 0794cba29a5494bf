// The host's part: builds in code what the game's scene file would hold, fields set as the
// inspector would. Sprites are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the components that Program and the tests read back after Build; the rest they reach
/// through ui or a static instance.
/// </summary>
public class GameScene
{
    public UI ui;
    public MouseGameSystem mouseGame;
    public MovingCloud cloud, tree;
    public yemAnim food;

    /// <summary>
    /// The moment the cat meets the food: the choices show and the game is paused.
    /// </summary>
    public static GameScene Build()
    {
        // Build only creates objects and sets fields; no Awake, OnEnable or Start runs until the
        // first Engine.Step, so every field below is in place before any script starts.
        var scene = new GameScene();
        var manager = New("GameManager").AddComponent<GameManagerr>();
        manager.Life = 5;
        manager.Energy = 33;
        // The tests expect 33 of 120 to show as 28 on the bar and in the energy text, 27.5 percent
        // rounded up.
        manager.MaxEnergy = 120;
        // The game opens paused, at the point where the choices are up.
        manager.isPaused = true;

        var cat = New("Cat");
        // Each start value of the cat differs from what a fall back to a checkpoint gives in the
        // tests (x 10, y 0, scale 1, lane 0), so those asserts show a real reset.
        cat.transform.position = new Vector3(15, 2, 0);
        cat.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        var controller = cat.AddComponent<GameController>();
        controller.OrtaTransform = New("OrtaLane").transform;
        controller.konum = 1;
        cat.AddComponent<SpriteRenderer>();
        var hit = cat.AddComponent<CharacterHit>();
        // CharacterHit turns this collider back on when its blinking ends.
        hit.col = cat.AddComponent<Collider2D>();

        var checkpoints = New("Checkpoints").AddComponent<CheckpointSystem>();
        checkpoints.player = cat.transform;
        checkpoints.checkpoints = Many("Checkpoint", 3, checkpoints.gameObject, true).Select(c => c.transform).ToArray();
        for (var i = 0; i < 3; i++)
        {
            // Checkpoints sit at x 0, 10 and 20; with the cat at 15 the last one reached is at 10.
            checkpoints.checkpoints[i].position = new Vector3(10 * i, 0, 0);
        }

        var canvas = New("Canvas");
        var ui = scene.ui = canvas.AddComponent<UI>();
        ui.manager = manager;
        ui.controller = controller;
        ui.characterrr = hit;
        ui.Choices = New("Choices", canvas);
        // Both buttons are children of Choices, so hiding Choices hides them too.
        ui.SavasBtn = New("SavasBtn", ui.Choices).AddComponent<Button>();
        ui.SansBtn = New("SansBtn", ui.Choices).AddComponent<Button>();
        ui.YemekWin = New("YemekWin", canvas, false);
        ui.YemekLose = New("YemekLose", canvas, false);
        ui.FightPanel = New("FightPanel", canvas);
        // The tests set this to fightPanel to check that opening the panel then leaves the lives
        // alone.
        ui.FightPanel.AddComponent<Animator>().state = "Idle";
        var fight = ui.FightPanel.AddComponent<FightSystem>();
        fight.uiSc = ui;
        // Starts disabled: FightSystem rolls once in its first Update after being enabled and then
        // turns itself off.
        fight.enabled = false;
        ui.Life = New("Life", canvas).AddComponent<Text>();
        ui.Energy = New("Energy", canvas).AddComponent<Text>();
        // Nine life icons; with Life 5 the tests expect the first five active.
        ui.kediCanlari = Many("KediCani", 9, canvas, true);
        ui.energyBar = New("EnergyBar", canvas).AddComponent<Slider>();

        var panel = ui.FightPanel2 = New("FightPanel2", canvas, false);
        // Starts hidden and at scale 0; the tests expect scale 1 a little after the fight choice.
        panel.transform.localScale = new Vector3(0, 0, 0);
        var mouseGame = scene.mouseGame = panel.AddComponent<MouseGameSystem>();
        mouseGame.uiSc = ui;
        // The same object as ui.Choices.
        mouseGame.yemekButtons = ui.Choices;
        // Four mice, one per hole and arrow key, all hidden until a round shows one; each gets a
        // MouseAnimSystem for its close animation.
        mouseGame.fareler = Many("Fare", 4, panel, false);
        foreach (var fare in mouseGame.fareler)
        {
            fare.AddComponent<MouseAnimSystem>();
        }
        mouseGame.bizimpatiler = Many("BizimPati", 4, panel, false);
        mouseGame.rakipPatiler = Many("RakipPati", 4, panel, false);
        mouseGame.bizimPuan = New("BizimPuan", panel).AddComponent<Text>();
        mouseGame.rakipPuan = New("RakipPuan", panel).AddComponent<Text>();
        mouseGame.mouseWin = New("mouseWin", panel, false);
        mouseGame.mouseLose = New("mouseLose", panel, false);

        var sound = New("SoundManager").AddComponent<SoundManager>();
        // The tests expect the music's first source to be playing after the first frames; the
        // half-second Catch clip lets them check when a source is free again.
        sound.Sounds.Add(new SoundClass { SoundName = "Music", Clip = new AudioClip { length = 60 }, IsLoop = true, PlayOnAwake = true });
        sound.Sounds.Add(new SoundClass { SoundName = "Catch", Clip = new AudioClip { length = 0.5f } });

        scene.cloud = New("Cloud").AddComponent<MovingCloud>();
        scene.tree = New("Tree").AddComponent<MovingCloud>();
        // The tree is tied to Choices: the tests expect it to stay put while Choices is active and
        // to drift once it is hidden.
        scene.tree.obje = ui.Choices;

        scene.food = New("Yem").AddComponent<yemAnim>();
        // Three sprites named yem0 to yem2, the renderer starting on the first.
        scene.food.yemSpritelari = Enumerable.Range(0, 3).Select(i => new Sprite { name = "yem" + i }).ToArray();
        scene.food.gameObject.AddComponent<SpriteRenderer>().sprite = scene.food.yemSpritelari[0];
        return scene;
    }

    static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        // A null parent leaves the object at the root.
        gameObject.transform.SetParent(parent?.transform);
        // Objects start active, so only a false changes anything here.
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Names carry the index, Fare0 to Fare3 for four mice.
    /// </summary>
    static GameObject[] Many(string name, int count, GameObject parent, bool active) => Enumerable.Range(0, count).Select(i => New(name + i, parent, active)).ToArray();
}
