using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: sets PlayerPrefs, loads the play scene for each Map scene asked for, runs
/// frames and passes on the player's input, one command at a time.
/// </summary>
public class Game
{
    public const float FrameSeconds = 0.02f;

    /// <summary>
    /// Set once Splash, the menu (not in this code), is asked for.
    /// </summary>
    public bool Ended { get; private set; }
    private bool roadLaid;
    private string loaded;

    /// <summary>
    /// KEY=VALUE arguments set PlayerPrefs before the scene loads.
    /// </summary>
    public Game(params string[] prefs)
    {
        foreach (string pref in prefs)
        {
            string[] pair = pref.Split('=', 2);
            SetPref(pair[0], pair[1]);
        }
        Load();
    }

    public PlayArea PlayArea
    {
        get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PlayArea>(); }
    }

    public RMCRealisticMotorcycleController Bike
    {
        get { return PlayArea.Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>(); }
    }

    private static void SetPref(string key, string value)
    {
        if (int.TryParse(value, out int number))
        {
            PlayerPrefs.SetInt(key, number);
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    private void Load()
    {
        StandInHost.Load(PlayScene.Build);
        roadLaid = false;
    }

    /// <summary>
    /// Acts on a scene that the play screen asked for.
    /// </summary>
    private void FollowLoad()
    {
        string level = Application.requestedLevel;
        if (level == null)
        {
            return;
        }
        Application.requestedLevel = null;
        loaded = level;
        if (level.StartsWith("Map"))
        {
            Load();
        }
        else
        {
            Ended = true;
        }
    }

    public void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameSeconds) && !Ended; i++)
        {
            StandInHost.Frame(FrameSeconds);
            if (!roadLaid)
            {
                PlayScene.LayRoad(Bike.transform);
                roadLaid = true;
            }
            FollowLoad();
        }
    }

    private void Press(bool held, float x)
    {
        Input.SetMouseButton(held);
        Input.touchCount = held ? 1 : 0;
        Input.mousePosition = new Vector3(x, Screen.height / 2f, 0);
    }

    public string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        loaded = null;
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "run":
                Run(Number(words[1]));
                break;
            case "key":
                Input.SetKey("left", words[1] == "left");
                Input.SetKey("right", words[1] == "right");
                break;
            case "drag":
                if (!Input.GetMouseButton(0))
                {
                    // A frame at the press point, so the swipe has where it started.
                    Press(true, Screen.width / 2f);
                    Run(FrameSeconds);
                }
                Press(true, Screen.width / 2f + Number(words[1]));
                break;
            case "release":
                Press(false, Screen.width / 2f);
                break;
            case "click":
                // A button that is not interactable takes no click.
                Button button = words[1] == "VideoClick" ? PlayArea.VideoB : words[1] == "SlowBikeClick" ? PlayArea.SlowBikeImg : null;
                if (button == null || button.interactable)
                {
                    PlayArea.gameObject.SendMessage(words[1]);
                    FollowLoad();
                }
                break;
            case "wall":
                PlayScene.Wall(Bike.transform);
                break;
            case "spin":
                Bike.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, Number(words[1]), 0);
                break;
            case "slip":
                Bike.FrontWheelCollider.sidewaysSlip = Bike.RearWheelCollider.sidewaysSlip = Number(words[1]);
                break;
            case "pref":
                SetPref(words[1], words[2]);
                break;
            default:
                return "commands: run SECONDS, key left|right|none, drag PIXELS, release, click METHOD, wall, spin RADIANS_PER_SECOND, slip VALUE, pref KEY VALUE";
        }
        return Status();
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Time, speed, gear, the front wheel's steer angle, distance, coins, the open canvases and a scene
    /// loaded by the last command.
    /// </summary>
    public string Status()
    {
        if (Ended)
        {
            return "scene=" + loaded + " (the menu: the run ends)";
        }
        PlayArea playArea = PlayArea;
        string[] open = typeof(PlayArea).GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => f.FieldType == typeof(Canvas) && ((Canvas)f.GetValue(playArea)).enabled)
            .Select(f => f.Name).ToArray();
        return string.Format(CultureInfo.InvariantCulture, "t={0:F2} speed={1:F0} gear={2} steer={3:F1} dis={4} coins={5} panels={6}{7}",
            Time.time, Bike.GetComponent<Rigidbody>().velocity.magnitude * 3.6f, Bike.currentGear, Bike.FrontWheelCollider.steerAngle,
            EasyTouchSwipe.dis, PlayerPrefs.GetInt("TotalCoins"), open.Length == 0 ? "none" : string.Join(",", open), loaded == null ? "" : " scene=" + loaded);
    }
}
