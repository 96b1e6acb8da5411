/*
 * Turns one Rewired player's buttons and axes into ship thrust, rotation and button events each
 * frame, with UI input read separately. ReadInputGame and ReadInputUI receive frame times, and
 * pause settings gate both. A short window after each menu toggle drops held-button, flight and UI
 * navigation input. Tutorial stages switched by the injected tutorial manager gate the engine,
 * boost, weapon, inventory and map controls, taking effect only after countdowns that ReadInputUI
 * advances. Flight axes pass through Ramp curves and per-player settings, and mouse motion can be
 * averaged over a recent time window with newer samples weighted more.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using strange.extensions.injector.api;

public class PlayerInput : InputReader
{
    /// <summary>
    /// Seconds of unscaled time after a menu toggle during which mouse-driven input is suppressed;
    /// both read methods compare it against uTime.
    /// </summary>
    private const float MENU_TRANSITION_WAIT = 0.3f;

    /// <summary>
    /// Delayed on/off flag for one tutorial stage: Switch records a target and a countdown, and
    /// active changes only on a later Update once the countdown has run out.
    /// </summary>
    private class TutStageSwitch
    {
        private ITutorialMgr _mgr;

        private float _delay;
        /// <summary>
        /// -1 means no switch is pending; Update tests against it before counting down.
        /// </summary>
        private float _timeToSwitch = -1;

        public bool active { get; private set; }
        public bool activate { get; private set; }

        public TutStageSwitch()
        {
            active = false;
        }

        /// <summary>
        /// A call without a delay passes 0, which overwrites the stored delay, while a negative
        /// delay keeps the previous one.
        /// </summary>
        public void Switch(bool on, float delay = 0)
        {
            if (delay >= 0) _delay = delay;
            _timeToSwitch = _delay;
            activate = on;
        }

        /// <summary>
        /// Example: after Switch(true, 1f) and Updates of 0.5s, the countdown goes 1, 0.5, 0, and
        /// the third Update sets active. Even with zero delay the change lands on the next Update,
        /// not at once.
        /// </summary>
        public void Update(float dT)
        {
            if (_timeToSwitch > -1)
            {
                if (_timeToSwitch > 0)
                {
                    _timeToSwitch -= dT;
                }
                else
                {
                    active = activate;
                    _timeToSwitch = -1;
                }
            }
            
        }
    }

    ITutorialMgr _tutMgr;
    #region TUTORIAL STAGES
    TutStageSwitch _activeEngine = new TutStageSwitch();
    TutStageSwitch _activeBoost = new TutStageSwitch();
    TutStageSwitch _activeWeapons = new TutStageSwitch();
    TutStageSwitch _activeInv = new TutStageSwitch();
    TutStageSwitch _activeMap = new TutStageSwitch();
    
    /// <summary>
    /// One listener is added per injection. ENGINE waits 1s and WEAPONS 1.5s before applying, the
    /// other listed stages switch on the next Update, and unlisted stages are ignored.
    /// </summary>
    [Inject]
    public ITutorialMgr tutMgr
    {
        set
        {
            _tutMgr = value;

            _tutMgr.onActivateStage.AddListener((ts, b) => {
                switch (ts)
                {
                    case TutorialStage.ENGINE:
                        _activeEngine.Switch(b, 1f);
                        break;
                    case TutorialStage.BOOST:
                        _activeBoost.Switch(b);
                        break;
                    case TutorialStage.WEAPONS:
                        _activeWeapons.Switch(b, 1.5f);
                        break;
                    case TutorialStage.INVENTORY:
                        _activeInv.Switch(b);
                        break;
                    case TutorialStage.MAP:
                        _activeMap.Switch(b);
                        break;
                }
            });
        }
    }

    /// <summary>
    /// Outside the tutorial every gated control is enabled; inside it, only stages whose switch has
    /// applied. These read _tutMgr, so injection must have happened before any input is read.
    /// </summary>
    bool activeEngine { get { return !_tutMgr.tutorial || _activeEngine.active; } }
    bool activeBoost { get { return !_tutMgr.tutorial || _activeBoost.active; } }
    bool activeWeapons { get { return !_tutMgr.tutorial || _activeWeapons.active; } }
    bool activeInv { get { return !_tutMgr.tutorial || _activeInv.active; } }
    bool activeMap { get { return !_tutMgr.tutorial || _activeMap.active; } }
    #endregion


    #region SETTINGS
    [Inject(SInput.bMOUSE_INVERT_Y)]
    public ISetting<Dictionary<PlayerID, bool>> mInvertY { get; set; }
    [Inject(SInput.bCTRL_INVERT_Y)]
    public ISetting<Dictionary<PlayerID, bool>> cInvertY { get; set; }
    [Inject(SInput.fSMOOTH_TIME)]
    public ISetting<Dictionary<PlayerID, float>> smoothTime { get; set; }

    [Inject(SInput.fMOUSE_SENSITIVITY)]
    public ISetting<Dictionary<PlayerID, float>> mouseSensitivity { get; set; }
    [Inject(SInput.fMOUSE_ACCEL)]
    public ISetting<Dictionary<PlayerID, float>> mouseAccel { get; set; }
    [Inject(SInput.fCTRL_AIM_ACCEL)]
    public ISetting<Dictionary<PlayerID, float>> aimSensitivity { get; set; }
    [Inject(SInput.fCTRL_MOVE_ACCEL)]
    public ISetting<Dictionary<PlayerID, float>> moveSensitivity { get; set; }

    [Inject(SInput.bSMOOTH_MOUSE)]
    public ISetting<Dictionary<PlayerID, bool>> smoothMouse { get; set; }
    #endregion

    #region PAUSE
    [Inject(SInput.bPAUSE_ALL)] public ISetting<bool>                    pauseInput { get; set; }
    [Inject(SInput.bPAUSE_PLAYER)] public ISetting<Dictionary<PlayerID, bool>> pauseMyInput { get; set; }
    [Inject(SInput.bPAUSE_SHIP)] public ISetting<Dictionary<PlayerID, bool>> pauseShipInput { get; set; }
    #endregion

    /// <summary>
    /// The previous frame's value is kept in the last* fields before the axes are rewritten, and
    /// both go into ProcessThrust and ProcessRotation.
    /// </summary>
    private InputThrust thrust;
    private InputThrust lastThrust;

    private InputRotate rotate;
    private InputRotate lastRotate;

    // M button overrides for littlest fingers
    private HeldInput _fire1_alt;
    private HeldInput _fire2_alt;
    private HeldInput _item_health;
    private HeldInput _use_equip;

    private List<MouseValue> mouseValues = new List<MouseValue>();

    public PlayerID playerID
    {
        get;
        protected set;
    }

    /// <summary>
    /// Time values handed to HeldInput: 0.15 for the two fire controls, 0.25 for item and use.
    /// </summary>
    private float _fireHold = 0.15f;
    private float _btnHold = 0.25f;

    public PlayerInput(PlayerID pID)
    {
        playerID = pID;
    }

    [Inject]
    public IInjectionBinder injectionBinder
    {
        get;
        set;
    }

    [PostConstruct]
    public void Init()
    {
        // Rewired players are numbered from 0, so the PlayerID value minus one selects the slot; a
        // PlayerID of 1 reads Rewired player 0.
        player = ReInput.players.GetPlayer((int)playerID-1);
        // FIRE_1 and FIRE_2 are also read through ProcessButton in ReadInputGame, so each fire
        // control feeds both paths. Each HeldInput polls its control through the State method.
        _fire1_alt = new HeldInput(onFire1Click, onFire1Hold, State, INAMES.FIRE_1, _fireHold);
        _fire2_alt = new HeldInput(onFire2Click, onFire2Hold, State, INAMES.FIRE_2, _fireHold);
        _item_health = new HeldInput(onItem, onHealth, State, INAMES.ITEM, _btnHold, false);
        _use_equip = new HeldInput(onUse, onQEquip, State, INAMES.USE, _btnHold, false);

        // Used to decide how we should handle mouse input during potential screen transitions
        injectionBinder.GetInstance<MenuToggleSignal>(playerID).AddListener(OnMenuToggle);
    }

    Player player;
    Player joy2;

    float _menuState = 0;
    float _menuLastTransitioned = 0;
	/// <summary>
	/// Opening a menu stores -1 and closing one stores 0; either way the toggle time restarts the
	/// suppression window.
	/// </summary>
	void OnMenuToggle(bool menuState)
	{
        _menuState = menuState ? -1 : 0;
        _menuLastTransitioned = Time.unscaledTime; //Needs to be unscaled b/c pausing.
    }

    public override void ReadInputGame(float dT, float time, float uTime)
    {
        // Any of the global, player or ship pause flags stops all game input for the frame,
        // including thrust and rotation processing.
        if (pauseInput.val || pauseMyInput.val[playerID] || pauseShipInput.val[playerID]) return;

        bool bankYaw = player.GetButton(INAMES.SWAP_ROLL);
        bool swapVert = player.GetButton(INAMES.SWAP_VERT);

        if (activeBoost) ProcessButton(State(INAMES.BOOST), onBoost, dT);
        if (activeWeapons)
        {
            ProcessButton(State(INAMES.FIRE_1), onFire1, dT);
            ProcessButton(State(INAMES.FIRE_2), onFire2, dT);
            ProcessButtonDown(State(INAMES.SWITCH_1), onSwitch1, dT);
            ProcessButtonDown(State(INAMES.SWITCH_2), onSwitch2, dT);
            ProcessButtonDown(State(INAMES.FIREMODE_1), onFireMode1, dT);

            _fire1_alt.Update(dT);
            _fire2_alt.Update(dT);
        }

        // Item cycling is not tied to any tutorial stage.
        ProcessButtonDown(State(INAMES.NEXTITEM), onNextItem, dT);
        ProcessButtonDown(State(INAMES.PREVITEM), onPrevItem, dT);
        if (activeMap) ProcessButtonDown(State(INAMES.MAP), onMap, dT);

            // HACK - Used to handle odd mouse state transitions. Button state will get triggered even if buttons not pushed when the screen changes.
        if (_menuState == 0 && uTime < _menuLastTransitioned + MENU_TRANSITION_WAIT)
        {
            // Within 0.3s after the menu closed, the use/equip and item/health holds are cleared
            // and the whole flight block below is skipped, so no thrust, rotation or onEndInputs
            // happen then. An open menu (state -1) never takes this branch.
            _use_equip.Reset();
            _item_health.Reset();
        }
        else
        {
            _use_equip.Update(dT);
            _item_health.Update(dT);

            if (activeEngine)
            {
                // Sensitivity is held between 0.1 and 2, and controller aim sensitivity is used as
                // a magnitude, so a negative setting acts like its positive.
                float sens      = Mathf.Clamp(mouseSensitivity.val[playerID], .1f, 2.0f);
                float accel     = mouseAccel.val[playerID];
                float aimAccel  = Mathf.Abs(aimSensitivity.val[playerID]);

                float moveAccel = moveSensitivity.val[playerID];

                lastThrust = thrust;
                
                thrust.x = Mathf.Clamp(Ramp(Axis(INAMES.MOVE_X), moveAccel), -1.0f, 1.0f);
                // With swapVert held, the MOVE_Z axis drives y thrust and z thrust is zeroed.
                if (swapVert)
                {
                    thrust.y = Mathf.Clamp(Ramp(Axis(INAMES.MOVE_Z), moveAccel), -1.0f, 1.0f);
                    thrust.z = 0;
                }
                else
                {
                    thrust.y = Mathf.Clamp(Ramp(Axis(INAMES.MOVE_Y), moveAccel), -1.0f, 1.0f);
                    thrust.z =  Mathf.Clamp(Ramp(Axis(INAMES.MOVE_Z), moveAccel), -1.0f, 1.0f);
                }
                ProcessThrust(ref thrust, lastThrust, dT);

                lastRotate = rotate;

                rotate.pitch = 0;
                rotate.yaw = 0;
                rotate.roll = 0;

                float smooth_dx = 0;
                float smooth_dy = 0;
                // Each frame adds one sensitivity-scaled sample stamped with time, drops samples
                // older than smoothTime, and averages the rest with weight (i+1)^2, so later
                // samples count more. Example: x values 1, 2, 3 weigh 1, 4, 9, giving (1+8+27)/14
                // ≈ 2.57.
                if (smoothMouse.val[playerID])
                {
                    // roll, pitch, yaw
                    MouseValue v = new MouseValue();
                    v.x = Axis(INAMES.YAW_M) * sens;
                    v.y = Axis(INAMES.PITCH_M) * sens;
                    v.timestamp = time;

                    mouseValues.Add(v);

                    float removeBefore = time - smoothTime.val[playerID];
                    // The i-- re-checks the element that shifted into the removed slot.
                    for (int i = 0; i < mouseValues.Count; i++)
                    {
                        MouseValue mv = mouseValues[i];
                        if (mv.timestamp < removeBefore)
                        {
                            mouseValues.RemoveAt(i);
                            i--;
                        }
                    }
                    int totalWeight = 0;
                    for (int i = 0; i < mouseValues.Count; i++)
                    {
                        int weight = (int)Mathf.Pow((i + 1), 2);
                        smooth_dx += mouseValues[i].x * weight;
                        smooth_dy += mouseValues[i].y * weight;
                        totalWeight += weight;
                    }
                    smooth_dx /= totalWeight;
                    smooth_dy /= totalWeight;

                    // As in the unsmoothed branch, the delta is divided by dT and then by 400
                    // before Ramp, so the same mouse movement over a shorter frame gives a larger
                    // value.
                    smooth_dx /= dT;
                    smooth_dy /= dT;

                    smooth_dx /= 400;
                    smooth_dy /= 400;
                }
                else
                {
                    smooth_dx = Axis(INAMES.YAW_M) * sens / dT / 400;
                    smooth_dy = Axis(INAMES.PITCH_M) * sens / dT / 400;
                }

                // Roll is the negated, ramped ROLL axis; with bankYaw held, stick yaw is also
                // folded into it below.
                rotate.roll = -Ramp(Axis(INAMES.ROLL), aimAccel);

                float mouseYaw = Ramp(smooth_dx, accel);
                mouseYaw = Mathf.Clamp(mouseYaw, -1.0f, 1.0f);
                rotate.yaw = mouseYaw;

                // With bankYaw held, stick yaw is subtracted into roll instead of being added to
                // the mouse yaw, leaving yaw to the mouse alone.
                if (bankYaw)
                {
                    rotate.roll -= Ramp(Axis(INAMES.YAW), aimAccel);
                    rotate.roll = Mathf.Clamp(rotate.roll, -1.0f, 1.0f);
                }
                else
                {
                    rotate.yaw += Ramp(Axis(INAMES.YAW), aimAccel);
                    rotate.yaw = Mathf.Clamp(rotate.yaw, -1.0f, 1.0f);
                }

                float ctrlPitch = Ramp(Axis(INAMES.PITCH), aimAccel);
                float mousePitch = Ramp(smooth_dy, accel);
                mousePitch = Mathf.Clamp(mousePitch, -1.0f, 1.0f);
                // Without the invert setting the pitch sign is flipped, for mouse and controller
                // separately.
                if (!mInvertY.val[playerID])
                    mousePitch = -mousePitch;

                ctrlPitch = Mathf.Clamp(ctrlPitch, -1.0f, 1.0f);
                if (!cInvertY.val[playerID])
                    ctrlPitch = -ctrlPitch;

                // Each part is clamped to [-1, 1] but their sum is not, so pitch can range from -2
                // to 2 here.
                rotate.pitch = ctrlPitch + mousePitch;

                ProcessRotation(ref rotate, lastRotate, dT);

                // Dispatched only when the engine stage is active and the frame was not
                // suppressed.
                onEndInputs.Dispatch();
            }
            else
            {
                // With the engine stage inactive, zeroed thrust and rotation are still processed
                // each frame, carrying dT.
                lastThrust = thrust;
                lastRotate = rotate;
                thrust.dT = rotate.dT = dT;

                thrust.x = thrust.y = thrust.z
                    = rotate.pitch = rotate.yaw = rotate.roll
                    = 0;

                ProcessThrust(ref thrust, lastThrust, dT);
                ProcessRotation(ref rotate, lastRotate, dT);
            }
        }
    }
    
    public override void ReadInputUI(float dT, float time, float uTime)
    {
        // Menu, dev menu and inventory keys need both global and player pause off; the UI
        // navigation below ignores the global pause and checks only the player one.
        if (!pauseInput.val && !pauseMyInput.val[playerID])
        {
            ProcessButtonDown(State(INAMES.DEV_MENU), onDevMenu, dT);
            ProcessButtonDown(State(INAMES.MENU), onMenu, dT);
            if (activeInv)
            {
                ProcessButtonDown(State(INAMES.INVENTORY), onInventory, dT);
                ProcessButtonDown(State(INAMES.INV_DROP), onDrop, dT);
            }
        }

        if (!pauseMyInput.val[playerID])
        {
            // HACK - Used to handle odd mouse state transitions. Button state will get triggered even if buttons not pushed when the menu screen changes.
            if (_menuState == 0 || uTime > _menuLastTransitioned + MENU_TRANSITION_WAIT)
            {
                // After a menu opens, navigation and confirm/cancel are ignored for 0.3s of
                // unscaled time; while the menu is closed they are always read.
                ProcessButtonDown(State(INAMES.UI_NEXTPAGE), onUINextPage, dT);
                ProcessButtonDown(State(INAMES.UI_PREVPAGE), onUIPrevPage, dT);

                ProcessButtonDown(State(INAMES.UI_CONFIRM), onUIConfirm, dT);
                ProcessButtonDown(State(INAMES.UI_CANCEL), onUICancel, dT);

                ProcessUIAxis(Axis(INAMES.UI_X), onUIX, dT);
                ProcessUIAxis(Axis(INAMES.UI_Y), onUIY, dT);
            }
        }

        // Tutorial stage countdowns advance only here, on every call, whether or not input is
        // paused.
        _activeEngine.Update(dT);
        _activeBoost.Update(dT);
        _activeWeapons.Update(dT);
        _activeInv.Update(dT);
        _activeMap.Update(dT);
    }

    private InputState State(string controlName)
    {
        return State(controlName, player);
    }

    /// <summary>
    /// STARTED on the press frame, ON while held afterwards, ENDED on the release frame, OFF
    /// otherwise.
    /// </summary>
    private InputState State(string controlName, Player p)
    {
        if (p.GetButton(controlName))
        {
            if (p.GetButtonDown(controlName))
                return InputState.STARTED;

            return InputState.ON;
        }
        if (p.GetButtonUp(controlName))
            return InputState.ENDED;

        return InputState.OFF;
    }

    private float Axis(string axisName)
    {
        return player.GetAxis(axisName);
    }

    /// <summary>
    /// Curves an axis value: the magnitude is clamped to [0, 1] and raised to accel+1, that power
    /// is held between 1 and 5, and the sign is kept. Example: input -0.5 with accel 1 gives -0.25,
    /// and accel 0 or below leaves the value linear.
    /// </summary>
    private float Ramp(float input, float accel)
    {
        float exponent = Mathf.Clamp(accel + 1, 1, 5);
        float sign = Mathf.Sign(input);

        return sign * Mathf.Pow(Mathf.Clamp(Mathf.Abs(input), 0, 1), exponent);
        
    }
}
