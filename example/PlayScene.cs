/*
 * Builds the play scene in code for StandInHost.Load, which Game hands this Build: a
 * MainCamera-tagged object carrying PlayArea, RMCSmoothCamera and EasyTouchSwipe, with the other
 * public PlayArea fields filled by Wire, two inactive bikes, the coin text, the sound object, the
 * ad object and the replay manager. No Awake runs during Build, because Load wakes the active root
 * objects only after it returns. LayRoad is called apart from this by Game.Run, once, after the
 * first frame that follows each load, and Wall runs on the wall command.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a Map scene: the play scene's objects as the scene file holds them, and blank
/// placeholder road (the map art is missing).
/// </summary>
public static class PlayScene
{
    /// <summary>
    /// Layer index shared by both bikes; Build names it Bike before any bike is made.
    /// </summary>
    public const int BikeLayer = 8;

    public static void Build()
    {
        LayerMask.layerNames[BikeLayer] = "Bike";

        GameObject camera = new GameObject("MainCamera") { tag = "MainCamera" };
        // EasyTouchSwipe's Start finds PlayArea with GetComponent, so both must sit on this
        // object; Game finds PlayArea through the MainCamera tag.
        PlayArea playArea = camera.AddComponent<PlayArea>();
        RMCSmoothCamera smoothCamera = camera.AddComponent<RMCSmoothCamera>();
        camera.AddComponent<EasyTouchSwipe>();
        Wire(playArea);
        // Wire skips Bike, so this is the field's only value; Game.Bike and EasyTouchSwipe.Start
        // index it with the Bike pref, which must be 0 or 1.
        playArea.Bike = new[] { BuildBike("Bike0"), BuildBike("Bike1") };

        new GameObject("CoinText") { tag = "CoinText" }.AddComponent<Text>();

        GameObject forSound = new GameObject("forSound");
        forSound.AddComponent<AudioListener>();
        BGSound sound = forSound.AddComponent<BGSound>();
        sound.MenuSd = Source(forSound, "Menu", 60, true);
        sound.PlayAreaSd = Source(forSound, "PlayArea", 60, true);
        sound.ButtonSd = Source(forSound, "Button", 0.2f, false);
        sound.LoseGame = Source(forSound, "LoseGame", 2, false);
        sound.PeopleClap = Source(forSound, "PeopleClap", 3, false);
        // Only the menu music starts here; BGSound.bgStop stops it and playAreaPlay starts the
        // looping play music.
        sound.MenuSd.Play();

        new GameObject("Add").AddComponent<GoogleMobileAdsDemoScript>();

        GameObject replay = new GameObject("EZReplayManager");
        // EZReplayManager sets its static get in Awake, which runs only after Build returns, so
        // BikeCollision can reach it only from then on.
        replay.AddComponent<EZReplayManager>();
        ManageEZ manage = replay.AddComponent<ManageEZ>();
        manage.BikeBlast = new GameObject("BikeBlast");
        manage.BikeBlast.SetActive(false);
        manage.RSF = smoothCamera;
        manage.TimeSlider = new GameObject("TimeSlider").AddComponent<Slider>();
    }

    /// <summary>
    /// Fills every PlayArea reference by its type: texts, hidden canvases with an Animation below
    /// them, hidden hint images with their Animation, buttons, the light, materials and objects.
    /// </summary>
    private static void Wire(PlayArea playArea)
    {
        foreach (FieldInfo field in typeof(PlayArea).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // Bike is filled by Build and ReplayClone is left unset; int fields keep whatever
            // value PlayArea gives them.
            if (field.Name == "Bike" || field.Name == "ReplayClone" || type == typeof(int))
            {
                continue;
            }
            // Every remaining field except a Material gets its own active root object, named after
            // the field.
            GameObject go = type == typeof(Material) ? null : new GameObject(field.Name);
            object value = go;
            if (type == typeof(Text) || type == typeof(Button) || type == typeof(Light))
            {
                // The component type is known only at run time, so the generic AddComponent is
                // closed over it by reflection; the component, not the object, becomes the field's
                // value.
                value = go.GetType().GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            }
            else if (type == typeof(Canvas))
            {
                Canvas canvas = go.AddComponent<Canvas>();
                // Every canvas starts disabled, so Game.Status reports panels=none until one is
                // enabled; its Animation sits on a child named Panel.
                canvas.enabled = false;
                Animation panel = new GameObject("Panel").AddComponent<Animation>();
                panel.transform.parent = go.transform;
                panel.AddClip("OpenCanvas", 0.5f);
                panel.AddClip("CloseCanvas", 0.3f);
                value = canvas;
            }
            else if (type == typeof(RawImage))
            {
                RawImage image = go.AddComponent<RawImage>();
                image.enabled = false;
                go.AddComponent<Animation>().AddClip("Hint", 1);
                value = image;
            }
            else if (type == typeof(Material))
            {
                value = new Material(field.Name);
            }
            else if (type == typeof(Transform[]))
            {
                // Index 0 holds Level1, so index i holds level i + 1, up to Level40.
                Transform[] levels = new Transform[40];
                for (int i = 0; i < levels.Length; i++)
                {
                    levels[i] = new GameObject("Level" + (i + 1)).transform;
                    levels[i].parent = go.transform;
                }
                value = levels;
            }
            else if (type == typeof(GameObject[]))
            {
                // Two inactive children named after the field plus 0 and 1, both at the parent's
                // origin.
                value = new[] { Child(go.transform, field.Name + "0", Vector3.zero).gameObject, Child(go.transform, field.Name + "1", Vector3.zero).gameObject };
                foreach (GameObject road in (GameObject[])value)
                {
                    road.SetActive(false);
                }
            }
            else if (type == typeof(RawImage[]))
            {
                value = new RawImage[0];
            }
            else
            {
                go.SetActive(false);
            }
            field.SetValue(playArea, value);
        }
    }

    /// <summary>
    /// Each call adds another AudioSource to owner, so forSound ends with five.
    /// </summary>
    private static AudioSource Source(GameObject owner, string clip, float length, bool loop)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, length);
        source.loop = loop;
        return source;
    }

    private static Transform Child(Transform parent, string name, Vector3 localPosition)
    {
        // The parent is set first so that localPosition is taken from the parent, not from the
        // world origin.
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        child.localPosition = localPosition;
        return child;
    }

    private static WheelCollider Wheel(Transform bike, string name, float z)
    {
        // Wheels sit 0.7 m either side of the centre, a 1.4 m wheelbase that the wheel transforms
        // in BuildBike match.
        WheelCollider wheel = Child(bike, name, new Vector3(0, 0.45f, z)).gameObject.AddComponent<WheelCollider>();
        wheel.radius = 0.35f;
        wheel.suspensionDistance = 0.2f;
        return wheel;
    }

    /// <summary>
    /// An inactive Player-tagged bike at the scene's origin, facing +z, with its rider, effects,
    /// sounds, gears and BikeCollision.
    /// </summary>
    private static GameObject BuildBike(string name)
    {
        GameObject bike = new GameObject(name) { tag = "Player", layer = BikeLayer };
        // Both bikes start inactive, so none of their behaviours wake or run until one is switched
        // on.
        bike.SetActive(false);
        bike.AddComponent<Rigidbody>().mass = 400;
        BoxCollider body = bike.AddComponent<BoxCollider>();
        // The box spans y 0.6 to 1.4, clear of the road slab's top, which LayRoad puts level with
        // the bike's origin; BikeCollision ends the run on any collision the bike gets.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(0.6f, 0.8f, 1.8f);

        RMCRealisticMotorcycleController controller = bike.AddComponent<RMCRealisticMotorcycleController>();
        Transform t = bike.transform;
        controller.FrontWheelCollider = Wheel(t, "FrontWheelCollider", 0.7f);
        controller.RearWheelCollider = Wheel(t, "RearWheelCollider", -0.7f);
        // The visual wheels are centred 0.35 up, the wheel colliders' radius, so their lowest
        // point is the bike's origin.
        controller.FrontWheelTransform = Child(t, "FrontWheel", new Vector3(0, 0.35f, 0.7f));
        controller.RearWheelTransform = Child(t, "RearWheel", new Vector3(0, 0.35f, -0.7f));
        controller.Fender = Child(t, "Fender", new Vector3(0, 0.75f, 0.7f));
        controller.SteeringHandlebar = Child(t, "Handlebar", new Vector3(0, 1.1f, 0.5f));
        controller.COM = Child(t, "COM", new Vector3(0, 0.6f, 0));

        controller.chassis = Child(t, "Chassis", Vector3.zero).gameObject;
        Animation rider = controller.chassis.AddComponent<Animation>();
        float[] takes = { 2, 2, 2, 1.5f, 1.5f, 2 };
        for (int i = 0; i < takes.Length; i++)
        {
            rider.AddClip("Take" + (i + 1), takes[i]);
        }
        Child(controller.chassis.transform, "Rider", new Vector3(0, 1.2f, 0)).gameObject.tag = "Character";
        controller.CharPos = Child(controller.chassis.transform, "CharPos", new Vector3(0, 1.2f, 0)).gameObject;

        ParticleSystem booster = Child(t, "Booster", new Vector3(0, 0.6f, -1)).gameObject.AddComponent<ParticleSystem>();
        booster.startSpeed = 10;
        controller.Booster = new[] { booster };
        controller.normalExhaustGas = new[] { Child(t, "Exhaust", new Vector3(0.2f, 0.5f, -0.9f)).gameObject.AddComponent<ParticleEmitter>() };
        controller.heavyExhaustGas = new[] { Child(t, "HeavyExhaust", new Vector3(0.2f, 0.5f, -0.9f)).gameObject.AddComponent<ParticleEmitter>() };
        controller.WheelSlipPrefab = (GameObject)Resources.Load("WheelSlip");
        // The cast and GetComponent need Resources.Load to return a GameObject; an emitter is
        // added only when the prefab has none.
        if (!controller.WheelSlipPrefab.GetComponent<ParticleEmitter>())
        {
            controller.WheelSlipPrefab.AddComponent<ParticleEmitter>();
        }

        controller.engineClip = new AudioClip("Engine", 2);
        controller.engineStartClip = new AudioClip("EngineStart", 1.5f);
        controller.skidClip = new AudioClip("Skid", 1);
        controller.gearShiftingClips = new[] { new AudioClip("GearShift", 0.3f) };
        controller.SlipforwardFriciton = 0.5f;
        controller.SlipsidewaysFriction = 0.5f;
        controller.gearSpeed = new float[] { 0, 30, 60, 90, 120, 150 };
        controller.engineTorqueCurve = new AnimationCurve[controller.totalGears];
        for (int gear = 0; gear < controller.totalGears; gear++)
        {
            // Each curve runs from 1 - 0.1 × gear at 0 down to 0.5 at 200: gear 0 starts at 1,
            // gear 3 at 0.7; the array is sized by totalGears, not by gearSpeed.
            controller.engineTorqueCurve[gear] = new AnimationCurve(new Keyframe(0, 1 - 0.1f * gear), new Keyframe(200, 0.5f));
        }

        bike.AddComponent<BikeCollision>();
        return bike;
    }

    /// <summary>
    /// Lays a flat slab under the bike, a slow-down zone 100 m ahead and a thin Finish strip 300 m
    /// ahead, each across the bike's heading.
    /// </summary>
    public static void LayRoad(Transform bike)
    {
        Vector3 start = bike.position;
        // The slab's centre is 0.5 below the bike and its height 1, so its top is level with the
        // bike's origin.
        Box("Road", start + new Vector3(0, -0.5f, 0), new Vector3(2000, 1, 2000), false);
        Across(bike, "BreakZone", 100, 10, true).AddComponent<BreakZoneCollision>();
        // The finish is a solid strip only 0.02 high, not a trigger.
        Across(bike, "Finish", 300, 0.02f, false).tag = "Finish";
    }

    /// <summary>
    /// An obstacle box 10 m ahead of the bike.
    /// </summary>
    public static void Wall(Transform bike)
    {
        // The 4 m cube is centred 1 m up, so it spans from 1 m below the bike's origin, inside the
        // slab, to 3 m above it.
        Box("Wall", bike.position + bike.forward * 10 + new Vector3(0, 1, 0), new Vector3(4, 4, 4), false);
    }

    private static GameObject Across(Transform bike, string name, float ahead, float height, bool trigger)
    {
        Vector3 heading = bike.forward;
        // The 400 m side runs across the heading's larger axis: facing +z gives 400 by height by
        // 2, facing +x gives 2 by height by 400; at exactly 45 degrees the z case is taken.
        Vector3 size = Math.Abs(heading.x) > Math.Abs(heading.z) ? new Vector3(2, height, 400) : new Vector3(400, height, 2);
        // Raised by half the height so the bottom sits at the bike's origin height; the Finish
        // strip is centred 0.01 up, 300 m ahead.
        return Box(name, bike.position + heading * ahead + new Vector3(0, height / 2, 0), size, trigger);
    }

    private static GameObject Box(string name, Vector3 center, Vector3 size, bool trigger)
    {
        GameObject go = new GameObject(name);
        go.transform.position = center;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }
}
