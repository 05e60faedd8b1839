/*
 * Drives a motorcycle on Unity wheel colliders. Each physics step reads steering from keys or a
 * swipe value, turns wheel rpm into engine rpm, applies front-wheel torque, shifts gears through a
 * timed coroutine, and drives skid sound and smoke. Each rendered frame then places and spins the
 * wheel meshes from raycasts and tilts the chassis from angular velocity. Inputs and ShiftGears
 * write shared state such as Speed, motorInput, steerInput and changingGear, and Engine, Braking
 * and the effects read it, so the call order in FixedUpdate matters. Leaning the chassis too far
 * detaches a spawned rider, and landing a wheel on a Finish-tagged collider starts level
 * completion and switches the bike to constant braking.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class RMCRealisticMotorcycleController : MonoBehaviour
{
    private Rigidbody rigid;
    private WheelHit FrontWheelHit;
    private WheelHit RearWheelHit;

    public WheelCollider FrontWheelCollider, RearWheelCollider;
    public Transform FrontWheelTransform, RearWheelTransform, Fender, SteeringHandlebar, COM;
    public bool changingGear;
    [HideInInspector]
    public float[] gearSpeed;
    /// <summary>
    /// currentGear indexes both engineTorqueCurve and the divisor in the engine rpm formula, so
    /// engineTorqueCurve needs at least totalGears entries.
    /// </summary>
    public int currentGear, totalGears = 6;
    public GameObject chassis;
    public float gearShiftRate = 10f;
    private float horizontalLean, verticalLean;
    public float chassisVerticalLean = 4, chassisHorizontalLean = 4;

    [HideInInspector]
    public AnimationCurve[] engineTorqueCurve;
    public float EngineTorque = 1500;
    public float MaxEngineRPM = 6000, MinEngineRPM = 1000;
    public float SteerAngle = 40f, highSpeedSteerAngle = 5f, highSpeedSteerAngleAtSpeed = 80f;
    public float Speed, maxSpeed = 180;
    public float Brake = 2500;
    private WheelFrictionCurve FrontCurve, RearCurve;
    public float SlipforwardFriciton;
    public float SlipsidewaysFriction;
    private float CurrentSlipforwardFriciton;
    private float CurrentSlipsidewaysFriction;

    private float EngineRPM;
    private float motorInput;
    private float defsteerAngle;
    private float RotationValue1, RotationValue2;
    [HideInInspector]
    public bool brakingNow = false;
    [HideInInspector]
    public float steerInput;
    [HideInInspector]
    public bool crashed;
    private bool reversing;

    public AudioSource engineStartAudio;
    public AudioClip engineStartClip;
    public AudioSource engineAudio;
    public AudioClip engineClip;
    private AudioSource skidAudio;
    public AudioClip skidClip;
    private AudioSource gearShiftingSound;
    public AudioClip[] gearShiftingClips;

    public static float SwipeSteer = 0; 

    /// <summary>
    /// Index of the highest gear, used as the upshift limit.
    /// </summary>
    private int _totalGears { get { return totalGears - 1; } } 

    private List<GameObject> WheelParticles = new List<GameObject>();
    public GameObject WheelSlipPrefab;
    public ParticleEmitter[] normalExhaustGas;
    public ParticleEmitter[] heavyExhaustGas;
    private float input;
    private float GasInput;
    public GameObject character;
    public GameObject CharacterClone;
    public ParticleSystem[] Booster;
    private float Defboosterspeedvalue;

	private bool Finish;

    public GameObject CharPos;
    private bool Break;
    /// <summary>
    /// True while the rider is not steering, which gives full throttle (motorInput 1) instead of
    /// half.
    /// </summary>
    private bool Drift = true;
    /// <summary>
    /// True while the rider is still attached; once cleared, the bike loses its rotation lock,
    /// throttle drops to half and chassis leaning stops.
    /// </summary>
    private bool charac = true;

    void Start()
    {
        // Booster must hold at least one element; its first start speed becomes the ceiling that
        // Inputs scales every booster against.
        Defboosterspeedvalue = Booster[0].startSpeed;

        character = GameObject.FindGameObjectWithTag("Character");

        SoundsInitialize();

        if (WheelSlipPrefab)
        {
            SmokeInit();
        }

        rigid = GetComponent<Rigidbody>();
        // Locking Z rotation keeps the two-wheeled body from tipping over under physics.
        rigid.constraints = RigidbodyConstraints.FreezeRotationZ;
        // The COM child's local offset is multiplied by the bike's scale so the centre of mass
        // follows a scaled model; Lean reapplies this every frame.
        rigid.centerOfMass = new Vector3(COM.localPosition.x * transform.localScale.x, COM.localPosition.y * transform.localScale.y, COM.localPosition.z * transform.localScale.z);
        rigid.maxAngularVelocity = 2;

        defsteerAngle = SteerAngle;
        // Runs after the wheel colliders are configured so the front wheel's stiffness can be
        // saved as the values restored when steering stops.
        getValues();
    }
    void getValues()
    {
        // Only the front wheel is read, and setslip later applies these values to both wheels.
        CurrentSlipforwardFriciton = FrontWheelCollider.forwardFriction.stiffness;
        CurrentSlipsidewaysFriction = FrontWheelCollider.sidewaysFriction.stiffness;

    }


    /// <summary>
    /// Builds a 3D sound (spatialBlend 1) on a new child object, so it follows the bike. With
    /// destroyAfterFinished the object is removed after audioClip.length seconds, which needs a
    /// non-null clip.
    /// </summary>
    public AudioSource CreateAudioSource(string audioName, float minDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        GameObject newAudioSource = new GameObject(audioName);

        newAudioSource.transform.position = transform.position;
        newAudioSource.transform.rotation = transform.rotation;
        newAudioSource.transform.parent = transform;

        newAudioSource.AddComponent<AudioSource>();
        newAudioSource.GetComponent<AudioSource>().minDistance = minDistance;
        newAudioSource.GetComponent<AudioSource>().volume = volume;
        newAudioSource.GetComponent<AudioSource>().clip = audioClip;
        newAudioSource.GetComponent<AudioSource>().loop = loop;
        newAudioSource.GetComponent<AudioSource>().spatialBlend = 1;

        if (playNow)
        {
            newAudioSource.GetComponent<AudioSource>().Play();
        }

        if (destroyAfterFinished)
        {
            Destroy(newAudioSource, audioClip.length);
        }
        return newAudioSource.GetComponent<AudioSource>();
    }
    public void SoundsInitialize()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so sounds are created unless
        // "soundImage1" is exactly 1. Otherwise skidAudio stays null and SkidAudio returns early.
        int SOUNDS = PlayerPrefs.GetInt("soundImage1");
        if (SOUNDS != 1)
        {
            // The engine loop starts at volume 0 and Engine raises it toward the throttle level.
            engineAudio = CreateAudioSource("engineSound", 5, 0, engineClip, true, true, false);
            skidAudio = CreateAudioSource("skidSound", 5, 0, skidClip, true, true, false);
            engineStartAudio = CreateAudioSource("engineStartSound", 5, 0.7f, engineStartClip, false, true, true);
        }
    }
    public void SmokeInit()
    {
        // Unity names instantiated copies with a "(Clone)" suffix, which is how the two new
        // emitters are found again afterwards.
        string particleName = WheelSlipPrefab.name + "(Clone)";
        for (int i = 0; i < 2; i++)
        {
            Instantiate(WheelSlipPrefab, transform.position, transform.rotation);
        }
        // Any other scene object with the same clone name is collected too. Only entries 0 and 1
        // are placed, as front and rear.
        foreach (var gO in FindObjectsOfType(typeof(GameObject)) as GameObject[])
        {
            if (gO.name == particleName)
            {
                WheelParticles.Add(gO);
            }
        }
        WheelParticles[0].transform.position = FrontWheelCollider.transform.position;
        WheelParticles[1].transform.position = RearWheelCollider.transform.position;
        WheelParticles[0].transform.parent = FrontWheelCollider.transform;
        WheelParticles[1].transform.parent = RearWheelCollider.transform;
    }

    void FixedUpdate()
    {

		// Until the finish line is reached, the bike runs the full input, engine, gear and effect
		// chain in this order. Engine needs Speed and steerInput, which Inputs computes first.
		if (!Finish) {

			Inputs ();
			Engine ();
			ShiftGears ();
			SkidAudio ();
            Smoke();

            // Braking comes after Engine because Engine zeroes brake torque whenever it applies
            // motor torque.
            if (Break)
            {
                Braking(Brake);
            }

        } else {
		
			// Inputs no longer runs here, so the brake torque scales with whatever motorInput was
			// last set. With motorInput 1 this gives 600 front and 3000 rear.
			Braking (3000f);

		}
		// Checked on every step, but the Finish flag inside makes level completion start only
		// once.
		GetFinishLine ();
    }

    void Update()
    {
        WheelAlign();

        if(charac)
            Lean();
    }

    /// <summary>
    /// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back for the
    /// change to reach the collider.
    /// </summary>
    void setslip(float forwardfriction, float sidewaysfriction)
    {

        FrontCurve = FrontWheelCollider.forwardFriction;
        RearCurve = RearWheelCollider.forwardFriction;
        FrontCurve.stiffness = forwardfriction;
        RearCurve.stiffness = forwardfriction;
        FrontWheelCollider.forwardFriction = FrontCurve;
        RearWheelCollider.forwardFriction = RearCurve;

        FrontCurve = FrontWheelCollider.sidewaysFriction;
        RearCurve = RearWheelCollider.sidewaysFriction;
        FrontCurve.stiffness = sidewaysfriction;
        RearCurve.stiffness = sidewaysfriction;
        FrontWheelCollider.sidewaysFriction = FrontCurve;
        RearWheelCollider.sidewaysFriction = RearCurve;

    }

    void Inputs()
    {
	

        // rigid.velocity is in metres per second, and multiplying by 3.6 gives km/h.
        Speed = rigid.velocity.magnitude * 3.6f;


        // Booster particle speed grows with bike speed up to its original value. With an original
        // value of 10, 100 km/h gives 5 and 250 km/h gives 12.5, clamped to 10.
        float SPD = (Speed * Defboosterspeedvalue /200);
        foreach (var BST in Booster)
        {
            BST.startSpeed = Mathf.Clamp(SPD, 0, Defboosterspeedvalue);
        }

        if (charac)
        {
            // bounding the z value between 0 an 0 preventing the bike fr,again and again to fall over
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        }


        if (!crashed)
        {

            if (charac)
            {
                // Throttle is full only when not steering and not mid-shift; it is halved during a
                // gear change or a turn.
                if (!changingGear)
                {
                    if (Drift)
                    {
                        motorInput = 1;
                    }
                    else
                    {
                        motorInput = 0.5f;
                    }
                }
                else
                {
                    motorInput = 0.5f;
                }


                // Arrow keys take priority; otherwise the static swipe value from EasyTouchSwipe
                // steers.
                if (Input.GetKey("left") || Input.GetKey("right"))
                {
                    steerInput = Input.GetAxis("Horizontal");
                }
                else
                {
                    steerInput = EasyTouchSwipe.swipeSteer;
                }
            }
            else
            { 
                // With the rider gone, all rotation constraints are lifted so the bike can fall,
                // and it coasts at half throttle with no steering.
                rigid.constraints = RigidbodyConstraints.None;
                steerInput = 0;
                motorInput = 0.5f;
            }

        }
        else
        {

            motorInput = 0;
            steerInput = 0;
        }



        // Slip Foreward and Sideways
        if (steerInput > 0.05f || steerInput < -0.05f)  //States that if the value is greater than 0.05f or less than -0.05f only then brake
        {

            brakingNow = true;
            Drift = false;
            setslip(SlipforwardFriciton, SlipsidewaysFriction);
            // The body is also turned directly, by 2 × steerInput degrees per physics step, on top
            // of the wheel steer angle.
            transform.Rotate(0, 2* steerInput, 0);

          
            if (PlayArea.CharacAnim)
            {
                // localEulerAngles.z lies in 0..360, so this range means the chassis leans past 35
                // degrees one way or past 42 the other. Only then is the rider detached.
                if (chassis.transform.localEulerAngles.z < 318 && charac)
                {
                    if (chassis.transform.localEulerAngles.z > 35)
                    {
                        EZReplayManager.get.stop();
                        GetComponent<BikeCollision>().MZ = false;
                       
                        CharPos.transform.parent = null;
                        // The rider clone is loaded from Resources at CharPos's local pose, after
                        // CharPos is unparented. Setting charac false makes this happen once.
                        CharacterClone = Instantiate(Resources.Load("Character"), CharPos.transform.localPosition, CharPos.transform.localRotation) as GameObject;

                        character.SetActive(false);
                        PlayerPrefs.SetInt("Character", 123);
                        charac = false;

                    }

                }

            }
        }
        else
        {
            brakingNow = false;
            transform.Rotate(0, 0, 0);
            Drift = true;
            // Without steering, both wheels get back the stiffness saved by getValues.
            setslip(CurrentSlipforwardFriciton, CurrentSlipsidewaysFriction);
        }


    }
    void Engine()
    {
        // Mathf.Lerp clamps its fraction, so steering narrows linearly to highSpeedSteerAngle at
        // highSpeedSteerAngleAtSpeed km/h and stays there. With 40 and 5 at 40 of 80 km/h it is
        // 22.5 degrees.
        SteerAngle = Mathf.Lerp(defsteerAngle, highSpeedSteerAngle, Speed / highSpeedSteerAngleAtSpeed);
        FrontWheelCollider.steerAngle = SteerAngle * steerInput;
        // With front and rear at 300 rpm, gearShiftRate 10, MinEngineRPM 1000 and currentGear 1,
        // this gives (600 × 10 + 1000) / 2 = 3500. The result is then clamped to the min–max
        // range.
        EngineRPM = Mathf.Clamp((Mathf.Abs(FrontWheelCollider.rpm + RearWheelCollider.rpm) * gearShiftRate + MinEngineRPM) / (currentGear + 1), MinEngineRPM, MaxEngineRPM);

        int SOUNDS = PlayerPrefs.GetInt("soundImage1");
        if (SOUNDS != 1)
        {
            engineAudio.volume = Mathf.Lerp(engineAudio.volume, Mathf.Clamp(motorInput, 0.35f, 0.85f), Time.deltaTime * 5);
            // The inner Lerp maps rpm to a pitch of 1 to 2. At 3500 rpm with 1000 and 6000 limits,
            // (3500 − 666.7) / 7000 ≈ 0.405 gives a target pitch of about 1.4, which is eased
            // toward at five times deltaTime.
            engineAudio.pitch = Mathf.Lerp(engineAudio.pitch, Mathf.Lerp(1f, 2f, ((EngineRPM - MinEngineRPM / 1.5f) / (MaxEngineRPM + MinEngineRPM))), Time.deltaTime * 5);
            // The start sound object destroys itself after its clip, and Unity's null check on the
            // destroyed object stops the fade here.
            if (engineStartAudio)
            {
                engineStartAudio.GetComponent<AudioSource>().volume -= Time.deltaTime / 5;
            }
        }


        // Above maxSpeed only the motor torque is cut; brake torque is left as it was.
        if (Speed > maxSpeed)
        {
            FrontWheelCollider.motorTorque = 0;

        }
        else
        if (!reversing && !changingGear)
        {
            FrontWheelCollider.brakeTorque = 0;
            RearWheelCollider.brakeTorque = 0;

            // Drive goes to the front wheel only, shaped by the current gear's torque curve
            // sampled at speed in km/h.
            FrontWheelCollider.motorTorque = EngineTorque * Mathf.Clamp(motorInput, 0, 1) * engineTorqueCurve[currentGear].Evaluate(Speed);
       
        }
    }

    public void Braking(float BreakT)
    {

        // The front wheel gets a fifth of the rear's torque. With BreakT 2500 and motorInput 0.5,
        // that is 250 front and 1250 rear, and a zero motorInput gives no braking at all.
        FrontWheelCollider.brakeTorque = BreakT * (Mathf.Abs(motorInput) / 5);
        RearWheelCollider.brakeTorque = BreakT * Mathf.Abs(motorInput);

    }

    void WheelAlign()

    {
        RaycastHit hit;
        WheelHit roadHit;


        // FRONT WHEEL ALIGN
        Vector3 FrontWheelPosition = FrontWheelCollider.transform.TransformPoint(FrontWheelCollider.center);

        FrontWheelCollider.GetGroundHit( out roadHit);

        // The ray reaches one suspension travel plus one radius, scaled by the bike's height, so
        // it only finds ground the wheel could be touching.
        if (Physics.Raycast(FrontWheelPosition, -FrontWheelCollider.transform.up, out hit, (FrontWheelCollider.suspensionDistance + FrontWheelCollider.radius) * transform.localScale.y))
        {

            // Hits on the bike's own layer are skipped, which leaves the wheel mesh where it was
            // on that frame.
            if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Bike"))
            {
                FrontWheelTransform.transform.position = hit.point + FrontWheelCollider.transform.up * FrontWheelCollider.radius * transform.localScale.y;
                if (Fender)
                {
                    Fender.transform.position = hit.point + FrontWheelCollider.transform.up * (FrontWheelCollider.radius + FrontWheelCollider.suspensionDistance) * transform.localScale.y;
                }
            }
        }
        else
        {

            // With no ground in reach the mesh hangs at full suspension extension.
            FrontWheelTransform.transform.position = FrontWheelPosition - FrontWheelCollider.transform.up * FrontWheelCollider.suspensionDistance * transform.localScale.y;

        }

        // rpm × 6 converts revolutions per minute into degrees per second (360 / 60), so the mesh
        // angle accumulates at the wheel's real spin rate.
        RotationValue1 += FrontWheelCollider.rpm * 6 * Time.deltaTime;


        FrontWheelTransform.transform.rotation = FrontWheelCollider.transform.rotation * Quaternion.Euler(RotationValue1, FrontWheelCollider.steerAngle, FrontWheelCollider.transform.rotation.z);


        //REAR WHEEL ALIGN

        Vector3 RearWheelPosition = RearWheelCollider.transform.TransformPoint(RearWheelCollider.center);
		RearWheelCollider.GetGroundHit( out roadHit);
        if (Physics.Raycast(RearWheelPosition, -RearWheelCollider.transform.up, out hit, (RearWheelCollider.suspensionDistance + RearWheelCollider.radius) * transform.localScale.y))

        {
            if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Bike"))
            {
                RearWheelTransform.transform.position = hit.point + RearWheelCollider.transform.up * RearWheelCollider.radius * transform.localScale.y;
            }
        }
        else
        {
            RearWheelTransform.transform.position = RearWheelPosition - RearWheelCollider.transform.up * RearWheelCollider.suspensionDistance * transform.localScale.y;

        }

        RotationValue2 += RearWheelCollider.rpm * 6 * Time.deltaTime;


        RearWheelTransform.transform.rotation = RearWheelCollider.transform.rotation * Quaternion.Euler(RotationValue2, RearWheelCollider.steerAngle, RearWheelCollider.transform.rotation.z);

        // The handlebar copies the front steer angle only while PlayArea.AnimPlaying is set and no
        // child Animation is currently playing.
        if (SteeringHandlebar && PlayArea.AnimPlaying == true)
        {

            if (!GetComponentInChildren<Animation>())
            {
                SteeringHandlebar.transform.rotation = FrontWheelCollider.transform.rotation * Quaternion.Euler(0, FrontWheelCollider.steerAngle, FrontWheelCollider.transform.rotation.z);

            }
            else if (!GetComponentInChildren<Animation>().isPlaying)
            {
                SteeringHandlebar.transform.rotation = FrontWheelCollider.transform.rotation * Quaternion.Euler(0, FrontWheelCollider.steerAngle, FrontWheelCollider.transform.rotation.z);
            }
        }
        if (Fender)
        {

            Fender.rotation = FrontWheelCollider.transform.rotation * Quaternion.Euler(0, FrontWheelCollider.steerAngle, FrontWheelCollider.transform.rotation.z);
        }

    }
    public void ShiftGears()
    {

        // Upshift fires when engine rpm passes MaxEngineRPM − 500 (5500 with the defaults), no
        // shift is in progress, a higher gear exists and the rear wheel is not turning backwards.
        if (currentGear < _totalGears && !changingGear && EngineRPM > MaxEngineRPM - 500 && RearWheelCollider.rpm >= 0)
        {
            StartCoroutine("ChangingGear", currentGear + 1);
        }

        // Downshift fires below MinEngineRPM + 500 (1500 with the defaults).
        if (currentGear > 0 && EngineRPM < MinEngineRPM + 500 && !changingGear)
        {
            // A shift coroutine is started for every gearSpeed entry the current speed exceeds.
            for (int i = 0; i < gearSpeed.Length; i++)
            {
                if (Speed > gearSpeed[i])
                {
                    StartCoroutine("ChangingGear", i);
                }
            }
        }
    }
    IEnumerator ChangingGear(int gear)
    {
        // changingGear stays set for the half-second wait, which halves throttle in Inputs and
        // blocks torque updates in Engine and further shifts here.
        changingGear = true;
        int SOUNDS = PlayerPrefs.GetInt("soundImage1");
        if (SOUNDS != 1)
        {
            if (gearShiftingClips.Length >= 1)
            {
                gearShiftingSound = CreateAudioSource("gearShiftingAudio", 5, 0.3f, gearShiftingClips[Random.Range(0, gearShiftingClips.Length)], false, true, true);
            }
        }

        yield return new WaitForSeconds(0.5f);
        changingGear = false;
        // The new gear only takes effect after the wait.
        currentGear = gear;
    }

    private void Lean()
    {
        // Pitch rate in local space drives forward/back tilt, eased and limited to ±10 degrees.
        verticalLean = Mathf.Clamp(Mathf.Lerp(verticalLean, transform.InverseTransformDirection(rigid.angularVelocity).x * chassisVerticalLean, Time.deltaTime * 5), -10, 10);

        WheelHit GroundHit;
        RearWheelCollider.GetGroundHit(out GroundHit);

        float RearWForce = Mathf.Clamp(GroundHit.sidewaysSlip, -1f, 1f);
        // The sign of the roll depends on the travel direction: moving forward uses −1 and moving
        // backward uses +1, and the slip value read above is replaced in both cases.
        if (transform.InverseTransformDirection(rigid.velocity).z > 0f)
        {
            // mengatur body motor dimiringkan sesuai dengan arah atau belokan.
            RearWForce = -1;
            // Yaw rate times the sign and chassisHorizontalLean gives a sideways lean of at most
            // ±50 degrees. This lean is also what Inputs checks to detach the rider.
            horizontalLean = Mathf.Clamp(Mathf.Lerp(horizontalLean, transform.InverseTransformDirection(rigid.angularVelocity).y * RearWForce * chassisHorizontalLean, Time.deltaTime * 3), -50, 50);
        }
        else
        {
            RearWForce = 1;
            horizontalLean = Mathf.Clamp(Mathf.Lerp(horizontalLean, transform.InverseTransformDirection(rigid.angularVelocity).y * RearWForce * chassisHorizontalLean, Time.deltaTime * 3), -50, 50);
        }

        Quaternion LeanRotation = Quaternion.Euler(verticalLean, chassis.transform.localRotation.y + rigid.angularVelocity.z, horizontalLean);
        chassis.transform.localRotation = LeanRotation;

        rigid.centerOfMass = new Vector3(COM.localPosition.x * transform.localScale.x, COM.localPosition.y * transform.localScale.y, COM.localPosition.z * transform.localScale.z);
    }
    public void Smoke()
    {

        if (WheelParticles.Count > 0)
        {
            WheelHit GroundHit;
            FrontWheelCollider.GetGroundHit(out GroundHit);

            // A wheel smokes when its sideways slip exceeds 0.25 or its forward slip exceeds 0.5.
            if (Mathf.Abs(GroundHit.sidewaysSlip) > 0.25f || Mathf.Abs(GroundHit.forwardSlip) > 0.5f)
            {
                WheelParticles[0].GetComponent<ParticleEmitter>().emit = true;

            }
            else
            {
                WheelParticles[0].GetComponent<ParticleEmitter>().emit = false;

            }
            RearWheelCollider.GetGroundHit(out GroundHit);
            if (Mathf.Abs(GroundHit.sidewaysSlip) > 0.25f || Mathf.Abs(GroundHit.forwardSlip) > 0.5f)
            {

                WheelParticles[1].GetComponent<ParticleEmitter>().emit = true;
            }
            else
            {
                WheelParticles[1].GetComponent<ParticleEmitter>().emit = false;
            }
        }
        if (normalExhaustGas.Length > 0)
        {
            foreach (ParticleEmitter PE in normalExhaustGas)
            {
                // Light exhaust shows only below 20 km/h.
                if (Speed < 20)
                {
                    PE.emit = true;
                }
                else
                {
                    PE.emit = false;
                }
            }
        }
        if (heavyExhaustGas.Length > 0)
        {
            foreach (ParticleEmitter PE in heavyExhaustGas)
            {
                // In the shown code motorInput is only ever 0, 0.5 or 1, so heavy exhaust needs
                // full throttle below 20 km/h.
                if (Speed < 20 && motorInput > 0.5f)
                {
                    PE.emit = true;
                }
                else
                {
                    PE.emit = false;
                }
            }
        }
    }
    public void SkidAudio()
    {
        if (!skidAudio)
        { return; }
        WheelHit GroundHit;
        FrontWheelCollider.GetGroundHit(out GroundHit);
        WheelHit RearWheelHit;
        RearWheelCollider.GetGroundHit(out RearWheelHit);
        int SOUNDS = PlayerPrefs.GetInt("soundImage1");
        if (SOUNDS != 1)
        {
            // Skid triggers use front sideways slip and both wheels' forward slip; rear sideways
            // slip is not checked.
            if (Mathf.Abs(GroundHit.sidewaysSlip) > 0.25f || Mathf.Abs(RearWheelHit.forwardSlip) > 0.5f || Mathf.Abs(GroundHit.forwardSlip) > 0.5f)
            {
                if (rigid.velocity.magnitude > 1)
                {
                    // With front sideways slip 0.3 and forward slips 0.6 and 0.2, volume becomes
                    // 0.3 + 0.8 / 4 = 0.5.
                    skidAudio.volume = Mathf.Abs(GroundHit.sidewaysSlip) + (Mathf.Abs(GroundHit.forwardSlip) + Mathf.Abs(RearWheelHit.forwardSlip)) / 4;
                }
                else
                {
                    // Below 1 m/s the skid sound fades out even while slipping.
                    skidAudio.volume -= Time.deltaTime;
                }

            }
            else
            { 
                skidAudio.volume -= Time.deltaTime;
            }
        }
    }
	private void GetFinishLine(){

		// Both wheels must be grounded, and either one touching a Finish-tagged collider counts.
		if(FrontWheelCollider.GetGroundHit (out FrontWheelHit) && RearWheelCollider.GetGroundHit (out RearWheelHit)){
			if (FrontWheelHit.collider.gameObject.tag == "Finish" || RearWheelHit.collider.gameObject.tag == "Finish")
			{

                                if (Finish == false)
                                {
                                    GameObject PA;
                                    PA = GameObject.FindGameObjectWithTag("MainCamera");
                                    if (PA)
                                    {
                                        // Level completion runs on the PlayArea component of the
                                        // main-camera-tagged object, if one exists.
                                        PA.GetComponent<PlayArea>().StartCoroutine("LevelComplete");
                                    }
                                
									// Setting Finish stops the driving chain in FixedUpdate and
									// switches it to fixed braking.
									Finish = true;

                                }


		    } }

	}
	public void SlowBike()
	{
		
		// Break makes FixedUpdate apply the configured Brake torque on each step until BreakBike
		// clears it.
		Break = true;
		StartCoroutine ("BreakBike"); 
	}
	/// <summary>
	/// Waits one second, clears Break, then stops itself. Each SlowBike call starts its own copy,
	/// and the first copy to finish clears Break for all of them.
	/// </summary>
	IEnumerator BreakBike()
	{
		
		while (true)
		{
			yield return new WaitForSeconds(1);
			Break = false;

			StopCoroutine("BreakBike");
		}
	}
}
