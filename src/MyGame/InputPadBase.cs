/*
 * Holds the latest reading of one player's pad for the game to read: buttons as a bitmask, both
 * sticks, the triggers, select and cancel, and motion sensors. A subclass fills it in Tick by
 * calling the protected Push methods, which are the only setters of those values. The virtual
 * members give defaults for a pad with no device, no vibration and keyboard icons.
 */
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// One player's pad. Each Tick pushes what was read into the values below.
    /// </summary>
    public abstract class InputPadBase : MonoBehaviour
    {
        /// <summary>
        /// The player index. IsVibration uses it to index GlobalWork.Instance.isVibration, so it
        /// must fall within that array.
        /// </summary>
        public int ID;

        public bool Enabled;

        public bool PlayVibration;

        /// <summary>
        /// Motor strengths, 0-255.
        /// </summary>
        public byte motorStrengthS = 255;
        public byte motorStrengthL = 255;

        /// <summary>
        /// The player's vibration option.
        /// </summary>
        public bool IsVibration { get { return GlobalWork.Instance.isVibration[ID]; } }

        /// <summary>
        /// These defaults describe a pad with nothing behind it: no keyboard, no connection, a
        /// count of 0, the XInput type and keyboard icons.
        /// </summary>
        public virtual bool IsKeybord { get { return false; } }
        public virtual InputStatus.PadType PadType { get { return InputStatus.PadType.XInput; } }
        public virtual InputStatus.IconType IconType { get { return InputStatus.IconType.Keybord; } }
        public virtual InputStatus.PadMode PadMode { get { return default(InputStatus.PadMode); } }
        public virtual bool IsConnectPad { get { return false; } }
        public virtual int ConnectCount { get { return 0; } }

        /// <summary>
        /// Vibration, stopping and refresh do nothing unless a subclass overrides them.
        /// </summary>
        public virtual void Vibration(float time) { }
        public virtual void Vibration(VibrationData data) { }
        public virtual void StopVibration() { }
        public virtual void Refresh() { }

        /// <summary>
        /// Each subclass reads its device here and passes the results through the Push methods;
        /// values it does not push keep their last reading.
        /// </summary>
        public abstract void Tick();

        /// <summary>
        /// Bit 1u &lt;&lt; key is set for each held InputStatus.Keys key. For example, B plus
        /// Select gives 2 + 1024 = 1026.
        /// </summary>
        public uint Button { get; private set; }
        public uint Keyboard { get; private set; }
        public Vector2 StickLeft { get; private set; }
        public Vector2 StickRight { get; private set; }
        public float L2Trigger { get; private set; }
        public float R2Trigger { get; private set; }
        public bool IsSelect { get; private set; }
        public bool IsCancel { get; private set; }
        public Vector3 SensorAngleLeft { get; private set; }
        public Vector3 SensorAngularVelocityLeft { get; private set; }
        public Vector3 SensorAccelerationLeft { get; private set; }
        public Vector3 SensorAngleRight { get; private set; }
        public Vector3 SensorAngularVelocityRight { get; private set; }
        public Vector3 SensorAccelerationRight { get; private set; }

        /// <summary>
        /// Each Push replaces its whole value rather than merging into it, so pushing 0 clears
        /// every button at once.
        /// </summary>
        protected void PushButton(uint button) { Button = button; }
        protected void PushKeyboard(uint keybord) { Keyboard = keybord; }
        protected void PushStickLeft(float x, float y) { StickLeft = new Vector2(x, y); }
        protected void PushStickRight(float x, float y) { StickRight = new Vector2(x, y); }
        protected void PushL2Trigger(float value) { L2Trigger = value; }
        protected void PushR2Trigger(float value) { R2Trigger = value; }
        protected void PushSelectCancel(bool select, bool cancel) { IsSelect = select; IsCancel = cancel; }
        protected void PushSensorAngleLeft(float x, float y, float z) { SensorAngleLeft = new Vector3(x, y, z); }
        protected void PushSensorAngularVelocityLeft(float x, float y, float z) { SensorAngularVelocityLeft = new Vector3(x, y, z); }
        protected void PushSensorAccelerationLeft(float x, float y, float z) { SensorAccelerationLeft = new Vector3(x, y, z); }
        protected void PushSensorAngleRight(float x, float y, float z) { SensorAngleRight = new Vector3(x, y, z); }
        protected void PushSensorAngularVelocityRight(float x, float y, float z) { SensorAngularVelocityRight = new Vector3(x, y, z); }
        protected void PushSensorAccelerationRight(float x, float y, float z) { SensorAccelerationRight = new Vector3(x, y, z); }
    }
}
