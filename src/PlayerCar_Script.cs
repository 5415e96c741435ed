/*
 * Drives a wheeled vehicle from static input values, draws its touch HUD and end-of-level dialogs
 * with immediate-mode GUI, and runs a countdown. Start must run first because it finds the named
 * scene objects, loads every texture and sound, and lays out rectangles from an 800x480 reference.
 * Each Update derives engine RPM from the front wheels, shifts gears, applies torque, brake and
 * steering from throttleValue, brakeValue and xAxis, blinks the indicators, tests whether the
 * tractor is inside the park area and keeps one TouchTracker per finger. Each OnGUI pass then
 * reads levelCompleted, isCrashed, timeOver, isPaused and whether a "trailer" object exists to
 * pick the dialog, stopping the bodies and disabling tuchsteering. Static flags such as isCrashed
 * and TrailerParked are shared through the type rather than an instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerCar_Script : MonoBehaviour
{
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public Texture Starttexture;
    public Texture buttontexture;
    public GUIStyle labels;
    public Texture ForwardButtonNormalText;
    public Texture ForwardButtonActiveText;
    public Texture2D TitleTexture;
    public Texture2D warningtexture;
    public Texture2D levelfailedtxture;
    public Texture2D LevelPausedTexture;
    public Texture ParkingToggleBtn;
    public Texture ReverseToggleBtn;
    public GUIStyle CameraButtonStyle;
    public GUIStyle RestartButtonStyle;
    public GUIStyle LevelsButtonStyle;
    public GUIStyle NextButtonStyle;
    public GUIStyle PausedButtonStyle;
    public GUIStyle ResumeButtonStyle;
    public Texture BrakeButtonNormalText;
    public Texture BrakeButtonActiveText;
    /// <summary>
    /// Static, so they are read and written through the type without a reference to this component;
    /// static values also outlive a scene load, which is why Start resets some of them.
    /// </summary>
    public static bool ForwardButtonPressed;
    public static bool BackwardButtonPressed;
    public static bool CameraViewChanged;
    public static bool BrakeButtonPressed;
    public static bool isParkingGear = true;
    public static bool crashed = true;
    public static bool cameraTouch = true;
    public bool levelCompleted;
    public static bool isCrashed;
    public bool timeOver;
    /// <summary>
    /// Set in Start from the current screen size, scaled from the 800x480 layout; the "1" variants
    /// are where the pressed textures are drawn.
    /// </summary>
    public static Rect btnForwardRect;
    public static Rect btnForwardRect1;
    public static Rect btnBackwardRect;
    public static Rect tglbtnParkingRect;
    public static Rect btnBrakeRect;
    public static Rect btnBrakeRect1;
    private Rect GroupRect;
    private Rect CameraRect;
    private Rect pauseRect;
    private Rect DialogBoxRect;
    /// <summary>
    /// Indexed by CurrentGear in Update and ShiftGears, so it must be non-empty with CurrentGear
    /// inside its range; motor torque divides by the selected entry, so a zero ratio would make the
    /// torque infinite.
    /// </summary>
    public float[] GearRatio;
    public int CurrentGear;
    public int score;
    public static bool TrailerParked;
    /// <summary>
    /// trackers and trackerLookup describe the same set of live TouchTracker objects, one by list
    /// and one by fingerId; BeginTracking and EndTracking keep them in step.
    /// </summary>
    public ArrayList trackers;
    public Hashtable trackerLookup;
    public float EngineTorque;
    public float MaxEngineRPM;
    public float MinEngineRPM;
    /// <summary>
    /// Read every Update and never written here: throttleValue scales motor torque and brakeValue
    /// sets a minimum brake torque.
    /// </summary>
    public static float throttleValue;
    public static float brakeValue;

    private float EngineRPM;

    public GUISkin mainskin;
    private bool doWindow0;
    public GUIStyle style;
    private eCameraAngles cameraCurrentView;
    private egamestate gmstate;
    /// <summary>
    /// Steering input; the front wheels turn 10 degrees per unit, so an xAxis of 0.5 gives 5
    /// degrees.
    /// </summary>
    public static float xAxis;
    public AudioSource aud;
    public static AudioClip crashSound;
    public AudioClip enginstartsound;
    public AudioClip Idlesound;
    public bool isPaused;
    public bool issleepede;
    public int w;
    public int h;
    /// <summary>
    /// startTime holds whole seconds since level load plus one while play runs, timeDuration is the
    /// deadline in those seconds (160 at first, pushed back on resume), Etimer is the seconds left,
    /// and timer is the startTime snapshot taken when pausing.
    /// </summary>
    public int startTime;
    public int Etimer;
    public int timer;
    public double timeDuration;
    public ConfigurableJoint myJoint;
    public GUIStyle horn;
    public GameObject hornSound;
    public bool hornonoff;
    public GameObject leftIndecator;
    public GameObject rightIndecator;
    public bool lIndicator;
    public bool rIndicator;
    /// <summary>
    /// Blink phase in seconds shared by both indicators; maxTime is the length of one blink cycle.
    /// </summary>
    public float daltaTime;
    public float maxTime;
    public bool lightOn;
    public Texture timebg;
    public GUIStyle leftInd;
    public GUIStyle rightInd;
    public GUIStyle headlighton;
    public GUIStyle headlightoff;
    public bool headLightOnOff;
    public GameObject headlights;

    /// <summary>
    /// Defaults only; Unity deserializes the public fields after construction, so values saved on
    /// the component in the scene replace these.
    /// </summary>
    public PlayerCar_Script()
    {
        trackers = new ArrayList();
        trackerLookup = new Hashtable();
        EngineTorque = 50f;
        MaxEngineRPM = 300f;
        MinEngineRPM = 100f;
        cameraCurrentView = eCameraAngles.Normal;
        gmstate = egamestate.play;
        timeDuration = 160;
        maxTime = 1f;
        lightOn = true;
    }

    public virtual void Awake()
    {
        // Provisional; showgui overwrites startTime on every GUI pass while the level is running.
        startTime = (int)Time.time;
    }

    public virtual void Start()
    {
        AdsManager.ShowBanner();
        AdsManager.ShowAdmobInterstitial();
        // timeScale is global and survives a scene load, and the success and crash branches of
        // showgui set it to 0, so it must be restored here or the reloaded level would stay
        // frozen.
        Time.timeScale = 1;
        w = Screen.width;
        h = Screen.height;
        TrailerParked = false;
        // Statics keep their values when a level is reloaded, so a previous crash or park would
        // otherwise carry over.
        isCrashed = false;
        // In these two levels the trailer counts as parked from the start, so reaching the park
        // area leads straight to the Success dialog rather than the warning.
        if (Application.loadedLevelName == "level5" || Application.loadedLevelName == "level6")
        {
            TrailerParked = true;
            print("success");
        }
        print("level name:" + Application.loadedLevelName);
        // Moves the body's local centre of mass to height 0, the level of the transform origin.
        Vector3 centerOfMass = GetComponent<Rigidbody>().centerOfMass;
        centerOfMass.y = 0;
        GetComponent<Rigidbody>().centerOfMass = centerOfMass;
        horn.normal.background = (Texture2D)Resources.Load("horn");
        horn.hover.background = (Texture2D)Resources.Load("horn_h");
        // GameObject.Find only sees active objects, so the horn, indicator and light objects are
        // found and kept before being deactivated; later toggling uses these stored references.
        hornSound = GameObject.Find("hornsound");
        hornSound.gameObject.SetActive(false);
        hornonoff = true;
        headLightOnOff = false;
        leftIndecator = GameObject.Find("LeftLight");
        rightIndecator = GameObject.Find("RightLight");
        headlights = GameObject.Find("Lights");
        headlights.gameObject.SetActive(false);
        lIndicator = false;
        rIndicator = false;
        leftInd.normal.background = (Texture2D)Resources.Load("Left_Ind");
        leftInd.hover.background = (Texture2D)Resources.Load("Left_Ind_h");
        rightInd.normal.background = (Texture2D)Resources.Load("Right_Ind");
        rightInd.hover.background = (Texture2D)Resources.Load("Right_Ind_h");
        headlighton.normal.background = (Texture2D)Resources.Load("Headlights_On");
        headlighton.hover.background = (Texture2D)Resources.Load("Headlights_On_hover");
        headlightoff.normal.background = (Texture2D)Resources.Load("Headlights_Off");
        headlightoff.hover.background = (Texture2D)Resources.Load("Headlights_Off_hover");
        timebg = (Texture)Resources.Load("time");
        ForwardButtonNormalText = (Texture)Resources.Load("accelerator");
        ForwardButtonActiveText = (Texture)Resources.Load("accelerator");
        ParkingToggleBtn = (Texture)Resources.Load("parking");
        ReverseToggleBtn = (Texture)Resources.Load("reverse");
        BrakeButtonNormalText = (Texture)Resources.Load("Brake");
        BrakeButtonActiveText = (Texture)Resources.Load("brake");
        TitleTexture = (Texture2D)Resources.Load("level-cmplted-frame");
        warningtexture = (Texture2D)Resources.Load("warning");
        levelfailedtxture = (Texture2D)Resources.Load("failed-frame");
        buttontexture = (Texture)Resources.Load("button");
        CameraButtonStyle.normal.background = (Texture2D)Resources.Load("camera");
        CameraButtonStyle.hover.background = (Texture2D)Resources.Load("camera");
        CameraButtonStyle.active.background = (Texture2D)Resources.Load("camera");
        crashSound = (AudioClip)Resources.Load("Glass_Break-sound_author-958181291");
        enginstartsound = (AudioClip)Resources.Load("startsound");
        Idlesound = (AudioClip)Resources.Load("EngineIdle");
        LevelPausedTexture = (Texture2D)Resources.Load("pause-menu-frame");
        RestartButtonStyle.normal.background = (Texture2D)Resources.Load("restart-off");
        RestartButtonStyle.hover.background = (Texture2D)Resources.Load("restart-on");
        RestartButtonStyle.active.background = (Texture2D)Resources.Load("restart-on");
        LevelsButtonStyle.normal.background = (Texture2D)Resources.Load("main-menu-off");
        LevelsButtonStyle.hover.background = (Texture2D)Resources.Load("main-menu-on");
        LevelsButtonStyle.active.background = (Texture2D)Resources.Load("main-menu-on");
        NextButtonStyle.normal.background = (Texture2D)Resources.Load("next-btn-off");
        NextButtonStyle.hover.background = (Texture2D)Resources.Load("next-btn-on");
        NextButtonStyle.active.background = (Texture2D)Resources.Load("next-btn-on");
        PausedButtonStyle.normal.background = (Texture2D)Resources.Load("pause");
        PausedButtonStyle.hover.background = (Texture2D)Resources.Load("Pause_hover");
        PausedButtonStyle.active.background = (Texture2D)Resources.Load("pause");
        ResumeButtonStyle.normal.background = (Texture2D)Resources.Load("resume-btn-off");
        ResumeButtonStyle.hover.background = (Texture2D)Resources.Load("resume-btn-on");
        ResumeButtonStyle.active.background = (Texture2D)Resources.Load("resume-btn-on");
        // Every control rectangle is scaled from the 800x480 layout; on a 1600x960 screen the
        // forward button lands at x 1470, y 660 with size 110x280.
        btnForwardRect = new Rect(GetWidth(735), GetHeight(330), GetWidth(55), GetHeight(140));
        btnForwardRect1 = new Rect(GetWidth(735), GetHeight(330), GetWidth(55), GetHeight(140));
        btnBackwardRect = new Rect(GetWidth(180), GetHeight(40), GetWidth(150), GetHeight(69));
        tglbtnParkingRect = new Rect(GetWidth(735), GetHeight(160), GetWidth(65), GetHeight(140));
        btnBrakeRect = new Rect(GetWidth(600), GetHeight(370), GetWidth(100), GetHeight(100));
        btnBrakeRect1 = new Rect(GetWidth(600), GetHeight(395), GetWidth(100), GetHeight(80));
        GroupRect = new Rect(0, 0, GetWidth(800), GetHeight(480));
        DialogBoxRect = new Rect(0, 0, 0, 0);
        // Both sides of the camera button use GetWidth so it stays square whatever the aspect
        // ratio.
        CameraRect = new Rect(GetWidth(635), GetHeight(105), GetWidth(55), GetWidth(55));
        pauseRect = new Rect(GetWidth(7), GetHeight(45), GetWidth(75), GetHeight(75));
        CameraViewChanged = false;
        cameraCurrentView = eCameraAngles.Normal;
        labels.normal.textColor = Color.white;
        // The label font size follows screen width, 36 at 800 wide and 72 at 1600 wide.
        labels.fontSize = GetWidth(36);
        labels.font = (Font)Resources.Load("28 Days Later_0");
        // Looked up by type name; the result is null if the object has no such joint.
        myJoint = (ConfigurableJoint)GetComponent("ConfigurableJoint");
        // The start clip plays once on the source, then the idle clip is set on that same source
        // and starts after 2 seconds.
        GetComponent<AudioSource>().PlayOneShot(enginstartsound);
        GetComponent<AudioSource>().clip = Idlesound;
        GetComponent<AudioSource>().PlayDelayed(2f);
    }

    public virtual void Update()
    {
        // Both indicators use this one accumulator, so when both are on they flash in phase: on
        // below 0.5 s, off above it, reset once past maxTime (1 s). While neither is on it keeps
        // growing, so the first frame after a switch-on falls in the off phase and resets the
        // cycle.
        daltaTime += Time.deltaTime;
        if (lIndicator == true)
        {
            // At exactly 0.5 neither branch runs, so the indicator keeps the state of the previous
            // frame.
            if (daltaTime < 0.5f)
            {
                leftIndecator.gameObject.SetActive(true);
                lightOn = false;
            }
            if (daltaTime > 0.5f)
            {
                leftIndecator.gameObject.SetActive(false);
                lightOn = true;
            }
            if (daltaTime > maxTime)
            {
                daltaTime = 0;
            }
        }
        else
        {
            leftIndecator.gameObject.SetActive(false);
        }
        if (rIndicator == true)
        {
            if (daltaTime < 0.5f)
            {
                rightIndecator.gameObject.SetActive(true);
                lightOn = false;
            }
            if (daltaTime > 0.5f)
            {
                rightIndecator.gameObject.SetActive(false);
                lightOn = true;
            }
            if (daltaTime > maxTime)
            {
                daltaTime = 0;
            }
        }
        else
        {
            rightIndecator.gameObject.SetActive(false);
        }
        // Written every frame, so releasing space clears the brake on the next Update; the
        // brakeValue floor below is applied after this.
        if (Input.GetKey("space"))
        {
            FrontLeftWheel.brakeTorque = 1000;
            FrontRightWheel.brakeTorque = 1000;
        }
        else
        {
            FrontLeftWheel.brakeTorque = 0;
            FrontRightWheel.brakeTorque = 0;
        }
        // Escape while playing pauses: it snapshots startTime into timer for the resume extension
        // and puts the body to sleep, and showgui then draws the Paused dialog. When a dialog is
        // already up (gmstate nonplay), Escape leaves for the levels menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gmstate == egamestate.play)
            {
                isPaused = true;
                AdsManager.ShowAdmobInterstitial();
                GetComponent<AudioSource>().Pause();
                timer = startTime;
                transform.GetComponent<Rigidbody>().Sleep();
            }
            else
            {
                Application.LoadLevel("LevelsMenu");
            }
        }
        // Drag rises linearly with speed: at 25 m/s it is 0.1, at 50 m/s 0.2.
        GetComponent<Rigidbody>().drag = GetComponent<Rigidbody>().velocity.magnitude / 250;
        // Average front-wheel rpm times the current ratio; wheels at 40 and 60 rpm in a gear of
        // ratio 4 give 200. ShiftGears reads this value, so it must be computed first.
        EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
        ShiftGears();
        // Pitch is 1 plus the fraction of MaxEngineRPM reached, capped at 2: 150 of 300 RPM gives
        // 1.5, and anything from 300 RPM up gives 2.
        GetComponent<AudioSource>().pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1f;
        if (GetComponent<AudioSource>().pitch > 2f) GetComponent<AudioSource>().pitch = 2f;
        // Looked up by name every frame; the scene must contain "parkarea" and
        // "Model_Vehicles_Tractor" or the position reads below throw.
        GameObject parkArea = GameObject.Find("parkarea");
        GameObject tractor = GameObject.Find("Model_Vehicles_Tractor");
        GameObject trailer = GameObject.Find("trailer");
        GameObject parkSymbol = GameObject.Find("parksimble");
        // The tractor completes the level inside a box that spans from 0.8 below to 0.5 above the
        // park area's x and 0.8 either side of its z. Nothing here clears levelCompleted once it
        // is set.
        if (tractor.transform.position.x <= parkArea.transform.position.x + 0.5f)
        {
            if (tractor.transform.position.x >= parkArea.transform.position.x - 0.8f)
            {
                if (tractor.transform.position.z <= parkArea.transform.position.z + 0.8f)
                {
                    if (tractor.transform.position.z >= parkArea.transform.position.z - 0.8f)
                    {
                        print("level completed");
                        AdsManager.ShowAdmobInterstitial();
                        levelCompleted = true;
                    }
                }
            }
        }

        // Torque is EngineTorque divided by the gear ratio and scaled by throttle: 50 / 2 * 1
        // gives 25 in a gear of ratio 2, so a larger ratio gives less torque.
        FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttleValue;
        FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttleValue;
        // The wheels keep the stronger of the space-key brake above and the brake pedal's brakeValue.
        FrontLeftWheel.brakeTorque = Mathf.Max(FrontLeftWheel.brakeTorque, brakeValue);
        FrontRightWheel.brakeTorque = Mathf.Max(FrontRightWheel.brakeTorque, brakeValue);
        FrontLeftWheel.steerAngle = 10 * xAxis;
        FrontRightWheel.steerAngle = 10 * xAxis;
        // Each tracker is cleaned first, then this frame's touches update existing trackers or
        // start new ones, and afterwards every tracker whose isDirty is false is ended.
        foreach (TouchTracker tracker in trackers)
        {
            tracker.Clean();
        }
        int touchIndex = 0;
        Touch[] touches = Input.touches;
        for (int touchCount = touches.Length; touchIndex < touchCount; touchIndex++)
        {
            // The Hashtable indexer returns null for an unknown key and EndTracking stores null,
            // so both a new finger and a reused fingerId start a fresh tracker.
            TouchTracker existingTracker = (TouchTracker)trackerLookup[touches[touchIndex].fingerId];
            if (existingTracker != null)
            {
                existingTracker.Update(touches[touchIndex]);
            }
            else
            {
                BeginTracking(touches[touchIndex]);
            }
        }
        // Ended trackers are gathered into a separate list because EndTracking removes from
        // trackers, and changing an ArrayList while enumerating it makes the enumerator throw.
        ArrayList finishedTrackers = new ArrayList();
        foreach (TouchTracker tracker in trackers)
        {
            if (!tracker.isDirty)
            {
                finishedTrackers.Add(tracker);
            }
        }
        foreach (TouchTracker tracker in finishedTrackers)
        {
            EndTracking(tracker);
        }
    }

    /// <summary>
    /// Any contact with a collider named "RedBlock" marks the crash; several such contacts in one
    /// collision each play the sound again. showgui shows the Crashed dialog on its next pass.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact;
        int contactIndex = 0;
        ContactPoint[] contacts = collision.contacts;
        for (int contactCount = contacts.Length; contactIndex < contactCount; contactIndex++)
        {
            contact = contacts[contactIndex];
            if (contact.otherCollider.name.Equals("RedBlock"))
            {
                isCrashed = true;
                GetComponent<AudioSource>().PlayOneShot(crashSound);
                AdsManager.ShowAdmobInterstitial();
            }
        }
    }

    /// <summary>
    /// Registers the tracker in both the list and the lookup so the next frames find it by
    /// fingerId.
    /// </summary>
    public virtual TouchTracker BeginTracking(Touch touch)
    {
        TouchTracker result = new TouchTracker(touch);
        trackers.Add(result);
        trackerLookup[touch.fingerId] = result;
        return result;
    }

    /// <summary>
    /// Clears the lookup entry to null instead of removing the key; the null check in Update treats
    /// this the same as a missing key.
    /// </summary>
    public virtual void EndTracking(TouchTracker tracker)
    {
        tracker.End();
        trackers.Remove(tracker);
        trackerLookup[tracker.fingerId] = null;
    }

    /// <summary>
    /// Etimer is computed after showgui, so the time box drawn in a pass shows the value from the
    /// previous pass; OnGUI can run several times per frame.
    /// </summary>
    public virtual void OnGUI()
    {
        showgui();
        Etimer = (int)(timeDuration - startTime);
    }

    public virtual void showgui()
    {
        // Whether a "trailer" object exists chooses between the two sets of end-state branches
        // below; only the trailer set consults TrailerParked.
        GameObject trailer = GameObject.Find("trailer");
        // The driving controls and HUD buttons are drawn only while playing; each end-state branch
        // below switches gmstate to nonplay, which hides them from the next pass.
        if (gmstate == egamestate.play)
        {
            playstate();
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = true;
            // GUI.Button is true only on the pass that completes a click, so the horn object is
            // enabled once. On the next pass hornoff starts; its body runs up to its first yield
            // inside StartCoroutine and tests hornonoff there, so hornonoff must still be false at
            // that call and is set true only afterwards.
            if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.215f, Screen.width * 0.07f, Screen.width * 0.07f), string.Empty, horn))
            {
                hornSound.gameObject.SetActive(true);
                hornonoff = false;
            }
            else if (!hornonoff)
            {
                StartCoroutine_Auto(hornoff());
                hornonoff = true;
            }
            // Each click flips the indicator flag; Update does the blinking.
            if (GUI.Button(new Rect(Screen.width * 0.93f, Screen.height * 0.215f, Screen.width * 0.07f, Screen.width * 0.07f), string.Empty, rightInd))
            {
                if (rIndicator == true)
                {
                    rIndicator = false;
                }
                else
                {
                    rIndicator = true;
                }
            }
            if (GUI.Button(new Rect(Screen.width * 0.65f, Screen.height * 0.215f, Screen.width * 0.07f, Screen.width * 0.07f), string.Empty, leftInd))
            {
                if (lIndicator == true)
                {
                    lIndicator = false;
                }
                else
                {
                    lIndicator = true;
                }
            }
            // One of two buttons occupies the same spot depending on the light state, each with
            // its own style, and clicking it switches to the other.
            if (headLightOnOff == true)
            {
                if (GUI.Button(new Rect(Screen.width * 0.86f, Screen.height * 0.215f, Screen.width * 0.07f, Screen.width * 0.07f), string.Empty, headlighton))
                {
                    headlights.gameObject.SetActive(false);
                    headLightOnOff = false;
                }
            }
            else if (GUI.Button(new Rect(Screen.width * 0.86f, Screen.height * 0.215f, Screen.width * 0.07f, Screen.width * 0.07f), string.Empty, headlightoff))
            {
                headlights.gameObject.SetActive(true);
                headLightOnOff = true;
            }
        }
        // While running, startTime tracks seconds since load plus one, truncated: 12.7 s gives 13.
        // Freezing it once completed, crashed or paused keeps the score and the pause snapshot
        // fixed.
        if (!levelCompleted && !isCrashed && !isPaused) startTime = (int)(Time.timeSinceLevelLoad + 1);
        // The remaining time shows as minutes and zero-padded seconds, so an Etimer of 125 reads
        // "2:05". Once startTime reaches timeDuration, timeOver is set and the box is no longer
        // drawn.
        if (startTime < timeDuration)
        {
            GUI.DrawTexture(new Rect(Screen.width * 0.65f, Screen.height * 0.1f, Screen.width * 0.35f, Screen.height * 0.12f), timebg);
            GUI.Box(new Rect(0.85f * w, 0.127f * h, 200, 40), Etimer / 60 + ":" + (Etimer % 60).ToString("00"), labels);
        }
        else
        {
            timeOver = true;
            AdsManager.ShowAdmobInterstitial();
        }
        // The else below belongs to the inner if (TrailerParked), so the warning dialog appears
        // when a trailer exists, the tractor reached the park area without a crash, and the
        // trailer is not parked.
        if (trailer != null && levelCompleted && !isCrashed) if (TrailerParked)
            {
                // A timeScale of 0 stops physics and scaled time until Start restores it on the
                // next load.
                Time.timeScale = 0;
                transform.GetComponent<Rigidbody>().Sleep();
                if (!TrailerParked) GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
                // The score is the seconds left, stored under the level's name; with timeDuration
                // 160 and startTime 45 it is 115. The next level's "LockedLevel" key is then
                // written and saved.
                score = (int)(timeDuration - startTime);
                PlayerPrefs.SetInt(Application.loadedLevelName, score);
                PlayerPrefs.SetInt("LockedLevel" + (Application.loadedLevel + 1), Application.loadedLevel + 1);
                PlayerPrefs.Save();
                ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
                gmstate = egamestate.nonplay;
                ShowDialog(eDialogs.Success);
            }
            else
            {
                transform.GetComponent<Rigidbody>().Sleep();
                GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
                ShowDialog(eDialogs.warning);
            }
        // Same as the trailer success path but without freezing timeScale, and the next level's
        // key is given 1 instead of its index.
        if (trailer == null && levelCompleted && !isCrashed)
        {
            transform.GetComponent<Rigidbody>().Sleep();
            score = (int)(timeDuration - startTime);
            PlayerPrefs.SetInt(Application.loadedLevelName, score);
            PlayerPrefs.SetInt("LockedLevel" + (Application.loadedLevel + 1), 1);
            PlayerPrefs.Save();
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            gmstate = egamestate.nonplay;
            ShowDialog(eDialogs.Success);
        }
        // These end-state blocks run again on every GUI pass while their conditions hold, because
        // immediate-mode GUI must redraw the dialog each pass and the flags are not cleared.
        if (trailer != null && !levelCompleted && isCrashed)
        {
            Time.timeScale = 0;
            transform.GetComponent<Rigidbody>().Sleep();
            if (!TrailerParked) GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
            gmstate = egamestate.nonplay;
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            ShowDialog(eDialogs.Crashed);
        }
        if (trailer == null && !levelCompleted && isCrashed)
        {
            transform.GetComponent<Rigidbody>().Sleep();
            print("crashed");
            gmstate = egamestate.nonplay;
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            ShowDialog(eDialogs.Crashed);
        }
        // Time-over branches stop the bodies and show the dialog but leave timeScale unchanged.
        if (trailer != null && timeOver && !isCrashed && !levelCompleted)
        {
            transform.GetComponent<Rigidbody>().Sleep();
            if (!TrailerParked) GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
            gmstate = egamestate.nonplay;
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            ShowDialog(eDialogs.TimeOver);
        }
        if (trailer == null && timeOver && !isCrashed && !levelCompleted)
        {
            transform.GetComponent<Rigidbody>().Sleep();
            gmstate = egamestate.nonplay;
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            print("time over");
            ShowDialog(eDialogs.TimeOver);
        }
        // Pause branches require that no other end state holds; resuming in ShowDialog clears
        // isPaused and returns gmstate to play.
        if (trailer != null && isPaused && !timeOver && !levelCompleted && !isCrashed)
        {
            transform.GetComponent<Rigidbody>().Sleep();
            if (!TrailerParked) GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
            gmstate = egamestate.nonplay;
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            ShowDialog(eDialogs.Paused);
            GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
        }
        if (trailer == null && isPaused && !timeOver && !levelCompleted && !isCrashed)
        {
            transform.GetComponent<Rigidbody>().Sleep();
            gmstate = egamestate.nonplay;
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            ShowDialog(eDialogs.Paused);
        }
        // Unlike the branch above, this one does not test levelCompleted but does require the
        // trailer to be unparked.
        if (trailer != null && isPaused && !timeOver && !TrailerParked && !isCrashed)
        {
            transform.GetComponent<Rigidbody>().Sleep();
            if (!TrailerParked) GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
            gmstate = egamestate.nonplay;
            ((tuchsteering)GetComponent(typeof(tuchsteering))).enabled = false;
            ShowDialog(eDialogs.Paused);
            GameObject.Find("trailer").GetComponent<Rigidbody>().Sleep();
        }
    }

    /// <summary>
    /// Pedal and gear controls are drawn as textures, not buttons, so their look comes from the
    /// static flags rather than from input read here.
    /// </summary>
    public virtual void playstate()
    {
        if (ForwardButtonPressed) GUI.DrawTexture(btnForwardRect1, ForwardButtonActiveText);
        else GUI.DrawTexture(btnForwardRect, ForwardButtonNormalText);
        if (isParkingGear) GUI.DrawTexture(tglbtnParkingRect, ParkingToggleBtn);
        else GUI.DrawTexture(tglbtnParkingRect, ReverseToggleBtn);
        if (BrakeButtonPressed) GUI.DrawTexture(btnBrakeRect1, BrakeButtonActiveText);
        else GUI.DrawTexture(btnBrakeRect, BrakeButtonNormalText);
        if (GUI.Button(CameraRect, string.Empty, CameraButtonStyle)) setCameraView();
        // Same pause steps as the Escape key, including the timer snapshot that Resume uses to
        // extend the deadline.
        if (GUI.Button(pauseRect, string.Empty, PausedButtonStyle))
        {
            isPaused = true;
            AdsManager.ShowHeyzapInterstitial();
            timer = startTime;
            transform.GetComponent<Rigidbody>().Sleep();
        }
        GUI.skin = mainskin;
    }

    /// <summary>
    /// Called on every GUI pass while a dialog is up, so the audio source is paused each pass. All
    /// layouts sit inside GroupRect and use the 800x480 reference scaled to the screen.
    /// </summary>
    public virtual void ShowDialog(eDialogs dialog)
    {
        GetComponent<AudioSource>().Pause();
        if (eDialogs.Success == dialog)
        {
            GUI.BeginGroup(GroupRect);
            GUI.DrawTexture(new Rect(GetWidth(0), GetHeight(0), GetWidth(800), GetHeight(500)), TitleTexture);
            if (GUI.Button(new Rect(GetWidth(150), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, LevelsButtonStyle)) Application.LoadLevel("LevelsMenu");
            if (GUI.Button(new Rect(GetWidth(335), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
            // Loads the next build index, so a scene must exist at that index.
            if (GUI.Button(new Rect(GetWidth(520), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, NextButtonStyle)) Application.LoadLevel(Application.loadedLevel + 1);
            GUI.EndGroup();
        }
        else if (eDialogs.warning == dialog)
        {
            GUI.BeginGroup(GroupRect);
            GUI.DrawTexture(new Rect(GetWidth(180), GetHeight(40), GetWidth(440), GetHeight(334)), warningtexture);
            if (GUI.Button(new Rect(GetWidth(260), GetHeight(290), GetWidth(200), GetHeight(54)), string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
            GUI.EndGroup();
        }
        else if (eDialogs.Crashed == dialog)
        {
            GUI.BeginGroup(GroupRect);
            GUI.DrawTexture(new Rect(GetWidth(0), GetHeight(0), GetWidth(800), GetHeight(500)), levelfailedtxture);
            // Crashed and TimeOver share the failed frame and the same two buttons.
            if (GUI.Button(new Rect(GetWidth(467), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
            if (GUI.Button(new Rect(GetWidth(213), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, LevelsButtonStyle)) Application.LoadLevel("LevelsMenu");
            GUI.EndGroup();
        }
        else if (eDialogs.TimeOver == dialog)
        {
            GUI.BeginGroup(GroupRect);
            GUI.DrawTexture(new Rect(GetWidth(0), GetHeight(0), GetWidth(800), GetHeight(500)), levelfailedtxture);
            if (GUI.Button(new Rect(GetWidth(467), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
            if (GUI.Button(new Rect(GetWidth(213), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, LevelsButtonStyle)) Application.LoadLevel("LevelsMenu");
            GUI.EndGroup();
        }
        else if (eDialogs.Paused == dialog)
        {
            GUI.BeginGroup(GroupRect);
            GUI.DrawTexture(new Rect(GetWidth(0), GetHeight(0), GetWidth(800), GetHeight(500)), LevelPausedTexture);
            // Resume restores play and restarts the idle sound after 2 seconds.
            if (GUI.Button(new Rect(GetWidth(520), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, ResumeButtonStyle))
            {
                isPaused = false;
                GetComponent<AudioSource>().clip = Idlesound;
                GetComponent<AudioSource>().PlayDelayed(2f);
                gmstate = egamestate.play;
                // Pushes the deadline back by the time spent paused. timer holds startTime, with
                // its +1, from the moment of pausing, and timeSinceLevelLoad keeps running because
                // pausing leaves timeScale at 1. For example, pausing at 40 and resuming at 70
                // raises 160 to 190.
                timeDuration += Time.timeSinceLevelLoad + 1 - timer;
            }
            if (GUI.Button(new Rect(GetWidth(335), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
            if (GUI.Button(new Rect(GetWidth(150), GetHeight(195), GetWidth(170), GetHeight(170)), string.Empty, LevelsButtonStyle)) Application.LoadLevel("LevelsMenu");
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Laid out in fixed pixels offset from the screen centre rather than scaled from the reference
    /// size.
    /// </summary>
    public virtual void dialog()
    {
        if (levelCompleted)
        {
            GUI.BeginGroup(GroupRect);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 380, Screen.height / 2 - 230, 280, 300), TitleTexture);
            if (GUI.Button(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 150, 100, 30), string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Each call advances the camera one view: Normal, BackView, topview, steeringview, then Normal
    /// again. The first two reset the camera from the car's pose; the last two apply relative
    /// Rotate and Translate to the previous pose, so they rely on the step before having run. The
    /// camera must be a direct child named "Main Camera".
    /// </summary>
    public virtual void setCameraView()
    {
        if (cameraCurrentView == eCameraAngles.Normal)
        {
            print("normal view");
            CameraViewChanged = true;
            cameraTouch = true;
            transform.FindChild("Main Camera").position = transform.position;
            transform.FindChild("Main Camera").rotation = Quaternion.identity;
            transform.FindChild("Main Camera").rotation = transform.rotation;
            transform.FindChild("Main Camera").Rotate(new Vector3(22.1409f, 180, 0));
            // Places the camera 10 units ahead of the car and 6 up; the 180-degree yaw above turns
            // it back toward the car.
            transform.FindChild("Main Camera").position = transform.FindChild("Main Camera").position + transform.forward * 10 + transform.up * 6;
            cameraCurrentView = eCameraAngles.BackView;
        }
        else if (cameraCurrentView == eCameraAngles.BackView)
        {
            cameraTouch = false;
            transform.FindChild("Main Camera").position = transform.position;
            transform.FindChild("Main Camera").rotation = Quaternion.identity;
            transform.FindChild("Main Camera").rotation = transform.rotation;
            transform.FindChild("Main Camera").Rotate(new Vector3(13.1409f, 369.7499f, 1.52682f));
            transform.FindChild("Main Camera").position = transform.FindChild("Main Camera").position + transform.forward * -20 + transform.up * 3;
            cameraCurrentView = eCameraAngles.topview;
        }
        else if (cameraCurrentView == eCameraAngles.topview)
        {
            cameraTouch = false;
            transform.FindChild("Main Camera").Rotate(new Vector3(-21.80141f, 0, 0));
            transform.FindChild("Main Camera").Translate(new Vector3(0, 14, 8));
            transform.FindChild("Main Camera").Rotate(new Vector3(70, 0, 0));
            cameraCurrentView = eCameraAngles.steeringview;
        }
        else if (cameraCurrentView == eCameraAngles.steeringview)
        {
            cameraTouch = false;
            transform.FindChild("Main Camera").Translate(new Vector3(-5.8f, 20, 20.08f));
            transform.FindChild("Main Camera").Rotate(new Vector3(75.7f, 177.5075f, -4.945145e-06f));
            cameraCurrentView = eCameraAngles.Normal;
            CameraViewChanged = false;
            cameraCurrentView = eCameraAngles.Normal;
        }
    }

    /// <summary>
    /// Uses the EngineRPM already set in Update, so it must run after that line. Above MaxEngineRPM
    /// it takes the first gear index where front-left rpm times ratio is below the maximum; with
    /// ratios {4, 3, 2}, 90 rpm and maximum 300, gear 0 gives 360 and gear 1 gives 270, so gear 1
    /// is chosen. At or below MinEngineRPM it scans from the last index for a product above the
    /// minimum. If no gear qualifies the current one stays, as with negative wheel rpm, whose
    /// products never exceed the minimum.
    /// </summary>
    public virtual void ShiftGears()
    {
        int appropriateGear;
        if (EngineRPM >= MaxEngineRPM)
        {
            appropriateGear = CurrentGear;
            for (int gear = 0; gear < GearRatio.Length; gear++)
            {
                if (!(FrontLeftWheel.rpm * GearRatio[gear] >= MaxEngineRPM))
                {
                    appropriateGear = gear;
                    break;
                }
            }
            CurrentGear = appropriateGear;
        }
        if (!(EngineRPM > MinEngineRPM))
        {
            appropriateGear = CurrentGear;
            for (int gear = GearRatio.Length - 1; gear >= 0; gear--)
            {
                if (!(FrontLeftWheel.rpm * GearRatio[gear] <= MinEngineRPM))
                {
                    appropriateGear = gear;
                    break;
                }
            }
            CurrentGear = appropriateGear;
        }
    }

    /// <summary>
    /// Converts a y or height from the 480-high layout to pixels, truncated: 330 on a 720-high
    /// screen is 68.75 percent, giving 495.
    /// </summary>
    public virtual int GetHeight(float value)
    {
        float percent = value * 100 / 480;
        return (int)(Screen.height * percent / 100);
    }

    /// <summary>
    /// Same for x or width against an 800-wide layout: 735 on a 1280-wide screen gives 1176.
    /// </summary>
    public virtual int GetWidth(float value)
    {
        float percent = value * 100 / 800;
        return (int)(Screen.width * percent / 100);
    }

    /// <summary>
    /// hornonoff is tested only once, on entry; if it is false the horn object is deactivated one
    /// second later.
    /// </summary>
    public virtual IEnumerator hornoff()
    {
        if (hornonoff == false)
        {
            yield return new WaitForSeconds(1);
            hornSound.gameObject.SetActive(false);
            print("horn off");
        }
    }

    /// <summary>
    /// Activates the left indicator object and then yields for half a second.
    /// </summary>
    public virtual IEnumerator indicators()
    {
        bool onoff = false;
        print("Method called");
        if (onoff == false)
        {
            leftIndecator.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            onoff = false;
        }
        else
        {
            rightIndecator.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            onoff = true;
        }
    }
}
