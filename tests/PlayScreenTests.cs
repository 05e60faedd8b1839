/*
 * These tests drive the play scene through SceneTest.Play, which clears PlayerPrefs and passes
 * "Key=Value" strings to a new Game. Each test then advances simulated time with Run and sends
 * commands with Execute ("click", "drag", "release", "wall", "run"). It checks PlayArea fields,
 * PlayerPrefs, the BGSound sources and the console text captured in Log. A second Play in the same
 * test starts from cleared prefs again. EasyTouchSwipe.dis is static, so each test reads it right
 * after the run it belongs to.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The play screen: PlayArea and the classes it calls, in the example's scene.
/// </summary>
public class PlayScreenTests : SceneTest
{
    [Fact]
    public void LevelSetUpPlacesTheChosenBikeAndItsWorld()
    {
        // The asserts expect Bike=1 to leave only Bike[1] active, and Level=2 to activate
        // MapLevels[1], so the level number runs one ahead of the map index.
        Game game = Play("Bike=1", "Level=2", "LevelName=Level2", "TotalCoins=42");
        PlayArea playArea = game.PlayArea;
        Assert.False(playArea.Bike[0].activeSelf);
        Assert.True(playArea.Bike[1].activeSelf);
        // The last argument is a decimal precision: both values are rounded to 3 places (2 for the
        // angle below) before comparing.
        Assert.Equal(-202.385f, playArea.Bike[1].transform.position.z, 3);
        Assert.Equal(90, playArea.Bike[1].transform.eulerAngles.y, 2);
        Assert.Equal("SnowMat", RenderSettings.skybox.name);
        Assert.Equal(0.1f, playArea.DirectionalLightIntensity.intensity);
        Assert.True(playArea.Snow.activeSelf);
        Assert.True(playArea.MapLevels[1].gameObject.activeSelf);
        Assert.False(playArea.MapLevels[0].gameObject.activeSelf);
        Assert.Equal("42", PlayArea.PlayAreaCoinText.text);
        // The AudioListener is only checked after one 0.02 s frame, so the asserts do not expect
        // it to be on PlayArea straight after setup.
        game.Run(0.02f);
        Assert.NotNull(playArea.GetComponent<AudioListener>());
        Assert.Null(GameObject.Find("forSound").GetComponent<AudioListener>());
    }

    [Fact]
    public void LevelOutsideOneToFortyKeepsTheScenePose()
    {
        // Levels 0 and 41 lie just outside 1..40, and the bike is expected to stay at the origin,
        // while "run 1" still returns a status with speed=.
        foreach (string level in new[] { "Level=0", "Level=41" })
        {
            Game game = Play(level);
            Assert.Equal(Vector3.zero.ToString(), game.Bike.transform.position.ToString());
            Assert.Contains("speed=", game.Execute("run 1"));
        }
    }

    [Fact]
    public void DifficultyFollowsModeAndLevelBand()
    {
        // The pairs 6/7 and 22/23 sit on either side of a band edge, so a shifted boundary changes
        // the expected value.
        int[] levels = { 6, 7, 22, 23, 40 };
        // Rows are modes and columns follow the levels array; for example Mode=1 with Level=22
        // reads speeds[1,2]=135 and torques[1,2]=1650.
        float[,] speeds = { { 100, 110, 120, 125, 128 }, { 120, 130, 135, 140, 145 }, { 150, 155, 160, 165, 170 } };
        float[,] torques = { { 1200, 1300, 1400, 1450, 1480 }, { 1500, 1600, 1650, 1680, 1700 }, { 1800, 1850, 1850, 1900, 1950 } };
        for (int mode = 0; mode < 3; mode++)
        {
            for (int band = 0; band < levels.Length; band++)
            {
                Game game = Play("Mode=" + mode, "Level=" + levels[band]);
                // One 0.02 s frame passes before maxSpeed and EngineTorque are read, so the checks
                // do not rely on them being set during setup.
                game.Run(0.02f);
                Assert.Equal(speeds[mode, band], game.Bike.maxSpeed);
                Assert.Equal(torques[mode, band], game.Bike.EngineTorque);
                Assert.True(EZReplayManager.get.recording);
            }
        }
        // Mode 3 falls outside the table and is expected to give 180 at level 1.
        Game other = Play("Mode=3", "Level=1");
        other.Run(0.02f);
        Assert.Equal(180, other.Bike.maxSpeed);
    }

    [Fact]
    public void FirstRunHoldsTheBikeUntilTheFirstTouch()
    {
        // With FirstTime=1 the bike is expected to stay disabled and dis to stay 0 through a full
        // second, until a drag and release.
        Game game = Play("Level=1", "FirstTime=1");
        game.Run(1);
        Assert.False(game.Bike.enabled);
        Assert.Equal(0, EasyTouchSwipe.dis);
        game.Execute("drag 0");
        game.Execute("release");
        game.Run(1);
        Assert.True(game.Bike.enabled);
        Assert.True(EasyTouchSwipe.dis > 0);
        // The stored FirstTime value is compared as the test finds it, without interpreting it.
        Assert.Equal(123456, PlayerPrefs.GetInt("FirstTime"));
    }

    [Fact]
    public void HudShowsTheDistanceRidden()
    {
        Game game = Play("Level=1");
        game.Run(3);
        // Three seconds of riding are expected to cover between 20 and 60, a range rather than an
        // exact figure.
        Assert.InRange(EasyTouchSwipe.dis, 20, 60);
        Assert.Equal(EasyTouchSwipe.dis.ToString(), game.PlayArea.PlayAreaDistanceText.text);
        Assert.Contains("dis=" + EasyTouchSwipe.dis, game.Execute("run 0"));
    }

    [Fact]
    public void CrashShowsTheCrashPanelAfterTwoSeconds()
    {
        // HighestDistance3=500 is above what 3 s of riding reaches, so this crash shows the plain
        // crash panel rather than a record.
        Game game = Play("Level=3", "HighestDistance3=500", "TotalCoins=7");
        HitTheWall(game);
        PlayArea playArea = game.PlayArea;
        Assert.True(game.Bike.crashed);
        Assert.False(playArea.PlayAreaMenu.enabled);
        Assert.False(Sound.PlayAreaSd.isPlaying);
        // The panel is still hidden right after the hit and only appears once 2 more seconds have
        // run.
        Assert.False(playArea.CrashedAlert.enabled);

        game.Run(2);
        Assert.True(playArea.CrashedAlert.enabled);
        Assert.Equal(EasyTouchSwipe.dis.ToString(), playArea.CrashedTotalDistanceText.text);
        Assert.Equal("500", playArea.CrashedTrophyText.text);
        Assert.Equal("7", playArea.CrashedCoinText.text);
        Assert.True(Sound.LoseGame.isPlaying);
        Assert.Contains("interstitial", Log.ToString());
        // ShareNo is 0 after a plain crash and 1 after a new record (see the next test).
        Assert.Equal(0, playArea.ShareNo);
    }

    [Fact]
    public void NewRecordOnlyWhenStrictlyLonger()
    {
        // No HighestDistance3 is seeded, so PlayerPrefs.GetInt returns 0 and any positive distance
        // counts as a record.
        Game game = Play("Level=3");
        HitTheWall(game);
        game.Run(2);
        Assert.True(game.PlayArea.NewRecordAlert.enabled);
        Assert.Equal(EasyTouchSwipe.dis, PlayerPrefs.GetInt("HighestDistance3"));
        Assert.Equal(EasyTouchSwipe.dis.ToString(), game.PlayArea.NewRecordTrophyText.text);
        Assert.Equal(1, game.PlayArea.ShareNo);

        game = Play("Level=3");
        HitTheWall(game);
        // The best is set to exactly this run's distance after the crash but before the 2 s panel
        // delay, so an equal distance must not count as a record.
        PlayerPrefs.SetInt("HighestDistance3", EasyTouchSwipe.dis);
        game.Run(2);
        Assert.False(game.PlayArea.NewRecordAlert.enabled);
        Assert.True(game.PlayArea.CrashedAlert.enabled);
    }

    [Fact]
    public void LevelCompleteShowsThePanelAndAdvances()
    {
        Game game = Play("Level=1", "UnlockMap=1", "TotalCoins=3", "TotalDrift=4", "HighestDistance1=1000");
        PlayArea playArea = game.PlayArea;
        // RunUntil checks the condition every frame for up to 20 s; PlayArea.PlayAreaMenu turning
        // off marks the finish.
        RunUntil(game, () => !playArea.PlayAreaMenu.enabled, 20);
        Assert.True(Sound.PeopleClap.isPlaying);
        Assert.Equal(0, game.Bike.engineAudio.volume);
        Assert.Contains(Rider(game).playing, new[] { "Take1", "Take6" });

        // After 2.6 s the panel shows the seeded coin, drift and trophy values. Level and
        // UnlockMap both move from 1 to 2, while HighestDistance1 stays at 1000 because the run is
        // shorter.
        game.Run(2.6f);
        Assert.True(game.Bike.GetComponent<Rigidbody>().isKinematic);
        Assert.False(game.Bike.enabled);
        Assert.True(playArea.LevelCompleteAlert.enabled);
        Assert.Equal(EasyTouchSwipe.dis.ToString(), playArea.LevelCompleteTotalDistanceText.text);
        Assert.Equal("1000", playArea.LevelCompleteTrophyText.text);
        Assert.Equal("3", playArea.LevelCompleteCoinText.text);
        Assert.Equal("4", playArea.LevelCompleteTotalDriftText.text);
        Assert.Contains("interstitial", Log.ToString());
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockMap"));
        Assert.Equal("Level2", PlayerPrefs.GetString("LevelName"));
        Assert.Equal(1000, PlayerPrefs.GetInt("HighestDistance1"));
        Assert.Null(game.Bike.GetComponent<BikeCollision>());
    }

    [Fact]
    public void LevelUpRaisesUnlockOnlyWhenPassedAndStopsAtForty()
    {
        // UnlockMap=6 is already above the next level, 3, so it stays at 6. RetryClick sets Level
        // back to 2 and loads Map0, since no "Level2" map pref was seeded and GetInt falls back to
        // 0.
        Game game = Play("Level=2", "UnlockMap=6", "LevelName=Level2");
        game.Run(20);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Equal(6, PlayerPrefs.GetInt("UnlockMap"));
        Assert.InRange(PlayerPrefs.GetInt("HighestDistance2"), 295, 320);
        Assert.Contains("scene=Map0", game.Execute("click RetryClick"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Level2", PlayerPrefs.GetString("LevelName"));

        // Level 40 is the last one, so Level, UnlockMap and LevelName stay the same. Retry loads
        // Map9, not Map8, which shows the map comes from Level40 and not Level39.
        game = Play("Level=40", "UnlockMap=40", "LevelName=Level40", "Level40=9", "Level39=8");
        game.Run(20);
        Assert.True(game.PlayArea.LevelCompleteAlert.enabled);
        Assert.Equal(40, PlayerPrefs.GetInt("Level"));
        Assert.Equal(40, PlayerPrefs.GetInt("UnlockMap"));
        Assert.Equal("Level40", PlayerPrefs.GetString("LevelName"));
        Assert.Contains("scene=Map9", game.Execute("click RetryClick"));
        Assert.Equal(40, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void RestartNextAndRetryLoadTheLevelsMap()
    {
        Game game = Play("Level=3", "Level3=5");
        game.Run(0.1f);
        // SendMessage calls RetryClick directly instead of going through Execute; requestedLevel
        // becomes "Map" plus the Level3 pref, here Map5.
        game.PlayArea.gameObject.SendMessage("RetryClick");
        Assert.Equal("Map5", Application.requestedLevel);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.NotNull(GameObject.Find("forSound").GetComponent<AudioListener>());

        // The status text from "run" carries the loaded scene, so NextLevelClick and RestartClick
        // are checked the same way and must leave Level at 3.
        string status = game.Execute("run 1");
        Assert.Contains("scene=Map5", status);
        Assert.Contains("dis=", status);
        Assert.Contains("scene=Map5", game.Execute("click NextLevelClick"));
        Assert.Contains("scene=Map5", game.Execute("click RestartClick"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void PauseStopsTimeAndMutesUntilResume()
    {
        Game game = Play("Level=1");
        game.Run(1);
        game.Execute("click PauseClick");
        Vector3 position = game.Bike.transform.position;
        // While paused Time.time must not advance at all, and the position is compared as
        // formatted text, so changes below the printed precision are ignored.
        float time = Time.time;
        game.Run(1);
        Assert.True(game.PlayArea.PauseMenu.enabled);
        Assert.Equal(0, Sound.PlayAreaSd.volume);
        Assert.Equal(0, game.Bike.engineAudio.volume);
        Assert.Equal(time, Time.time);
        Assert.Equal(position.ToString(), game.Bike.transform.position.ToString());

        game.Execute("click ResumeClick");
        game.Run(0.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Sound.PlayAreaSd.volume);
        Assert.False(game.PlayArea.PauseMenu.enabled);
        Assert.NotEqual(position.ToString(), game.Bike.transform.position.ToString());
    }

    [Fact]
    public void HomeGoesBackToTheMenu()
    {
        Game game = Play("Level=1");
        game.Run(0.1f);
        // HomeClick is expected to move the AudioListener back to forSound and show an
        // interstitial; the game only reports Ended after a further 0.1 s run.
        game.PlayArea.gameObject.SendMessage("HomeClick");
        Assert.NotNull(GameObject.Find("forSound").GetComponent<AudioListener>());
        Assert.Contains("interstitial", Log.ToString());
        game.Execute("run 0.1");
        Assert.True(game.Ended);
    }

    [Fact]
    public void MoreGamesAndRateUsAskTheAdScript()
    {
        Game game = Play("Level=1");
        game.Execute("click MoreGameClick");
        game.Execute("click RateUsClick");
        Assert.Contains("more games", Log.ToString());
        Assert.Contains("rate us", Log.ToString());
    }

    [Fact]
    public void VideoChecksTheInternetBothWays()
    {
        // Port 0 lets the system pick a free port. The listener serves as an HTTP proxy that
        // accepts one connection, reads header lines up to the blank line that ends them, and
        // answers 200 with body "ok".
        TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        Task answer = Task.Run(() =>
        {
            using (TcpClient client = proxy.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StreamReader request = new StreamReader(stream);
                while (request.ReadLine().Length > 0)
                {
                }
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                stream.Write(reply, 0, reply.Length);
            }
        });
        int port = ((IPEndPoint)proxy.LocalEndpoint).Port;
        // HttpClient.DefaultProxy is process-wide, so every HttpClient without its own proxy goes
        // through the listener until the finally block resets it.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        try
        {
            Game game = Play("Level=1");
            game.Execute("click VideoClick");
            // A successful check is expected to set ShowAdd to 1, disable VideoB and show an
            // interstitial.
            RunUntil(game, () => PlayerPrefs.GetInt("ShowAdd") == 1, 30);
            Assert.False(game.PlayArea.VideoB.interactable);
            Assert.Contains("interstitial", Log.ToString());
            Assert.False(game.PlayArea.NoInternetAlert.enabled);

            // Once the listener is stopped the second check cannot connect, so NoInternetAlert
            // appears and VideoB stays interactable.
            proxy.Stop();
            game = Play("Level=1");
            game.Execute("click VideoClick");
            RunUntil(game, () => game.PlayArea.NoInternetAlert.enabled, 30);
            Assert.True(game.PlayArea.VideoB.interactable);
            game.Execute("click NoInternetOkClick");
            Assert.False(game.PlayArea.NoInternetAlert.enabled);
        }
        finally
        {
            proxy.Stop();
            // A WebProxy with no address sends requests directly, so later tests do not go through
            // the closed port.
            HttpClient.DefaultProxy = new WebProxy();
        }
    }

    [Fact]
    public void ShareBackReturnsToTheResultPanel()
    {
        Game game = Play("Level=3", "HighestDistance3=500", "TotalCoins=9");
        HitTheWall(game);
        game.Run(2);
        // The replay view, which is not in this code, as the share screen leaves it.
        PlayArea playArea = game.PlayArea;
        playArea.CrashedAlert.enabled = false;
        playArea.ShareScreenshotAlert.enabled = true;
        Object.Destroy(playArea.GetComponent<RMCSmoothCamera>());
        playArea.gameObject.AddComponent<SwipeCamera>();
        GameObject replayParent = new GameObject("EZReplayM_sParent");
        ManageEZ manage = GameObject.Find("EZReplayManager").GetComponent<ManageEZ>();
        // RSF is cleared so the later Assert.Same shows that ShareBackClick reassigns it to the
        // camera's RMCSmoothCamera.
        manage.RSF = null;
        game.Run(0.02f);
        bool heard = false;
        // After ShareBackClick, invoking the slider must not reach this listener, which shows the
        // slider's listeners were removed.
        manage.TimeSlider.onValueChanged.AddListener(v => heard = true);
        // The coins change after the crash panel was first filled, so "11" on the panel proves
        // ShareBackClick refreshes the text.
        PlayerPrefs.SetInt("TotalCoins", 11);

        game.Execute("click ShareBackClick");
        game.Run(0.02f);
        Assert.Null(playArea.GetComponent<SwipeCamera>());
        Assert.NotNull(manage.RSF);
        Assert.Same(playArea.GetComponent<RMCSmoothCamera>(), manage.RSF);
        Assert.True(manage.BikeBlast.activeSelf);
        manage.TimeSlider.onValueChanged.Invoke(0.5f);
        Assert.False(heard);
        Assert.False(replayParent.activeSelf);
        Assert.Same(replayParent, playArea.ReplayClone);
        Assert.False(playArea.ShareScreenshotAlert.enabled);
        Assert.True(playArea.CrashedAlert.enabled);
        Assert.Equal("11", playArea.CrashedCoinText.text);
        Assert.Contains("banner", Log.ToString());
    }

    [Fact]
    public void TricksCycleAndPayCoinsWhilePlaying()
    {
        Game game = Play("Level=1", "FirstTime=1");
        // Each AnimationPlay click is expected to pick the next take in this order, wrapping back
        // to Take1, and a second click 0.5 s in must not change it.
        string[] takes = { "Take1", "Take4", "Take2", "Take3", "Take5", "Take1" };
        // Coins per trick, added up: 5, 5, 8, 13, 13, 18, starting from 0 because Play cleared
        // TotalCoins.
        int[] coins = { 5, 0, 3, 5, 0, 5 };
        int total = 0;
        for (int i = 0; i < takes.Length; i++)
        {
            string take = takes[i];
            game.Execute("click AnimationPlay");
            Assert.Equal(take, Rider(game).playing);
            game.Run(0.5f);
            game.Execute("click AnimationPlay");
            Assert.Equal(take, Rider(game).playing);
            game.Run(2.5f);
            total += coins[i];
            Assert.Equal(total, PlayerPrefs.GetInt("TotalCoins"));
        }
        Assert.Equal(total.ToString(), PlayArea.PlayAreaCoinText.text);
        Assert.Equal(1.3f, Rider(game)["Take2"].speed);
    }

    [Fact]
    public void SlowDownButtonCostsTenCoinsOrAsksForMore()
    {
        Game game = Play("Level=1", "TotalCoins=25");
        game.Run(2);
        game.Execute("click SlowBikeClick");
        game.Run(0.1f);
        // One slow-down takes 10 of the 25 coins, applies rear brake torque and disables the
        // button for less than a second.
        Assert.Equal(15, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("15", PlayArea.PlayAreaCoinText.text);
        Assert.True(game.Bike.RearWheelCollider.brakeTorque > 0);
        Assert.False(game.PlayArea.SlowBikeImg.interactable);
        game.Run(1);
        Assert.True(game.PlayArea.SlowBikeImg.interactable);

        // With 9 coins, fewer than the 10 needed, the alert pauses time and the coins stay at 9
        // until NotEnoughOkClick restores timeScale 1.
        PlayerPrefs.SetInt("TotalCoins", 9);
        game.Execute("click SlowBikeClick");
        Assert.True(game.PlayArea.NotEnoughCoinAlert.enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(9, PlayerPrefs.GetInt("TotalCoins"));
        game.Execute("click NotEnoughOkClick");
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.PlayArea.NotEnoughCoinAlert.enabled);
    }

    [Fact]
    public void TutorialWalksThroughItsHintsAndAlerts()
    {
        Game game = Play("Level=1", "TotalCoins=20", "FirstTime=1");
        PlayArea playArea = game.PlayArea;
        Rigidbody body = game.Bike.GetComponent<Rigidbody>();
        game.Run(0.5f);
        game.Execute("click StartLeftAnim");
        game.Execute("click StartRightAnim");
        Assert.True(playArea.Left.enabled && playArea.Right.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Hand"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeLeft"));

        game.Execute("click StartIntAlert");
        game.Run(0.5f);
        Assert.True(playArea.InstructionAlert1.enabled);
        // The rigidbody is kinematic while an instruction alert is shown and is released as soon
        // as it closes.
        Assert.True(body.isKinematic);
        game.Execute("click CloseInstructionAlert1");
        Assert.False(body.isKinematic);
        // The alert takes up to 0.32 s to hide. SlowHand then appears between 5.22 and 5.42 s
        // after the close.
        game.Run(0.32f);
        Assert.False(playArea.InstructionAlert1.enabled);
        game.Run(4.9f);
        Assert.False(playArea.SlowHand.enabled);
        game.Run(0.2f);
        Assert.True(playArea.SlowHand.enabled);

        game.Execute("click SlowBikeClick");
        Assert.False(playArea.SlowHand.enabled);
        game.Run(4.1f);
        Assert.True(playArea.InstructionAlert2.enabled);
        Assert.True(playArea.Hand.enabled);
        Assert.True(body.isKinematic);
        game.Execute("click CloseInstructionAlert2");
        game.Run(0.32f);
        Assert.False(playArea.InstructionAlert2.enabled);
        Assert.False(body.isKinematic);

        // An AnimationPlay click hides Hand, which comes back within 4.1 s; a second click hides
        // it and stores Hand2, compared as found.
        game.Execute("click AnimationPlay");
        Assert.False(playArea.Hand.enabled);
        game.Run(4.1f);
        Assert.True(playArea.Hand.enabled);
        game.Execute("click AnimationPlay");
        Assert.False(playArea.Hand.enabled);
        Assert.Equal(123456, PlayerPrefs.GetInt("Hand2"));
    }

    [Fact]
    public void MusicAndClickSoundsFollowTheirPrefs()
    {
        Game game = Play("Level=1");
        game.Run(0.1f);
        Assert.False(Sound.MenuSd.isPlaying);
        Assert.True(Sound.PlayAreaSd.isPlaying);
        game.Execute("click MoreGameClick");
        Assert.True(Sound.ButtonSd.isPlaying);

        // With soundImage=1 and sound2=1 both music sources and the button click stay silent;
        // without them the play-area music and click sound play.
        game = Play("Level=1", "soundImage=1", "sound2=1");
        game.Run(0.1f);
        Assert.False(Sound.MenuSd.isPlaying);
        Assert.False(Sound.PlayAreaSd.isPlaying);
        game.Execute("click MoreGameClick");
        Assert.False(Sound.ButtonSd.isPlaying);
    }
}
