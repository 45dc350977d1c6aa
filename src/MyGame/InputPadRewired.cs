/*
 * Turns each frame's input from a Rewired player and the keyboard into the button bitmask, stick,
 * trigger and OK/cancel values that InputPadBase receives through its Push methods. Tick calls
 * UpdateController. That method reads keyboard bits only for ID 0, then takes a keyboard-only path
 * when Rewired is not ready, the player is missing or no joystick is assigned; otherwise it merges
 * joystick buttons and axes with keyboard overrides. The isRefresh flag makes the next frame with
 * a joystick recompute padType and iconType. isKeyboardActive records whether keyboard or pad was
 * used last, and it steers icon choice and vibration. Vibration runs as a coroutine kept in
 * ieVibration so StopVibration can cancel it and zero the motors.
 */
using UnityEngine;
using DefineEnum;
using Rewired;
using System.Collections;

namespace MyGame
{
    public class InputPadRewired : InputPadBase
    {
        /// <summary>
        /// Bit masks indexed by InputStatus.Keys value; Start fills entry i with 1 &lt;&lt; i, so
        /// entry 3 holds 8. Until Start runs every entry is zero, so no key can be set or tested.
        /// </summary>
        uint[] keysFlag = new uint[30];

        /// <summary>
        /// The running vibration coroutine, kept so StopVibration can stop it; null when none runs.
        /// </summary>
        IEnumerator ieVibration = null;

        /// <summary>
        /// Set by UpdateController: PS4 on a refresh frame when a joystick name contains
        /// "DualShock", otherwise XInput.
        /// </summary>
        InputStatus.PadType padType;

        public override bool IsKeybord { get { return true; } }
        public override InputStatus.PadType PadType { get { return padType; } }
        
        /// <summary>
        /// Computed on every read. It gives Keybord while the keyboard was used last, PS4 when any
        /// joystick name contains "DualShock", and PC for other joysticks. With no joystick it
        /// gives Keybord for ID 0 and PC for every other ID.
        /// </summary>
        public override InputStatus.IconType IconType
        {
            get
            {
                InputStatus.IconType type;

                if(isKeyboardActive)
                {
                    type = InputStatus.IconType.Keybord;
                }
                else
                {
                    if (IsConnectPad)
                    {
                        // For ID 0, IsConnectPad is true even without a player, so this null check
                        // is what keeps the joystick loop from touching a missing player.
                        if (player != null && player.controllers.joystickCount > 0)
                        {
                            foreach (var stick in player.controllers.Joysticks)
                            {
                                if (stick.name.IndexOf("DualShock") >= 0)
                                {
                                    return InputStatus.IconType.PS4;
                                }
                            }

                            type = InputStatus.IconType.PC;
                        }
                        else
                        {
                            // No joystick assigned: only ID 0, the pad that reads the keyboard,
                            // shows keyboard icons.
                            if (ID == 0)
                            {
                                type = InputStatus.IconType.Keybord;
                            }
                            else
                            {
                                type = InputStatus.IconType.PC;
                            }
                        }
                    }
                    else
                    {
                        if (ID == 0)
                        {
                            type = InputStatus.IconType.Keybord;
                        }
                        else
                        {
                            type = InputStatus.IconType.PC;
                        }
                    }
                }

                return type;
            }
        }

        /// <summary>
        /// Cached icon type that UpdateController copies from IconType; it holds End until
        /// UpdateController first assigns it.
        /// </summary>
        InputStatus.IconType iconType = InputStatus.IconType.End;

        /// <summary>
        /// While true, the next frame with a joystick recomputes iconType and padType and then
        /// clears the flag. Refresh sets it, every keyboard-only frame sets it, and pad buttons
        /// pressed while keyboard icons show set it.
        /// </summary>
        bool isRefresh = true;

        /// <summary>
        /// Set true after a frame with any keyboard bit and false after a frame with pad buttons
        /// and no keyboard bits; a frame with neither keeps the last value.
        /// </summary>
        bool isKeyboardActive = false;

        InputStatus.IconType activeIconType = InputStatus.IconType.Keybord;

        Player player = null;

