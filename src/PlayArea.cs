/*
 * Runs one ride scene of a motorbike game. On wake it shows the bike stored in PlayerPrefs and
 * activates the map named by LevelName. SetBike then gives the level its sky, light, weather and
 * spawn point, and the audio listener moves onto the scene camera. Start picks engine limits for
 * the mode and level band and begins replay recording. UI buttons call the public handlers to
 * pause, buy a slow-down, step through rider tricks that pay coins through CoinCollect, and move
 * through tutorial hints. Crashed and LevelComplete show the end-of-run alerts, and most lasting
 * state (Level, Bike, TotalCoins, per-level records) lives in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// Scene controller for the play area. It reads almost everything from PlayerPrefs each time it
/// needs it, so values written by one handler are seen at once by the others and carry over into
/// the next scene load.
/// </summary>
public class PlayArea : MonoBehaviour {

    /// <summary>
    /// Found by tag in AwakeMethod rather than assigned in the inspector. It is static, so the last
    /// PlayArea to wake is the one whose text it points at.
    /// </summary>
    public static Text PlayAreaCoinText;
    /// <summary>
    /// Labels filled by Crashed, each showing either the run distance, the stored record for the
    /// level or the coin total.
    /// </summary>
    public Text PlayAreaDistanceText, CrashedCoinText, CrashedTrophyText, CrashedTotalDistanceText;
    /// <summary>
    /// Labels for the new-record alert, filled by Crashed when the run distance beats the stored
    /// record.
    /// </summary>
    public Text NewRecordCoinText, NewRecordTrophyText, NewRecordTotalDistanceText;
    /// <summary>
    /// Labels for the level-complete alert, filled by LevelComplete after its 2.5 second wait.
    /// </summary>
    public Text LevelCompleteCoinText,LevelCompleteTrophyText,LevelCompleteTotalDistanceText,LevelCompleteTotalDriftText;
    public Text ShareScreenshotTrophyText, ShareScreenshotCoinText, ShareScreenshotDriftText;

    /// <summary>
    /// Hidden in Start; no other method here turns it back on.
    /// </summary>
    public RawImage PlayAreaNewRecord;
    
    /// <summary>
    /// Each menu is shown and hidden by toggling Canvas.enabled, not by activating its GameObject,
    /// so their scripts and animations stay live while hidden.
    /// </summary>
    public Canvas PauseMenu,PlayAreaMenu,CrashedAlert,NewRecordAlert,ShareScreenshotAlert,LevelCompleteAlert,NoInternetAlert,NotEnoughCoinAlert;
    /// <summary>
    /// Tutorial pop-ups driven by StartIntAlert and ShowHandForAnimation; each freezes the bike's
    /// Rigidbody while it is open.
    /// </summary>
    [HideInInspector]
    public Canvas InstructionAlert1, InstructionAlert2;

    public GameObject ShareBG1, ShareBG2;
    /// <summary>
    /// Records which alert ended the run: 0 crash, 1 new record, 2 level complete. ShareBackClick
    /// reopens that alert; any other value reopens none.
    /// </summary>
    public int ShareNo;

    /// <summary>
    /// Indexed everywhere by the PlayerPrefs key "Bike", so the stored index must lie inside this
    /// array or every bike access throws.
    /// </summary>
    public GameObject[] Bike;
    /// <summary>
    /// Set by ShareBackClick to the replay parent object it hides, keeping a reference to it after
    /// it is deactivated.
    /// </summary>
    public GameObject ReplayClone;
    /// <summary>
    /// SetBike writes this light's intensity per level, from 0 for dark levels up to 0.6.
    /// </summary>
    public Light DirectionalLightIntensity;
    /// <summary>
    /// Static so other scripts can read the rider's trick state; AwakeMethod resets it because
    /// statics survive scene loads.
    /// </summary>
    public static bool AnimPlaying = true;
    /// <summary>
    /// Current step of the trick cycle described on AnimationPlay, 0 to 4. LevelComplete also sets
    /// it to 1.
    /// </summary>
    private int trickState;
    /// <summary>
    /// Static flag set true while certain trick clips run. AwakeMethod clears it at each scene
    /// load; CoinCollect clears it only after Take2.
    /// </summary>
    public static bool CharacAnim;
    /// <summary>
    /// Exactly the child whose name equals the stored LevelName is activated; if none match, every
    /// map stays off.
    /// </summary>
    public Transform[] MapLevels;
    /// <summary>
    /// Made non-interactable for one second after each slow-down purchase, then re-enabled by
    /// EnableImg.
    /// </summary>
    public Button SlowBikeImg;
    public RawImage[] MoneyImg;
    /// <summary>
    /// Weather effects that SetBike switches on for some levels; it only ever activates them.
    /// </summary>
    public GameObject Snow,Rain;
    /// <summary>
    /// Skybox materials chosen per level in SetBike.
    /// </summary>
    public Material DayMat,NightMat,DesertMat,SnowMat,Foggy;

    /// <summary>
    /// Extra track pieces: index 0 is enabled for levels 16, 30 and 32, and index 1 for level 39,
    /// so the array needs at least two entries for those levels.
    /// </summary>
    public GameObject[] TrackRoads;
    /// <summary>
    /// Hidden at wake; nothing else in this class shows it.
    /// </summary>
    public GameObject CoinDrift;

    /// <summary>
    /// Copied from PlayerPrefs "Mode" in ModeSelected; SetSpeed only has tables for 0, 1 and 2.
    /// </summary>
    private int Mode;
    /// <summary>
    /// Set when LevelUpValueSet raises Level in this scene; RetryClick undoes only that raise.
    /// </summary>
    private bool LevelRaised;

    /// <summary>
    /// Tutorial pointer images, each carrying an Animation that is played when shown and stopped
    /// when hidden.
    /// </summary>
    [HideInInspector]
    public RawImage Hand,SlowHand,Left,Right;
    /// <summary>
    /// Disabled after a successful online check shows an ad, so the video reward can be taken once
    /// per scene.
    /// </summary>
    public Button VideoB;

    /// <summary>
    /// Unity calls this before Start; the work lives in a public method so it can also be invoked
    /// from outside.
    /// </summary>
    void Awake()
    {
        AwakeMethod();
    }

    /// <summary>
    /// Prepares the scene before any Start runs: HUD, bike, environment, map and audio listener.
    /// Start relies on the bike chosen here being active.
    /// </summary>
    public void AwakeMethod()
    {

        PlayAreaMenu.enabled = true;
        // Needs an active object tagged CoinText with a Text component; otherwise the next line
        // throws.
        PlayAreaCoinText = GameObject.FindGameObjectWithTag("CoinText").GetComponent<Text>();
        PlayAreaCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        // Bike objects are expected to start inactive; only the stored index is switched on and
        // the rest stay as authored.
        Bike[PlayerPrefs.GetInt("Bike")].SetActive(true);
        // Both statics are reset here because static fields keep their values from the previous
        // scene.
        AnimPlaying = true;
        CharacAnim = false;
        // Must follow the line that activates the bike, since it positions that same bike and sets
        // the level's environment.
        SetBike();
        // Clears the drift counter so marks from an earlier run do not carry into this one.
        PlayerPrefs.SetInt("DriftMarks", 0);

        // Compares each map's object name with the stored LevelName, for example LevelName
        // "Level6" enables only the child named Level6.
        for( int i = 0; i < MapLevels.Length; i++ )
        {
            if (MapLevels[i].name == PlayerPrefs.GetString("LevelName"))
            {
                MapLevels[i].gameObject.SetActive(true);
            }
            else
            {
                MapLevels[i].gameObject.SetActive(false);
            }

        }

        // The persistent sound object carries the listener between scenes. While riding, the
        // listener is moved to the scene camera so 3D sounds are heard from the camera; the click
        // handlers move it back before loading another scene.
        GameObject forSound = GameObject.Find("forSound");
        
        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        
        // The swap is skipped unless both objects exist, so the scene never ends up with no
        // listener after this step.
        if (forSound && mainCamera)
        {
            Destroy(forSound.GetComponent<AudioListener>());
            mainCamera.AddComponent<AudioListener>();
        }

        CoinDrift.SetActive(false);

    }

    /// <summary>
    /// Called from Start. Mode must be read before SetSpeed, which branches on it, and recording
    /// begins only after the bike is configured.
    /// </summary>
    void ModeSelected()
    {
        Mode = PlayerPrefs.GetInt("Mode");
        SetSpeed();
        EZReplayManager.get.record();
    }

    /// <summary>
    /// Sets the active bike's top speed and torque from Mode and the level band (up to 6, 7 to 12,
    /// 13 to 22, 23 to 30, 31 to 40). For example Mode 1 at Level 15 falls in the third band and
    /// gets maxSpeed 135 and EngineTorque 1650. A Level above 40 or a Mode outside 0 to 2 matches
    /// no branch and the controller keeps its authored values. Level 0 or below falls into the
    /// first band.
    /// </summary>
    void SetSpeed()
    {

        if(Mode == 0 )
        {
            if (PlayerPrefs.GetInt("Level") <= 6)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 100f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1200f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;

     

            }
            else if (PlayerPrefs.GetInt("Level") > 6 && PlayerPrefs.GetInt("Level") <= 12)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 110f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1300f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 12 && PlayerPrefs.GetInt("Level") <= 22)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 120f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1400f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 22 && PlayerPrefs.GetInt("Level") <= 30)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 125f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1450f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 30 && PlayerPrefs.GetInt("Level") <= 40)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 128f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1480f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
        }

        else if( Mode == 1 )
        {
            if (PlayerPrefs.GetInt("Level") <= 6)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 120f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1500f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 6 && PlayerPrefs.GetInt("Level") <= 12)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 130f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1600f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 12 && PlayerPrefs.GetInt("Level") <= 22)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 135f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1650f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 22 && PlayerPrefs.GetInt("Level") <= 30)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 140f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1680f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 30 && PlayerPrefs.GetInt("Level") <= 40)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 145f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1700f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
        }
        else if( Mode == 2 )
        {
            if (PlayerPrefs.GetInt("Level") <= 6)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 150f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1800f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 6 && PlayerPrefs.GetInt("Level") <= 12)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 155f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1850f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 12 && PlayerPrefs.GetInt("Level") <= 22)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 160f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1850f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 22 && PlayerPrefs.GetInt("Level") <= 30)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 165f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1900f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
            else if (PlayerPrefs.GetInt("Level") > 30 && PlayerPrefs.GetInt("Level") <= 40)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().maxSpeed = 170f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().EngineTorque = 1950f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            }
        }

        // On the very first ride the controller is switched off until Update sees a touch.
        // FirstTimeInstall = 1 arms that check, and FirstTime is overwritten so this branch runs
        // only once per install.
        if (PlayerPrefs.GetInt("FirstTime") == 1)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = false;
            PlayerPrefs.SetInt("FirstTimeInstall", 1);
            PlayerPrefs.SetInt("FirstTime", 123456);
            PlayerPrefs.SetInt("StartSwipe", 0);

        }

        else
        {
            // Outside the first ride the controller is enabled again, matching the value set in
            // the band branches above.
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
        }
    }

    /// <summary>
    /// Configures the environment and spawn transform for Levels 1 to 40; any other Level changes
    /// nothing. Several levels share a spawn point, for example 4 and 9 both start at (309, -13.75,
    /// 6.735) facing 270. Branches without a fog line leave RenderSettings.fog as the scene set it,
    /// and Snow and Rain are only ever switched on.
    /// </summary>
    void SetBike()
    {

        if (PlayerPrefs.GetInt("Level") == 1)//Day
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.6f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-254.32f, -27.455f, 145.8f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 2)//Snow
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = SnowMat;
            Snow.SetActive(true);
            DirectionalLightIntensity.intensity = 0.1f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-82.1f, -58.213f, -202.385f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 90, 0);
        }

        else if (PlayerPrefs.GetInt("Level") == 3)//Snow
        {
            RenderSettings.fog = false;
            Snow.SetActive(true);
            RenderSettings.skybox = SnowMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-254.32f, -58.769f, 145.8f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 4)
        {
            RenderSettings.skybox = Foggy;
            Rain.SetActive(true);
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(309f, -13.75f, 6.735f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 270, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 5)
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.6f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.778f, -39.114f, -1.873f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 84, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 6)
        {
            RenderSettings.fog = false;
            Snow.SetActive(true);
            RenderSettings.skybox = SnowMat;
            DirectionalLightIntensity.intensity = 0.0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(224.813f, -41.16f, 155.677f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 260, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 7)
        {
            RenderSettings.skybox = Foggy;
            Rain.SetActive(true);
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.749f, 23.621f, 352.761f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 110, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 8)//Snow
        {
            RenderSettings.fog = false;
            Snow.SetActive(true);
            RenderSettings.skybox = SnowMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(311.85f, -89.321f, -225.285f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 9)//Snow
        {
            RenderSettings.fog = false;
            Snow.SetActive(true);
            RenderSettings.skybox = SnowMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(309f, -13.75f, 6.735f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 270, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 10)
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DesertMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.771f, -0.861f, -75.705f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 77, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 11)//Snow
        {
            RenderSettings.fog = false;
            Snow.SetActive(true);
            RenderSettings.skybox = SnowMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.778f, -39.114f, -1.873f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 84, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 12)
        {
            Snow.SetActive(true);
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(224.813f, -41.16f, 155.677f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 260, 0);
            RenderSettings.fog = false;
        }
        else if (PlayerPrefs.GetInt("Level") == 13)//Snow
        {
            RenderSettings.fog = false;
            Snow.SetActive(true);
            RenderSettings.skybox = SnowMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.749f, 23.621f, 352.761f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 110, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 14)//Day
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(311.85f, -89.321f, -225.285f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 15)
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(222.950f, -60.95f, -167.34f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 270, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 16)
        {
            RenderSettings.fog = false;
            // Level 16 needs TrackRoads to have at least one entry.
            TrackRoads[0].SetActive(true);
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.2f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.771f, -0.861f, -75.705f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 77, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 17)
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(224.813f, -41.160f, 155.677f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 260, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 18)
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = NightMat;
            Snow.SetActive(true);
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(125.659f, -67.427f, -695.364f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, -5, 0);

        }
        else if (PlayerPrefs.GetInt("Level") == 19)
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.749f, 23.621f, 352.761f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 110, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 20)//Snow
        {
            RenderSettings.skybox = SnowMat;
            Snow.SetActive(true);
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-0.39f, -86.260f, -706.430f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, -5f, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 21)//Night
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(311.85f, -89.321f, -225.285f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 22)
        {
            Rain.SetActive(true);
            RenderSettings.skybox = Foggy;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(224.813f, -41.160f, 155.677f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 260, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 23)
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-214.778f, -39.114f, -1.873f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 84, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 24)
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = NightMat;
            Snow.SetActive(true);
            DirectionalLightIntensity.intensity = 0.1f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-346.450f, -58.297f, -113.040f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, -20, 0);

        }
        else if (PlayerPrefs.GetInt("Level") == 25)//Night
        {
            RenderSettings.skybox = NightMat;
            Snow.SetActive(true);
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-171.2f, -27, 300.08f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 26)//Night
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-171.2f, -58.701f, 300.08f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 27)
        {
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(222.950f, -60.95f, -167.34f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 270, 0);
            RenderSettings.skybox = Foggy;
            Rain.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level") == 28)
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(402.060f, -13.91f, -24.02f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 127, 0);

        }
        else if (PlayerPrefs.GetInt("Level") == 29)
        {
            RenderSettings.skybox = Foggy;
            Rain.SetActive(true);
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(125.659f, -67.427f, -695.364f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, -5, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 30)
        {
            TrackRoads[0].SetActive(true);
            RenderSettings.skybox = SnowMat;
            Snow.SetActive(true);
            DirectionalLightIntensity.intensity = 0.2f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-468.280f, -0.21f, -557.850f);
            // A 506 degree yaw is the same heading as 146 degrees, since Euler angles wrap every
            // 360.
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 506, 0);

        }

        else if (PlayerPrefs.GetInt("Level") == 31)//Day
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.6f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-468.280f, -0.21f, -557.850f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 506, 0);
        }

        else if (PlayerPrefs.GetInt("Level") == 32)
        {
            TrackRoads[0].SetActive(true);
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-551.3f, -1.412f, 0.7f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 1, 0);
        }

        else if (PlayerPrefs.GetInt("Level") == 33)
        {
            RenderSettings.fog = false;
            RenderSettings.skybox = DayMat;
            DirectionalLightIntensity.intensity = 0.4f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-0.39f, -86.260f, -706.430f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, -5f, 0);
        }

        else if (PlayerPrefs.GetInt("Level") == 34)//Night
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-419.900f, 23.621f, 82.6f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 215f, 0);
        }

        else if (PlayerPrefs.GetInt("Level") == 35)//Night
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-7.21f, -37.49f, 273.31f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 270, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 36)//Night
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(311.85f, -89.321f, -225.285f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 90, 0);
        }

        else if (PlayerPrefs.GetInt("Level") == 37)
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(413.604f, -14.02f, -32.485f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 128, 0);

        }
        else if (PlayerPrefs.GetInt("Level") == 38)
        {
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(706.73f, -39.1f, -146.36f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 240, 0);
        }

        else if (PlayerPrefs.GetInt("Level") == 39)
        {
            // Level 39 uses the second track piece, so TrackRoads needs two entries here.
            TrackRoads[1].SetActive(true);
            RenderSettings.skybox = NightMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(-551.3f, -1.412f, 0.7f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 1, 0);
        }
        else if (PlayerPrefs.GetInt("Level") == 40)
        {
            RenderSettings.skybox = SnowMat;
            DirectionalLightIntensity.intensity = 0f;
            Bike[PlayerPrefs.GetInt("Bike")].transform.position = new Vector3(662.52f, -57.45f, -79.000f);
            Bike[PlayerPrefs.GetInt("Bike")].transform.rotation = Quaternion.Euler(0, 235, 0);
        }

        
    }

    /// <summary>
    /// Pause and the not-enough-coins alert set timeScale to 0, and Unity keeps timeScale across
    /// scene loads. Resetting it here keeps a scene loaded from a paused menu from starting frozen.
    /// </summary>
    void Start () {
        Time.timeScale = 1;
        // Marks sharing as available again for this run.
        PlayerPrefs.SetInt("OneTimeShare", 1);
        PlayAreaNewRecord.enabled = false;
        VolumeONOFF();
        VolumeONOFF1();
        // Runs last, after sound setup, so speed and recording start with the scene already
        // prepared by AwakeMethod.
        ModeSelected();
	}

    /// <summary>
    /// Stops the menu music either way, then starts the ride music only when soundImage is not 1. A
    /// missing key reads as 0, so by default music plays.
    /// </summary>
    void VolumeONOFF()
    {
        // The else branch below covers exactly soundImage == 1; its condition always holds when
        // reached.
        int soundImage = PlayerPrefs.GetInt("soundImage");
        if (soundImage != 1)
        {
            GameObject forSound = GameObject.Find("forSound");
            if (forSound)
            {
                BGSound sn = forSound.GetComponent<BGSound>();
                sn.bgStop();
                sn.playAreaPlay();
            }
        }
        else if (soundImage == 1)
        {
            GameObject forSound = GameObject.Find("forSound");
            if (forSound)
            {
                BGSound sn = forSound.GetComponent<BGSound>();
                sn.bgStop();
                sn.playAreaStop();
            }
        }
    }

    void VolumeONOFF1()
    {
        int soundImage1 = PlayerPrefs.GetInt("soundImage1");
        if (soundImage1 == 1)
        {
          
          
           
        }
        
    }

    /// <summary>
    /// Played first in every button handler. Any sound2 value other than 1, including an unset key,
    /// plays the click.
    /// </summary>
    void ClickSound()
    {
        int sound2 = PlayerPrefs.GetInt("sound2");
        if (sound2 != 1)
        {
            GameObject forSound = GameObject.Find("forSound");
            if (forSound)
            {
                BGSound sn = forSound.GetComponent<BGSound>();
                sn.BTEffect();

            }
        }

    }

  
    /// <summary>
    /// Polled every frame while the mouse or a finger is down. It only acts when SetSpeed has armed
    /// FirstTimeInstall on the first ride.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            
        // Enables the bike on the player's first touch and seeds the coin and cone tutorial keys.
        // FirstTimeInstall is then moved off 1, so this block runs once.
        if (PlayerPrefs.GetInt("FirstTimeInstall") == 1)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = true;
            PlayerPrefs.SetInt("FirstTimeCollectCoin", 1);
            PlayerPrefs.SetInt("Cone1", 0);
            PlayerPrefs.SetInt("Cone2", 0);
            PlayerPrefs.SetInt("FirstTimeInstall", 12345);
        }
        }
    }
    
    /// <summary>
    /// Ends a run after a crash. Music stops and the HUD hides at once, then after a 2 second wait
    /// the run distance is compared with the stored record for this level. The wait uses scaled
    /// time, so it stalls while timeScale is 0.
    /// </summary>
    IEnumerator Crashed()
    {
       
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound sn = forSound.GetComponent<BGSound>();
            sn.bgStop();
            sn.playAreaStop();

        }
        PlayAreaMenu.enabled = false;

        yield return new WaitForSeconds(2);
        CrashedTotalDistanceText.text = EasyTouchSwipe.dis.ToString();
        int level = PlayerPrefs.GetInt("Level");
        // The record key is per level, for example Level 7 uses "HighestDistance7". The comparison
        // is strict, so a tie shows the normal crash alert and leaves the record unchanged.
        if (EasyTouchSwipe.dis > PlayerPrefs.GetInt("HighestDistance"+level))  
                {
          
          
                // Records that the new-record alert is the one ShareBackClick should restore.
                ShareNo = 1;     
            NewRecordTotalDistanceText.text = EasyTouchSwipe.dis.ToString();
                    NewRecordTrophyText.text = EasyTouchSwipe.dis.ToString();
                    PlayerPrefs.SetInt("HighestDistance"+level, EasyTouchSwipe.dis);
                    NewRecordCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
                    NewRecordAlert.enabled = true;
                    NewRecordAlert.GetComponentInChildren<Animation>().Play();
                }
                
                else
                {
          
            // Marks the plain crash alert as the one ShareBackClick should restore.
            ShareNo = 0;
            CrashedTotalDistanceText.text = EasyTouchSwipe.dis.ToString();
                    CrashedTrophyText.text = PlayerPrefs.GetInt("HighestDistance"+level).ToString();
                    CrashedCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
                    CrashedAlert.enabled = true;
                    CrashedAlert.GetComponentInChildren<Animation>().Play();
                 
            // The sound object is looked up again after the wait instead of reusing the one found
            // before it.
            GameObject forSoundAfterWait = GameObject.Find("forSound");
            if (forSoundAfterWait)
            {
                BGSound sn = forSoundAfterWait.GetComponent<BGSound>();
                sn.LoseGame.Play();

            }
                }

        // An interstitial ad is requested after either alert has been shown.
        GameObject go = GameObject.Find("Add");
        if (go)
        {
            GoogleMobileAdsDemoScript add = go.GetComponent<GoogleMobileAdsDemoScript>();
            add.showI();
        }
        StopCoroutine("Crashed");
    }

    /// <summary>
    /// Ends a run on reaching the finish. It silences the bike, plays applause and a celebration
    /// trick, then after 2.5 seconds freezes the bike, stops recording, stores the record and shows
    /// the level-complete alert. Level is raised last.
    /// </summary>
    IEnumerator LevelComplete()
    {
        // Set before the wait so ShareBackClick already knows to restore the level-complete alert.
        ShareNo = 2;
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound sn = forSound.GetComponent<BGSound>();
            sn.bgStop();
            sn.playAreaStop();
            sn.PeopleClap.Play();
        }

        // Each audio source is checked first because the controller may have none assigned.
        if (Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineAudio)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineAudio.volume = 0;
        }

        if (Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineStartAudio)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineStartAudio.volume = 0;
        }

        PlayAreaMenu.enabled = false;
        // Removes the bike's BikeCollision component for the rest of this scene, before the 2.5
        // second celebration begins.
        Destroy(Bike[PlayerPrefs.GetInt("Bike")].GetComponent<BikeCollision>());
        // The integer overload excludes its upper bound, so animRan is 0 or 1 and each trick clip
        // is picked about half the time.
        int animRan = UnityEngine.Random.Range(0, 2);

        // If a trick is already playing it is left to finish and the flags stay as they are.
        // Setting trickState to 1 puts the next AnimationPlay tap on Take4.
        if (!Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().isPlaying)
        {
            if (animRan == 0)
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().CrossFade("Take6");
            }
            else
            {
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().CrossFade("Take1");
            }

            trickState = 1;
            AnimPlaying = false;
            CharacAnim = true;
        }
        yield return new WaitForSeconds(2.5f);
        // Making the body kinematic stops physics from moving the bike, and disabling the
        // controller stops input from driving it.
        Bike[PlayerPrefs.GetInt("Bike")].GetComponent<Rigidbody>().isKinematic = true;
        Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().enabled = false;
        EZReplayManager.get.stop();
        // level is read before LevelUpValueSet raises Level at the end. This stores and shows
        // the record under the level just finished. Calling LevelUpValueSet earlier would file it
        // under the next level.
        int level = PlayerPrefs.GetInt("Level");
        if (EasyTouchSwipe.dis > PlayerPrefs.GetInt("HighestDistance" + level))
        {
            PlayerPrefs.SetInt("HighestDistance" + level, EasyTouchSwipe.dis);  
        }

        // The alert's animation is started before its canvas is enabled; the texts are filled in
        // between so the alert shows final values.
        LevelCompleteAlert.GetComponentInChildren<Animation>().Play();
        LevelCompleteTotalDistanceText.text = EasyTouchSwipe.dis.ToString();
        LevelCompleteTrophyText.text = PlayerPrefs.GetInt("HighestDistance" + level).ToString();
        LevelCompleteCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        LevelCompleteTotalDriftText.text = PlayerPrefs.GetInt("TotalDrift").ToString();
        LevelCompleteAlert.enabled = true; 


        GameObject go = GameObject.Find("Add");
        if (go)
        {
            GoogleMobileAdsDemoScript add = go.GetComponent<GoogleMobileAdsDemoScript>();
            add.showI();
        }

        // Called last. If the player then taps Retry, RetryClick uses LevelRaised to undo this
        // raise.
        LevelUpValueSet();
    }

    /// <summary>
    /// Advances progress by one level, capped at 40. For example Level 5 with UnlockMap 5 becomes
    /// Level 6, UnlockMap 6 and LevelName "Level6"; with UnlockMap 8 only Level and LevelName
    /// change. At Level 40 nothing is written and LevelRaised stays false.
    /// </summary>
    void LevelUpValueSet()
    {
        if (PlayerPrefs.GetInt("Level") < 40)
        {
            int level = PlayerPrefs.GetInt("Level");
            PlayerPrefs.SetInt("Level", level + 1);

            int unlockMap = PlayerPrefs.GetInt("UnlockMap");
            // UnlockMap only ever grows by one per call, never jumping straight to level + 1.
            if ((level + 1) > unlockMap)
            {
                PlayerPrefs.SetInt("UnlockMap", unlockMap + 1);
            }

            // LevelName is rebuilt from the new Level so AwakeMethod in the next scene activates
            // the matching map child.
            PlayerPrefs.SetString("LevelName", "Level" + PlayerPrefs.GetInt("Level"));
            LevelRaised = true;

        }
    }

    /// <summary>
    /// Moves the listener back to the persistent sound object, which outlives this scene, then
    /// loads a map scene. The scene comes from an int stored under "Level" plus the current Level:
    /// Level 6 reads the int key "Level6", and a value of 2 loads "Map2". After LevelComplete this
    /// uses the already raised Level.
    /// </summary>
    public void RestartClick()
    {
        ClickSound();

        GameObject forSound = GameObject.Find("forSound");

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        if (forSound && mainCamera)
        {
            forSound.AddComponent<AudioListener>();
            Destroy(mainCamera.GetComponent<AudioListener>());
        }

        // The int key "Level6" is separate from the string LevelName value "Level6"; a key that
        // was never set reads 0 and gives "Map0".
        int mapLvl = PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("Level"));
        string sceneName = "Map" + mapLvl;
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// Same steps as RestartClick: move the listener, then load the map scene stored for the
    /// current Level. After LevelComplete has raised Level, this opens the next level's map.
    /// </summary>
    public void NextLevelClick()
    {
        ClickSound();

        GameObject forSound = GameObject.Find("forSound");

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        if (forSound && mainCamera)
        {
            forSound.AddComponent<AudioListener>();
            Destroy(mainCamera.GetComponent<AudioListener>());
        }

        int mapLvl = PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("Level"));
        string sceneName = "Map" + mapLvl;
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// Replays the level just played. The listener goes back to the sound object, Level is stepped
    /// back if this scene raised it, then the map scene is looked up the same way RestartClick
    /// does.
    /// </summary>
    public void RetryClick()
    {
        ClickSound();

        GameObject forSound = GameObject.Find("forSound");

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        if (forSound && mainCamera)
        {
            forSound.AddComponent<AudioListener>();
            Destroy(mainCamera.GetComponent<AudioListener>());
        }

        // Where LevelUpValueSet raised Level on completion, Level and LevelName go back by one
        // before the map lookup; at level 40 or after a crash nothing was raised and both stay.
        // The key read next is "Level" plus the level being replayed.
        int level = PlayerPrefs.GetInt("Level");
        if (LevelRaised)
        {
            PlayerPrefs.SetInt("Level", level - 1);
            PlayerPrefs.SetString("LevelName", "Level" + (level - 1));
        }

        int mapLvl = PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("Level"));
        string sceneName = "Map" + mapLvl;
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// A timeScale of 0 freezes physics and every WaitForSeconds coroutine in this class until
    /// ResumeClick. Music and engine sources are muted because audio keeps playing at timeScale 0.
    /// </summary>
    public void PauseClick()
    {
        ClickSound();
        Time.timeScale = 0;
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound sn = forSound.GetComponent<BGSound>();
            sn.PlayAreaSd.volume = 0;
        }

        if (Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineAudio)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineAudio.volume = 0;
        }

        if (Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineStartAudio)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineStartAudio.volume = 0;
        }

        PauseMenu.enabled = true;
    }

    /// <summary>
    /// Restores music and engine volume to a fixed 1, not to any earlier level, then unfreezes time
    /// and hides the pause menu.
    /// </summary>
    public void ResumeClick()
    {
       
        ClickSound();
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound sn = forSound.GetComponent<BGSound>();
            sn.PlayAreaSd.volume = 1f;
        }

        if (Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineAudio)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineAudio.volume = 1;
        }

        if (Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineStartAudio)
        {
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().engineStartAudio.volume = 1;
        }

        Time.timeScale = 1;
        PauseMenu.enabled = false;
    }

    /// <summary>
    /// Leaves for the Splash scene after moving the listener back and requesting an interstitial.
    /// timeScale is not restored here; Start resets it in the next play scene.
    /// </summary>
    public void HomeClick()
    {
        ClickSound();

        GameObject forSound = GameObject.Find("forSound");

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        if (forSound && mainCamera)
        {
            forSound.AddComponent<AudioListener>();

            Destroy(mainCamera.GetComponent<AudioListener>());
        }

        GameObject go = GameObject.Find("Add");
        if (go)
        {
            GoogleMobileAdsDemoScript add = go.GetComponent<GoogleMobileAdsDemoScript>();
            add.showI();
        }

        Application.LoadLevel("Splash");
    }

    /// <summary>
    /// Passes through to the ad object; if no object named Add exists, the tap only plays the
    /// click.
    /// </summary>
    public void MoreGameClick()
    {
        ClickSound();
        GameObject go = GameObject.Find("Add");
        if (go)
        {
            GoogleMobileAdsDemoScript add = go.GetComponent<GoogleMobileAdsDemoScript>();
            add.MoreGamesLink();
        }
    }

    /// <summary>
    /// Same pattern as MoreGameClick, opening the rate link through the ad object.
    /// </summary>
    public void RateUsClick()
    {
        ClickSound();
        GameObject go = GameObject.Find("Add");
        if (go)
        {
            GoogleMobileAdsDemoScript add = go.GetComponent<GoogleMobileAdsDemoScript>();
            add.RateUsLink();
        }
    }

    /// <summary>
    /// Started by name so the coroutine can later be stopped by the same name.
    /// </summary>
    public void VideoClick()
    {
        ClickSound();

        StartCoroutine("checkInternetConnection");
    }

    /// <summary>
    /// Tests connectivity with a web request. If it returns without error, time is unpaused,
    /// ShowAdd is set to 1, an interstitial is shown and the video button is disabled. Any error
    /// shows the no-internet alert instead. If the Add object is missing, nothing changes and the
    /// button stays usable.
    /// </summary>
    IEnumerator checkInternetConnection()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error == null)
        {
            Time.timeScale = 1;
            GameObject go = GameObject.Find("Add");

            if (go)
            {
                PlayerPrefs.SetInt("ShowAdd", 1);
                GoogleMobileAdsDemoScript add = go.GetComponent<GoogleMobileAdsDemoScript>();
                add.showI();
                VideoB.interactable = false;
            }
        }
        else
        {
            NoInternetAlert.enabled = true;
        }
        StopCoroutine("checkInternetConnection");
    }

    /// <summary>
    /// Only hides the alert; the player can tap the video button again to retry.
    /// </summary>
    public void NoInternetOkClick()
    {
        ClickSound();
        NoInternetAlert.enabled = false;
    }

    /// <summary>
    /// Leaves the replay view. Recording stops, the camera script is swapped for the smooth follow
    /// camera and handed to the replay manager, and the slider's listeners are cleared. The replay
    /// root is hidden, this object is detached, and the alert named by ShareNo comes back with a
    /// fresh coin total.
    /// </summary>
    public void ShareBackClick()
    {
        ClickSound();
    EZReplayManager.get.stop();
        
      
            // Destroy takes effect at the end of the frame while AddComponent is immediate, so the
            // next GetComponent call finds the new RMCSmoothCamera.
            Destroy(GetComponent<SwipeCamera>());
            gameObject.AddComponent<RMCSmoothCamera>();

            GameObject replayManager = GameObject.Find("EZReplayManager");
            if(replayManager)
            {
            replayManager.GetComponent<ManageEZ>().BikeBlast.SetActive(true);
            replayManager.GetComponent<ManageEZ>().RSF = GetComponent<RMCSmoothCamera>();
            // Removing every listener keeps slider moves from driving the replay after this view
            // is closed.
            replayManager.GetComponent<ManageEZ>().TimeSlider.onValueChanged.RemoveAllListeners();

            }
            
        
      
      
        GameObject replayParent = GameObject.Find("EZReplayM_sParent");
        if (replayParent)
        {
            ReplayClone = replayParent;
            replayParent.SetActive(false);
        }

        // Puts this object at the scene root so it no longer follows whatever parent it had during
        // the replay.
        gameObject.transform.parent = null;
        ShareScreenshotAlert.enabled = false;

        if(ShareNo == 0)
        {
            CrashedAlert.enabled = true;
            CrashedCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        }
        else if(ShareNo == 1)
        {
            NewRecordAlert.enabled = true;
            NewRecordCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        }
        else if(ShareNo == 2)
        {
            LevelCompleteAlert.enabled = true;
            LevelCompleteCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        }

        // This path requests a banner through showB, where the other exits request an interstitial
        // through showI.
        GameObject go = GameObject.Find("Add");
        if (go)
        {
            GoogleMobileAdsDemoScript add = go.GetComponent<GoogleMobileAdsDemoScript>();
            add.showB();
        }
    }

    /// <summary>
    /// Pays one coin every 0.25 seconds while a trick clip plays, after a 0.8 second delay. The
    /// check comes after each payment, so at least one coin is always paid. A clip ending at 2.0
    /// seconds pays at 1.05, 1.30, 1.55, 1.80 and 2.05, which is five coins, and stops on the
    /// fifth.
    /// </summary>
    IEnumerator CoinCollect()
    {
        yield return new WaitForSeconds(0.8f);

        while(true)
        {
            yield return new WaitForSeconds(0.25f);
            // Each coin is written to PlayerPrefs at once, so the total survives even if the scene
            // is left mid-trick.
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 1);
            PlayAreaCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
            // Needs a prefab named Coin1 under a Resources folder. It is always spawned at the
            // world origin with no rotation.
            Instantiate(Resources.Load("Coin1"), Vector3.zero, Quaternion.identity);
            if (!Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().isPlaying)
            {
                // Only when trickState is 3, the state Take2 leaves behind, is CharacAnim cleared
                // here. Other states keep the value AnimationPlay gave them.
                if (trickState == 3)
                {
                    CharacAnim = false;
                }
                // Stopping by name ends this run at its next wait.
                StopCoroutine("CoinCollect");
            }
        }
    }

    /// <summary>
    /// Steps the rider through a fixed trick cycle, one clip per tap. State 0 plays Take1, then 1
    /// plays Take4, 2 plays Take2, 3 plays Take3, and 4 plays Take5 before returning to 0. A tap
    /// while any clip is still playing is ignored and trickState does not move. Take1, Take2 and
    /// Take3 start CoinCollect; Take4 and Take5 stop it.
    /// </summary>
    public void AnimationPlay()
    {
        ClickSound();

        // The Hand key is set to 1 by StartLeftAnim. The first trick tap hides the pointer and
        // starts ShowAgainHandToPlayAnimation, which sets Hand2 to 1 after 4 seconds. The next tap
        // then hides it for good. Setting 123456 marks each hint as done.
        if (PlayerPrefs.GetInt("Hand") == 1)
        {
            Hand.enabled = false;
            Hand.GetComponent<Animation>().Stop();
            StartCoroutine("ShowAgainHandToPlayAnimation");
            PlayerPrefs.SetInt("Hand", 123456);
        }

        if (PlayerPrefs.GetInt("Hand2") == 1)
        {
            Hand.enabled = false;
            Hand.GetComponent<Animation>().Stop();
            PlayerPrefs.SetInt("Hand2", 123456);
        }

        // Each branch first checks isPlaying, so a tap during any clip leaves trickState and both
        // static flags unchanged.
        if (trickState == 0)
        {
            if (!Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().isPlaying)
            {
               
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().CrossFade("Take1");
                trickState = 1;
                AnimPlaying = false;
                CharacAnim = true;
                StartCoroutine("CoinCollect");
            }

        }

        else if (trickState == 1)
        {
            if (!Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().isPlaying)
            {
            
               
               
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().CrossFade("Take4");
                trickState = 2;
                AnimPlaying = true;
                CharacAnim = false;
                StopCoroutine("CoinCollect");
            }
        }
        else if (trickState == 2)
        {
            if (!Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().isPlaying)
            {
           
                // Speed 1.3 shortens Take2 to about 77 percent of its length, so CoinCollect gets
                // fewer 0.25 second ticks from it.
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>()["Take2"].speed = 1.3f;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().CrossFade("Take2");
                trickState = 3;
                AnimPlaying = true;
                CharacAnim = true;
                StartCoroutine("CoinCollect");
            }

        }
        else if (trickState == 3)
        {
            if (!Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().isPlaying)
            {
          
                // Take3's speed is set back to 1 explicitly each time before it plays.
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>()["Take3"].speed = 1;
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().CrossFade("Take3");
                trickState = 4;
                AnimPlaying = false;
                CharacAnim = true;
                // Take2's run may not have seen its clip end yet; only one run pays at a time.
                StopCoroutine("CoinCollect");
                StartCoroutine("CoinCollect");
            }
        }
        else if (trickState == 4)
        {
            if (!Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().isPlaying)
            {
                
                Bike[PlayerPrefs.GetInt("Bike")].GetComponentInChildren<Animation>().CrossFade("Take5");
                trickState = 0;
                AnimPlaying = true;
                CharacAnim = false;
                StopCoroutine("CoinCollect");
            }
        }
        }
    /// <summary>
    /// A slow-down costs 10 coins: 25 becomes 15. With 9 or fewer, the not-enough alert opens and
    /// time freezes until NotEnoughOkClick. The tutorial block below runs whether or not the
    /// purchase succeeded.
    /// </summary>
    public void SlowBikeClick()
    {
        ClickSound();

        if (PlayerPrefs.GetInt("TotalCoins") >= 10)
        {
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - 10);
            PlayAreaCoinText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
            Bike[PlayerPrefs.GetInt("Bike")].GetComponent<RMCRealisticMotorcycleController>().SlowBike();
            // The button is locked for one second of scaled time, so a frozen timeScale would keep
            // it locked.
            SlowBikeImg.interactable = false;
            StartCoroutine("EnableImg");
        }
        else
        {
            NotEnoughCoinAlert.enabled = true;
            Time.timeScale = 0;
        }
        // AnimPlay is set to 1 by SlowHandClick. On the first slow tap after that, the slow
        // pointer is hidden and ShowHandForAnimation is queued 4 seconds later. Writing 123456
        // keeps it from repeating.
        if (PlayerPrefs.GetInt("AnimPlay") == 1)
        {
            SlowHand.enabled = false;
            SlowHand.GetComponent<Animation>().Stop();
            StartCoroutine("ShowHandForAnimation");
            PlayerPrefs.SetInt("AnimPlay", 123456);
        }
    }

    /// <summary>
    /// Undoes exactly what the failed purchase did: restores timeScale to 1 and hides the alert.
    /// </summary>
    public void NotEnoughOkClick()
    {
        ClickSound();
        Time.timeScale = 1;
        NotEnoughCoinAlert.enabled = false;
    }

    /// <summary>
    /// Re-enables the slow button one second after a purchase.
    /// </summary>
    IEnumerator EnableImg()
    {
        yield return new WaitForSeconds(1f);
        SlowBikeImg.interactable = true;
        StopCoroutine("EnableImg");
    }

    /// <summary>
    /// Shows the left-swipe hint and arms later tutorial steps. Hand = 1 is what lets AnimationPlay
    /// start the trick-pointer sequence.
    /// </summary>
    public void StartLeftAnim()
    {
        Left.enabled = true;
        Left.GetComponent<Animation>().Play();

        PlayerPrefs.SetInt("StartSwipe", 1);
        PlayerPrefs.SetInt("FirstTimeRight", 1);
        PlayerPrefs.SetInt("Hand", 1);
    }
    /// <summary>
    /// Shows the right-swipe hint and sets FirstTimeLeft.
    /// </summary>
    public void StartRightAnim()
    {
        PlayerPrefs.SetInt("FirstTimeLeft", 1);
        Right.enabled = true;
        Right.GetComponent<Animation>().Play();

    }

    /// <summary>
    /// Opens the first instruction and makes the bike kinematic so it cannot move while the text is
    /// shown. StartSwipe is moved off the values SetSpeed and StartLeftAnim write.
    /// </summary>
    public void StartIntAlert()
    {
        PlayerPrefs.SetInt("StartSwipe", 123456);
        InstructionAlert1.enabled = true;
        InstructionAlert1.GetComponentInChildren<Animation>().Play();
        Bike[PlayerPrefs.GetInt("Bike")].GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Frees the bike, plays the close animation, and leaves CloseAlert1 to hide the canvas once
    /// that animation has had 0.3 seconds.
    /// </summary>
    public void CloseInstructionAlert1()
    {
        Bike[PlayerPrefs.GetInt("Bike")].GetComponent<Rigidbody>().isKinematic = false;
        InstructionAlert1.GetComponentInChildren<Animation>().Play("CloseCanvas");
        StartCoroutine("CloseAlert1");
    }

    /// <summary>
    /// Hides the first instruction and starts the 5 second countdown to the slow-down hint.
    /// </summary>
    IEnumerator CloseAlert1()
    {
        yield return new WaitForSeconds(0.3f);
        InstructionAlert1.enabled = false;
        StartCoroutine("SlowHandClick");
        StopCoroutine("CloseAlert");
    }

    /// <summary>
    /// After 5 seconds shows the slow-button pointer and sets AnimPlay to 1, which arms the hint
    /// step in SlowBikeClick.
    /// </summary>
    IEnumerator SlowHandClick()
    {
        yield return new WaitForSeconds(5f);
        
        SlowHand.enabled = true;
        SlowHand.GetComponent<Animation>().Play();
        PlayerPrefs.SetInt("AnimPlay", 1);
        StopCoroutine("SlowHandClick");
    }

    /// <summary>
    /// Queued by SlowBikeClick. After 4 seconds it freezes the bike again and opens the second
    /// instruction with the trick pointer.
    /// </summary>
    IEnumerator ShowHandForAnimation()
    {
        yield return new WaitForSeconds(4f);
        Bike[PlayerPrefs.GetInt("Bike")].GetComponent<Rigidbody>().isKinematic = true;
        InstructionAlert2.enabled = true;
        InstructionAlert2.GetComponentInChildren<Animation>().Play();

        Hand.enabled = true;
        Hand.GetComponent<Animation>().Play();
        StopCoroutine("ShowHandForAnimation");
    }

    /// <summary>
    /// Mirrors CloseInstructionAlert1: frees the bike, plays the close clip, then hides the canvas
    /// 0.3 seconds later.
    /// </summary>
    public void CloseInstructionAlert2()
    {
        Bike[PlayerPrefs.GetInt("Bike")].GetComponent<Rigidbody>().isKinematic = false;
        InstructionAlert2.GetComponentInChildren<Animation>().Play("CloseCanvas");
        StartCoroutine("CloseAlert2");
    }
    IEnumerator CloseAlert2()
    {
        yield return new WaitForSeconds(0.3f);
        InstructionAlert2.enabled = false;
        StopCoroutine("CloseAlert");
    }

    /// <summary>
    /// Queued by the first trick tap. After 4 seconds it shows the pointer again and sets Hand2 to
    /// 1, so the next AnimationPlay tap hides it permanently.
    /// </summary>
    IEnumerator ShowAgainHandToPlayAnimation()
    {
        yield return new WaitForSeconds(4f);
        PlayerPrefs.SetInt("Hand2", 1);
        Hand.enabled = true;
        Hand.GetComponent<Animation>().Play();
        StopCoroutine("ShowAgainHandToPlayAnimation");
    }
}
