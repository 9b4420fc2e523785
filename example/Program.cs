using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// Does the engine's part: builds the scene, keeps the pad in slot One plugged in, plays the
/// commands read from standard input, and shows what the screen would show after each run of
/// frames. The first argument, if any, is the PlayerPrefs file (default: PlayerPrefs.txt here).
/// </summary>
public static class Program
{
    private static GamePadState pad = new GamePadState { IsConnected = true };

    public static void Main(string[] args)
    {
        PlayerPrefs.FilePath = args.Length > 0 ? args[0] : "PlayerPrefs.txt";
        GameScene scene = GameScene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0 && !Play(scene, words))
                {
                    throw new FormatException();
                }
            }
            catch (FormatException)
            {
                Console.WriteLine("skipped, not a command: " + line.Trim());
            }
        }
        // As Unity does when the game quits.
        PlayerPrefs.Save();
    }

    private static float Number(string[] words, int index)
    {
        return float.Parse(words.Length > index ? words[index] : "", CultureInfo.InvariantCulture);
    }

    private static bool Play(GameScene scene, string[] words)
    {
        switch (words[0])
        {
            case "stick":
                GamePadThumbSticks.StickValue stick = new GamePadThumbSticks.StickValue { X = Number(words, 2), Y = Number(words, 3) };
                if (words[1] == "left")
                {
                    pad.ThumbSticks.Left = stick;
                }
                else if (words[1] == "right")
                {
                    pad.ThumbSticks.Right = stick;
                }
                return words[1] == "left" || words[1] == "right";
            case "trigger":
                if (words[1] == "left")
                {
                    pad.Triggers.Left = Number(words, 2);
                }
                else if (words[1] == "right")
                {
                    pad.Triggers.Right = Number(words, 2);
                }
                return words[1] == "left" || words[1] == "right";
            case "press":
            case "release":
                return words.Length == 2 && SetButton(words[1], words[0] == "press" ? ButtonState.Pressed : ButtonState.Released);
            case "frames":
                GamePad.SetState(PlayerIndex.One, pad);
                for (int i = 0; i < (int)Number(words, 1); i++)
                {
                    Engine.Frame();
                }
                Status(scene);
                return true;
            case "click":
                return words.Length > 1 && Click(words[1] == "upgrade" ? scene.upgradeButtons.ElementAtOrDefault((int)Number(words, 2) - 1)
                                                  : words[1] == "restart" ? scene.restartButton : words[1] == "menu" ? scene.menuButton : null);
        }
        return false;
    }

    private static bool SetButton(string name, ButtonState state)
    {
        switch (name)
        {
            case "A": pad.Buttons.A = state; return true;
            case "B": pad.Buttons.B = state; return true;
            case "X": pad.Buttons.X = state; return true;
            case "Y": pad.Buttons.Y = state; return true;
            case "LB": pad.Buttons.LeftShoulder = state; return true;
            case "RB": pad.Buttons.RightShoulder = state; return true;
        }
        return false;
    }

    /// <summary>As the UI would: only a button that is shown takes the click.</summary>
    private static bool Click(Button button)
    {
        if (ReferenceEquals(button, null))
        {
            return false;
        }
        if (!button || !button.gameObject.activeInHierarchy)
        {
            Console.WriteLine("the shop is closed: nothing to click");
        }
        else
        {
            Console.WriteLine("clicked " + button.gameObject.name);
            button.onClick.Invoke();
        }
        return true;
    }

    private static string Show(Text text)
    {
        return text ? text.text : "-";
    }

    private static void Status(GameScene scene)
    {
        Console.WriteLine("frame {0} time {1:0.00}s | {2} | {3} | {4}", Engine.frameCount, Time.time,
                          Show(scene.waveText), Show(scene.pointsText), Show(scene.scoreText));
        Player player = Player.INSTANCE;
        if (player && player.gameObject.activeInHierarchy)
        {
            PlayerShoot shoot = player.GetComponent<PlayerShoot>();
            Console.WriteLine("  player health {0}/{1} bar {2:0.00} speed {3} at {4} facing {5:0} colour {6} gun {7}",
                              player.curHealth, player.maxHealth, player.GetComponentsInChildren<Image>()[0].transform.localScale.x,
                              player.GetInputManager().movementSpeed, player.transform.position, player.transform.rotation.eulerAngles.z,
                              shoot.red ? "red" : shoot.green ? "green" : shoot.blue ? "blue" : "none", shoot.currentGun.name);
        }
        else
        {
            Console.WriteLine("  player dead");
        }
        Console.WriteLine("  enemies {0} bullets {1} | scene {2} | rumble {3:0.00} {4:0.00}",
                          UnityEngine.Object.FindObjectsOfType<Enemy>().Count(e => e.GetComponent<Collider2D>().enabled),
                          UnityEngine.Object.FindObjectsOfType<ProjectileBase>().Length, SceneManager.GetActiveScene().buildIndex,
                          GamePad.GetVibration(PlayerIndex.One, true), GamePad.GetVibration(PlayerIndex.One, false));
        if (scene.shop && scene.shop.gameObject.activeInHierarchy)
        {
            Text[] labels = (Text[])GameScene.Field(scene.shop, "UpgradeText").GetValue(scene.shop);
            Console.WriteLine("  shop open: points {0} | costs health {1}, speed {2}, piercing {3}, fire rate {4}",
                              labels.Select(label => label.text.Trim()).ToArray());
        }
        if (AudioSource.played.Count > 0)
        {
            Console.WriteLine("  sounds: " + string.Join(", ", AudioSource.played.Select(clip => clip.name)));
            AudioSource.played.Clear();
        }
    }
}