        /// <summary>
        /// True when any of the player's joysticks has "DualShock" in its name. It is false while
        /// the player has not been looked up.
        /// </summary>
        private bool IsDualShock
        {
            get
            {
                if (IsConnectPad && player != null)
                {
                    foreach (var stick in player.controllers.Joysticks)
                    {
                        if (stick.name.IndexOf("DualShock") >= 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        bool useDualShock = false;

        /// <summary>
        /// ID 0 counts as connected even without a joystick, because it always has the keyboard.
        /// Other IDs need Rewired ready, a found player and at least one joystick.
        /// </summary>
        public override bool IsConnectPad
        {
            get
            {
                if(ID == 0)
                {
                    return true;
                }
                else if (!ReInput.isReady || player == null)
                {
                    return false;
                }
                else
                {
                    return (player.controllers.joystickCount > 0) ? true : false;
                }
            }
        }

        bool connectedOld = false;

        /// <summary>
        /// Unlike IsConnectPad, this is 1 only when a joystick is really assigned, even for ID 0.
        /// It never exceeds 1, however many joysticks there are.
        /// </summary>
        public override int ConnectCount
        {
            get
            {
                return (ReInput.isReady && player != null && player.controllers.joystickCount > 0) ? 1 : 0;
            }
        }

        /// <summary>
        /// Cancels the coroutine first so it cannot set the motors again, then zeroes both motors
        /// of every joystick. The ConnectCount check guards player access, since IsConnectPad alone
        /// is true for ID 0 with no player.
        /// </summary>
        public override void StopVibration()
        {
            if(ieVibration != null)
            {
                StopCoroutine(ieVibration);
                ieVibration = null;
            }

            if (IsConnectPad && ConnectCount > 0)
            {
                for (int i = 0; i < player.controllers.joystickCount; i++)
                {
                    player.controllers.Joysticks[i].vibrationLeftMotor = 0;
                    player.controllers.Joysticks[i].vibrationRightMotor = 0;
                }
            }

            PlayVibration = false;
        }

        /// <summary>
        /// Starts only when the pad, not the keyboard, was used last and the first joystick
        /// supports vibration. A running vibration is stopped and replaced, so the duration
        /// restarts. IsVibration from the base class can still block the new one after the old one
        /// has been stopped.
        /// </summary>
        public override void Vibration(float time)
        {
            if (!isKeyboardActive && player != null && ReInput.isReady && player.controllers.joystickCount != 0 && player.controllers.Joysticks[0].supportsVibration)
            {
                if (ieVibration != null)
                {
                    StopVibration();
                }

                if(IsVibration)
                {
                    ieVibration = IVibration(time);
                    StartCoroutine(ieVibration);
                }
            }
        }

        /// <summary>
        /// Runs for time seconds of unscaled time, so a timeScale of 0 does not stretch it. It ends
        /// early if the pad disconnects or the keyboard takes over. Strengths are the base class's
        /// 0–255 values scaled to 0–1, so 128 gives about 0.5; motorStrengthS drives the left motor
        /// and motorStrengthL the right.
        /// </summary>
        IEnumerator IVibration(float time)
        {
            PlayVibration = true;
            float timer = Time.unscaledTime;
            float vibrationTime = 0;

            while (Time.unscaledTime - timer < time && IsConnectPad && !isKeyboardActive)
            {
                vibrationTime -= Time.unscaledDeltaTime;

                // Motor values are written on the first frame and then again each time a further
                // second has run out, so a time of 2.5 writes at 0 s, about 1 s and about 2 s.
                if (vibrationTime <= 0)
                {
                    // If the joystick vanished, the coroutine stops at once without resetting
                    // motors.
                    if(ConnectCount == 0)
                    {
                        PlayVibration = false;
                        yield break;
                    }

                    for (int j = 0; j < player.controllers.joystickCount; j++)
                    {
                        if (player.controllers.Joysticks[j].enabled)
                        {
                            for (int i = 0; i < player.controllers.Joysticks[j].vibrationMotorCount; ++i)
                            {
                                player.controllers.Joysticks[j].vibrationLeftMotor = motorStrengthS / 255f;
                                player.controllers.Joysticks[j].vibrationRightMotor = motorStrengthL / 255f;
                            }
                        }
                    }

                    vibrationTime = 1.0f;
                }

                yield return null;
            }

            // Zeroes all motors when the loop ends by timeout, disconnection or keyboard use.
            if (ConnectCount > 0)
            {
                for (int i = 0; i < player.controllers.joystickCount; i++)
                {
                    player.controllers.Joysticks[i].vibrationLeftMotor = 0;
                    player.controllers.Joysticks[i].vibrationRightMotor = 0;
                }
            }

            PlayVibration = false;

            yield return null;
        }

        /// <summary>
        /// Fills the key masks before Refresh and before enabling, because Tick tests every key
        /// through keysFlag.
        /// </summary>
        void Start()
        {
            for(int i = 0; i < 30; ++i)
            {
                keysFlag[i] = 1u << i;
            }

            Refresh();

            Enabled = true;
        }

        /// <summary>
        /// Caches IsDualShock into useDualShock on frames where a pad is connected and connectedOld
        /// differs from the current state.
        /// </summary>
        void Update()
        {
            bool connected = IsConnectPad;

            if (connected && connectedOld != connected)
            {
                useDualShock = IsDualShock;
            }
        }
        
        /// <summary>
        /// Stick values for the current frame, shared by UpdateController and UpdateKeyboardAxis.
        /// Up is positive here, and the Y value is negated again when pushed, so up arrives in the
        /// base class as -1.
        /// </summary>
        float stickRx = 0;
        float stickRy = 0;
        float stickLx = 0;
        float stickLy = 0;
        
        /// <summary>
        /// Only sets the flag; the pad type and icon are re-detected on the next UpdateController
        /// frame that has a joystick.
        /// </summary>
        public override void Refresh()
        {
            isRefresh = true;
        }

        /// <summary>
        /// After updating the controller, the six sensor pushes always send zeros for angle,
        /// angular velocity and acceleration on both sides.
        /// </summary>
        public override void Tick()
        {
            if (Enabled == true)
            {
                UpdateController();
                
                PushSensorAngleLeft(0, 0, 0);
                PushSensorAngularVelocityLeft(0, 0, 0);
                PushSensorAccelerationLeft(0, 0, 0);

                PushSensorAngleRight(0, 0, 0);
                PushSensorAngularVelocityRight(0, 0, 0);
                PushSensorAccelerationRight(0, 0, 0);
            }
        }
        
        /// <summary>
        /// Keyboard-only path: turns stick direction bits into full-deflection stick values, then
        /// rebuilds direction bits from those values. Left beats right and down beats up when both
        /// are held. The left stick also sets the matching DPad bits; the right stick does not. It
        /// relies on UpdateController zeroing the stick fields first, and it returns only derived
        /// bits, because raw keyboard bits are ORed in later.
        /// </summary>
        uint UpdateKeyboardAxis(uint keybord)
        {
            uint keys = 0;

            //L
            if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickLeft]) != 0)
            {
                stickLx = -1;
            }
            else if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickRight]) != 0)
            {
                stickLx = 1;
            }

