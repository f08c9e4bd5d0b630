// The start program: plays the host's part that the Unity engine played. It builds the scene, runs the
// frames and takes typed commands as the player's taps and clicks, then prints what the screen shows.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CardGameFramework;
using UnityEngine;

/// <summary>
/// Stands in for the engine's host loop on the console. It parses the options, builds the scene,
/// waits for the ad controller's connection check, and then reads one command per line. After each
/// accepted command it runs two seconds of game time and prints the screen.
/// </summary>
static class Program
{
    /// <summary>
    /// Set by pause and cleared by resume. While it is true, Run executes no frames and wait lets
    /// only real time pass.
    /// </summary>
    static bool paused;
    const string Usage = "Commands: click NAME | tap SLOT|deck|drawn | drag FROM TO | key NAME | wait SECONDS | pause | resume | rotate | show | quit";

    /// <summary>
    /// Returns 2 when an option is unknown or lacks its value, and 0 when input ends or quit is
    /// typed.
    /// </summary>
    static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            // A seed that does not parse as an int falls through to the usage error, the same as
            // an unknown option.
            if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out int seed))
                UnityEngine.Random.InitState(seed);
            else if (args[i] == "--data" && i + 1 < args.Length)
                Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
            else
            {
                Console.Error.WriteLine("Usage: play [--seed N] [--data DIR]");
                return 2;
            }
            // Skips the option's value. For example, "--seed 7 --data out" reads indices 0 and 1,
            // then 2 and 3.
            i++;
        }
        // The data directory, either the default or the one given by --data, is created before any
        // scene object exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        Scene.Build();
        // The loading screen gives the first connection check time to answer before the home screen starts.
        var ads = UnityEngine.Object.FindObjectOfType<AdController>();
        // Polls every 10 ms while the check is pending, and gives up after 5 real seconds so an
        // unanswered check cannot stall startup.
        for (var clock = Stopwatch.StartNew(); ads.isChecking && clock.Elapsed.TotalSeconds < 5;)
            Thread.Sleep(10);
        Host.Run(2f);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so "tap   5" gives two words and a line of spaces is
            // skipped without an echo.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
                break;
            // An unknown verb or a wrong word count prints the usage line and skips both the
            // frames and the screen print.
            if (!Command(words))
            {
                Console.WriteLine(Usage);
                continue;
            }
            // Every accepted command, including show, is followed by two seconds of game time so
            // that animations settle before the screen is printed.
            Run(2f);
            Show();
        }
        Host.Quit();
        return 0;
    }

    /// <summary>
    /// Returns false only when no case matches, for example a wrong word count, an unknown KeyCode
    /// name or unparsable seconds. A valid command whose target is missing still returns true after
    /// saying why.
    /// </summary>
    static bool Command(string[] words)
    {
        switch (words[0])
        {
            case "click" when words.Length == 2:
                // One name can map to several objects, such as the ok buttons on different
                // prompts. They are tried latest first, destroyed ones fail Unity's null check,
                // and Any stops at the first click the host accepts.
                if (!Scene.Named.TryGetValue(words[1], out var named) || !named.Any(go => go && Host.Click(go)))
                    Console.WriteLine("Nothing named " + words[1] + " to click on the screen.");
                return true;
            case "tap" when words.Length == 2:
                // Passing true lets "deck" mean the top deck card, or the empty deck spot when the
                // deck is empty.
                var card = Table.Card(words[1], true);
                if (!card || !Host.Tap(card.gameObject))
                    Console.WriteLine("No card to tap at " + words[1] + ".");
                return true;
            case "drag" when words.Length == 3:
                // With tap false, "deck" is parsed as a slot number and fails, so a drag takes
                // only pyramid slots or "drawn".
                var from = Table.Card(words[1], false);
                var to = Table.Card(words[2], false);
                if (!from || !to || !Host.Drag(from.gameObject, to.gameObject))
                    Console.WriteLine("No card to drag from " + words[1] + " to " + words[2] + ".");
                return true;
            // Enum.TryParse is case-sensitive here, so the word must match a KeyCode member
            // exactly, such as "Escape".
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Host.KeyDown(key);
                return true;
            case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                if (paused)
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                else
                    Run(seconds);
                return true;
            case "pause" when words.Length == 1:
                Host.Pause(paused = true);
                return true;
            case "resume" when words.Length == 1:
                Host.Pause(paused = false);
                return true;
            case "rotate" when words.Length == 1:
                (Screen.width, Screen.height) = (Screen.height, Screen.width);
                return true;
            case "show" when words.Length == 1:
                return true;
        }
        return false;
    }

    /// <summary>Frames for that much game time; none while the app is in the background, as on a phone.</summary>
    static void Run(float seconds)
    {
        // Adds each frame's Time.deltaTime. With frames of 0.02 s, Run(2f) takes about 100 frames.
        // Paused is checked before every frame, so a pause stops the run at once.
        for (float t = 0; t < seconds && !paused; t += Time.deltaTime)
        {
            Host.Frame();
            // A hint shows only as its glow turning on and then off, so the table is sampled after
            // every single frame.
            Table.Watch();
        }
    }

    /// <summary>The status line, then the table while a game is dealt, then the panels and buttons on screen.</summary>
    static void Show()
    {
        var text = new StringBuilder();
        text.AppendFormat("[{0}] mode {1} | draw {2} | score {3} | moves {4} | time {5}s | hints {6} | undos {7}\n",
            UIManager.Instance.currentState, GameModeManager.currentGameMode, CardGamelogic.CardsPerDraw,
            StatTrackingManager.PlayerScore, StatTrackingManager.PlayerMoves, (int)StatTrackingManager.GameTimer,
            Count(Scene.Hints.hintCountText[0]), Count(Scene.Undos.undoCountText[0]));
        // Also prints and clears the hint names that Watch collected during the last run.
        Table.Print(text);
        if (Scene.SettingsPanel.activeSelf)
            text.AppendFormat("Settings: sound {0} | notifications {1} | {2} hand | theme {3}\n", GameSettings.SoundOn ? "on" : "off",
                GameSettings.NotificationOn ? "on" : "off", GameSettings.RightHandLayout ? "right" : "left", Scene.Themes.name.text);
        if (Scene.HomePanel.NativeAdMenu.activeInHierarchy)
            text.AppendFormat("Native ad: {0} ({1})\n", Scene.HomePanel.title.text, Scene.HomePanel.callToAction.text);
        if (Scene.HomePanel.XPMenu.activeInHierarchy)
            text.AppendFormat("Cross-promotion: {0}\n", Scene.HomePanel.xpAppName.text);
        if (Scene.LeaderboardPanel.activeInHierarchy)
            text.Append("Best scores: leaderboard\n");
        if (Scene.RewardPanel.blockRaycast.blocksRaycasts)
            text.Append("Prompt: watch a video to get more? (ok, cancel, removeads)\n");
        if (Scene.NotReadyPanel.blockRaycast.blocksRaycasts)
            text.Append("Prompt: no video is ready yet (ok)\n");
        if (Scene.GameScreenPrompt.activeInHierarchy)
            text.Append("Prompt: no hints left; connect to the internet to get more (ok)\n");
        if (Scene.RestoreUI.confirmationUI.activeInHierarchy)
            text.AppendFormat("Prompt: {0} (ok)\n", Scene.RestoreUI.message.text);
        var prompt = UnityEngine.Object.FindObjectOfType<UIPromptBehaviour>();
        if (prompt)
            text.AppendFormat("Prompt: {0} (ok, cancel)\n", prompt.textUI.text);
        // Lists, sorted by name, each registered name that has at least one object the host
        // considers clickable.
        var onScreen = Scene.Named.Where(p => p.Value.Any(Host.Clickable)).Select(p => p.Key).OrderBy(n => n);
        text.Append("Buttons: " + string.Join(" ", onScreen));
        Console.WriteLine(text);
    }

    static string Count(TMPro.TextMeshProUGUI badgeText)
    {
        // A hidden badge means the count has no limit, so "unlimited" is printed in place of its
        // text.
        return badgeText.transform.parent.gameObject.activeSelf ? badgeText.text : "unlimited";
    }
}
