// The host's part: runs the frames in real time in a terminal, as the Unity player would.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each pass drains the keys pressed since the last one, steps the engine once by the real time
    /// elapsed and prints the status when it has changed.
    /// </summary>
    public static void Main()
    {
        var scene = GameScene.Build();
        Console.WriteLine("Arrows: holes 0/1/2/3 (Up/Left/Right/Down), F: fight, L: luck, O: open FightPanel, Q: quit");
        var clock = Stopwatch.StartNew();
        double last = 0, printed = -1;
        string shown = null;
        while (true)
        {
            // All waiting keys are read before the step, so each counts in that one step; Input
            // clears them at the step's end.
            while (Console.KeyAvailable)
            {
                var key = Console.ReadKey(true).Key;
                if (key == ConsoleKey.Q)
                {
                    return;
                }
                if (key == ConsoleKey.F)
                {
                    scene.ui.SavasBtn.onClick.Invoke();
                }
                if (key == ConsoleKey.L)
                {
                    scene.ui.SansBtn.onClick.Invoke();
                }
                if (key == ConsoleKey.O)
                {
                    scene.ui.FightPanel.GetComponent<Animator>().SetBool("fightAc", true);
                }
                // Only the arrow keys parse, their ConsoleKey names matching the four KeyCode
                // members; F, L and O fall through here without effect.
                if (Enum.TryParse(key.ToString(), out KeyCode code))
                {
                    Input.Press(code);
                }
            }

            double now = clock.Elapsed.TotalSeconds;
            // The step gets the wall-clock time since the previous one, so the game runs at real
            // speed however long a pass takes.
            Engine.Step((float)(now - last));
            last = now;
            string line = Screen(scene);
            // Prints at most four times a second and only on a change; a change inside that window
            // shows on a later pass if it still holds.
            if (line != shown && now - printed >= 0.25)
            {
                Console.WriteLine(line);
                shown = line;
                printed = now;
            }
            // About 15 ms a pass, near 60 frames a second.
            Thread.Sleep(15);
        }
    }

    static string Screen(GameScene scene)
    {
        var ui = scene.ui;
        var mice = scene.mouseGame;
        var cat = ui.controller.transform;
        var panels = new[] { ui.Choices, ui.FightPanel2, mice.mouseWin, mice.mouseLose, ui.YemekWin, ui.YemekLose };
        return $"score {mice.bizimPuan.text}-{mice.rakipPuan.text} mouse {Shown(mice.fareler)} paws {Shown(mice.bizimpatiler)}/{Shown(mice.rakipPatiler)}"
            + $" | {string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name))}"
            + $" | lives {ui.kediCanlari.Count(c => c.activeSelf)} {ui.Energy.text} bar {ui.energyBar.value}{(ui.manager.isPaused ? " paused" : "")}"
            + $" | cat {cat.position.x:0.#},{cat.position.y:0.#} x{cat.localScale.x:0.#}{(ui.characterrr.startBlinking ? " blinking" : "")} col {(ui.characterrr.col.enabled ? "on" : "off")}"
            + $" | tree {scene.tree.transform.position.x:0} cloud {scene.cloud.transform.position.x:0} | food {scene.food.GetComponent<SpriteRenderer>().sprite.name}"
            + $" | music {(SoundManager.instance.Sounds[0]._sources[0].isPlaying ? "on" : "off")}";
    }

    /// <summary>
    /// Indices of the active objects run together, e.g. "02" when the first and third are active,
    /// empty when none is.
    /// </summary>
    static string Shown(GameObject[] objects) => string.Concat(Enumerable.Range(0, objects.Length).Where(i => objects[i].activeSelf));
}