            if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickDown]) != 0)
            {
                stickLy = -1;
            }
            else if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickUp]) != 0)
            {
                stickLy = 1;
            }

            // The 0.4 threshold turns an analog value into a direction bit; keyboard values of ±1
            // always pass it.
            if (stickLx < -0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.LeftStickLeft];
                keys |= keysFlag[(int)InputStatus.Keys.DPadLeft];
            }
            else if (stickLx > 0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.LeftStickRight];
                keys |= keysFlag[(int)InputStatus.Keys.DPadRight];
            }

            if (stickLy < -0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.LeftStickDown];
                keys |= keysFlag[(int)InputStatus.Keys.DPadDown];
            }
            else if (stickLy > 0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.LeftStickUp];
                keys |= keysFlag[(int)InputStatus.Keys.DPadUp];
            }

            //R
            if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickLeft]) != 0)
            {
                stickRx = -1;
            }
            else if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickRight]) != 0)
            {
                stickRx = 1;
            }

            if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickDown]) != 0)
            {
                stickRy = -1;
            }
            else if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickUp]) != 0)
            {
                stickRy = 1;
            }

            if (stickRx < -0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.RightStickLeft];
            }
            else if (stickRx > 0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.RightStickRight];
            }

            if (stickRy < -0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.RightStickDown];
            }
            else if (stickRy > 0.4f)
            {
                keys |= keysFlag[(int)InputStatus.Keys.RightStickUp];
            }

            return keys;
        }

        /// <summary>
        /// Builds one frame in a fixed order: read the keyboard, read the pad or fall back to
        /// keyboard axes, decide icon and OK/cancel, update isKeyboardActive, then push everything.
        /// Stick fields are reset first, so a stick not touched this frame reads zero.
        /// </summary>
        void UpdateController()
        {
            uint button = 0;
            uint keybord = 0;

            float L2 = 0;
            float R2 = 0;

            stickRx = 0;
            stickRy = 0;
            stickLx = 0;
            stickLy = 0;

            bool okKey = false;
            bool cancelKey = false;

            //Keyboard
            if (ID == 0)
            {
                // Only pad ID 0 reads the keyboard; every other ID keeps keybord at 0.
                keybord = InputController.Instance.GetKeyboardInput();
            }

            // Keyboard-only path when Rewired is not ready or ID is at least allPlayerCount - 1;
            // with an allPlayerCount of 3, IDs 2 and above take it.
            if (!ReInput.isReady || ReInput.players.allPlayerCount - 1 <= ID)
            {
                button = UpdateKeyboardAxis(keybord);

                // Keeps isRefresh set so that icons are re-detected on the first frame a joystick
                // becomes usable.
                isRefresh = true;
            }
            else
            {
                if (player == null)
                {
                    // Looked up by the name "Player" plus ID, such as "Player0", and cached; if
                    // not found it stays null and the lookup repeats next frame.
                    player = ReInput.players.GetPlayer("Player" + ID.ToString());
                }

                if (player == null || player.controllers.joystickCount == 0)
                {
                    button = UpdateKeyboardAxis(keybord);

                    isRefresh = true;

                    // Without a joystick the pad type falls back to XInput, and the icon follows
                    // IconType, which then depends on keyboard use and ID.
                    padType = InputStatus.PadType.XInput;
                    iconType = IconType;
                }
                else
                {
                    // Pad type and icon are re-detected only on refresh frames, and keyboard icons
                    // also stop any running vibration.
                    if (isRefresh)
                    {
                        iconType = IconType;

                        if (IsDualShock)
                        {
                            padType = InputStatus.PadType.PS4;
                        }else
                        {
                            padType = InputStatus.PadType.XInput;
                        }

                        if (iconType == InputStatus.IconType.Keybord)
                        {
                            StopVibration();
                        }

                        isRefresh = false;
                    }

                    // Each Rewired action named after a pad button sets one bit; "LB" and "RB" map
                    // to L1 and R1, and "Back" maps to Select.
                    if (player.GetButton("A"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.A];
                    }

                    if (player.GetButton("B"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.B];
                    }

                    if (player.GetButton("X"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.X];
                    }

                    if (player.GetButton("Y"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.Y];
                    }

                    if (player.GetButton("LB"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.L1];
                    }

                    if (player.GetButton("RB"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.R1];
                    }

                    if (player.GetButton("Back"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.Select];
                    }

                    if (player.GetButton("Start"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.Start];
                    }

                    if (player.GetButton("L3"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.L3];
                    }

                    if (player.GetButton("R3"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.R3];
                    }

                    //L
                    stickLx = player.GetAxis("StickLeft Horizortal");
                    // The vertical axis is negated to match the up-positive convention; keyboard
                    // direction bits below then override the pad value with ±1.
                    stickLy = -player.GetAxis("StickLeft Vertical");

                    if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickLeft]) != 0)
                    {
                        stickLx = -1;
                    }
                    else if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickRight]) != 0)
                    {
                        stickLx = 1;
                    }

                    if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickDown]) != 0)
                    {
                        stickLy = -1;
                    }
                    else if ((keybord & keysFlag[(int)InputStatus.Keys.LeftStickUp]) != 0)
                    {
                        stickLy = 1;
                    }

                    if (stickLx < -0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.LeftStickLeft];
                        button |= keysFlag[(int)InputStatus.Keys.DPadLeft];
                    }
                    else if (stickLx > 0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.LeftStickRight];
                        button |= keysFlag[(int)InputStatus.Keys.DPadRight];
                    }

                    if (stickLy < -0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.LeftStickDown];
                        button |= keysFlag[(int)InputStatus.Keys.DPadDown];
                    }
                    else if (stickLy > 0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.LeftStickUp];
                        button |= keysFlag[(int)InputStatus.Keys.DPadUp];
                    }

                    //R
                    stickRx = player.GetAxis("StickRight Horizortal");
                    // Unlike the left stick, the right stick sets bits from the pad value first,
                    // and keyboard bits then override both value and bit. With the pad at -0.8 and
                    // the keyboard held right, both RightStickLeft and RightStickRight end up set.
                    stickRy = -player.GetAxis("StickRight Vertical");

                    if (stickRx < -0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.RightStickLeft];
                    }
                    else if (stickRx > 0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.RightStickRight];
                    }

                    if (stickRy < -0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.RightStickDown];
                    }
                    else if (stickRy > 0.4f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.RightStickUp];
                    }

                    if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickLeft]) != 0)
                    {
                        stickRx = -1;
                        button |= keysFlag[(int)InputStatus.Keys.RightStickLeft];
                    }
                    else if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickRight]) != 0)
                    {
                        stickRx = 1;
                        button |= keysFlag[(int)InputStatus.Keys.RightStickRight];
                    }

                    if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickDown]) != 0)
                    {
                        stickRy = -1;
                        button |= keysFlag[(int)InputStatus.Keys.RightStickDown];
                    }
                    else if ((keybord & keysFlag[(int)InputStatus.Keys.RightStickUp]) != 0)
                    {
                        stickRy = 1;
                        button |= keysFlag[(int)InputStatus.Keys.RightStickUp];
                    }

                    // D-pad actions add bits on top of those derived from the left stick; left is
                    // tested before right, so these actions add at most one horizontal bit.
                    if (player.GetButton("Dpad Left"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.DPadLeft];
                    }
                    else if (player.GetButton("Dpad Right"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.DPadRight];
                    }

                    if (player.GetButton("Dpad Up"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.DPadDown];
                    }
                    else if (player.GetButton("Dpad Down"))
                    {
                        button |= keysFlag[(int)InputStatus.Keys.DPadUp];
                    }

                    // Triggers are pushed as analog values and also count as pressed above 0.5, so
                    // 0.6 sets the L2 bit.
                    L2 = player.GetAxis("LT");
                    R2 = player.GetAxis("RT");

                    if (L2 > 0.5f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.L2];
                    }

                    if (R2 > 0.5f)
                    {
                        button |= keysFlag[(int)InputStatus.Keys.R2];
                    }

                    // Pad input with no keyboard input while keyboard icons show forces
                    // re-detection on the next frame, which switches the icons back to the pad.
                    if (keybord == 0 && button != 0 && iconType == InputStatus.IconType.Keybord)
                    {
                        isRefresh = true;
                    }
                }
            }
            
            // For ID 0, pressing pad A or B while the keyboard counts as active switches the
            // cached icon to PS4 or PC at once; isKeyboardActive still holds the previous frame's
            // value here.
            if (ID == 0)
            {
                //キーボードかどうか判別する処理
                if (isKeyboardActive && ((button & keysFlag[(int)InputStatus.Keys.A]) != 0 || (button & keysFlag[(int)InputStatus.Keys.B]) != 0))
                {
                    if (IsDualShock)
                    {
                        iconType = InputStatus.IconType.PS4;
                    }
                    else
                    {
                        iconType = InputStatus.IconType.PC;
                    }
                }
            }
            
            // With PS4 icons and Japanese language, pad B counts as OK and pad A as cancel, while
            // keyboard A and B keep their OK and cancel roles in every case. The button mask does
            // not yet include keyboard bits here.
            if (iconType == InputStatus.IconType.PS4 && InputController.Instance.Language == LANGUAGE.JAPANESE)
            {
                if ((keybord & keysFlag[(int)InputStatus.Keys.A]) != 0 || (button & keysFlag[(int)InputStatus.Keys.B]) != 0)
                {
                    okKey = true;
                }

                if ((keybord & keysFlag[(int)InputStatus.Keys.B]) != 0 || (button & keysFlag[(int)InputStatus.Keys.A]) != 0)
                {
                    cancelKey = true;
                }
            }
            else
            {
                if ((keybord & keysFlag[(int)InputStatus.Keys.A]) != 0 || (button & keysFlag[(int)InputStatus.Keys.A]) != 0)
                {
                    okKey = true;
                }

                if ((keybord & keysFlag[(int)InputStatus.Keys.B]) != 0 || (button & keysFlag[(int)InputStatus.Keys.B]) != 0)
                {
                    cancelKey = true;
                }
            }
            
            // Any keyboard bit marks the keyboard active; only pad input without keyboard bits
            // clears it, and stick-derived bits count as pad input.
            if (keybord != 0)
            {
                isKeyboardActive = true;
            }
            else if (keybord == 0 && button != 0)
            {
                isKeyboardActive = false;
            }

            // Keyboard bits are merged only after the OK/cancel and activity checks, so those
            // checks can still tell keyboard from pad.
            button |= keybord;

            PushL2Trigger(L2);
            PushR2Trigger(R2);
            // Y is negated once more on the way out, so stick up is pushed as a negative value.
            PushStickLeft(stickLx, -stickLy);
            PushStickRight(stickRx, -stickRy);
            PushButton(button);
            PushKeyboard(keybord);
            PushSelectCancel(okKey, cancelKey);
        }
    }
}
