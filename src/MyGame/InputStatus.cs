namespace MyGame
{
    /// <summary>
    /// 入力状態の種類
    /// </summary>
    public static class InputStatus
    {
        public enum IconType
        {
            Keybord,
            PS4,
            PC,
            Switch,
            End,
        }

        public enum PadType
        {
            XInput,
            PS4,
            Switch,
        }

        public enum PadMode
        {
        }

        /// <summary>
        /// Each key is one bit, 1u &lt;&lt; key, of the button masks; at most 30 keys.
        /// </summary>
        public enum Keys
        {
            A,
            B,
            X,
            Y,
            L1,
            R1,
            L2,
            R2,
            L3,
            R3,
            Select,
            Start,
            DPadUp,
            DPadDown,
            DPadLeft,
            DPadRight,
            LeftStickUp,
            LeftStickDown,
            LeftStickLeft,
            LeftStickRight,
            RightStickUp,
            RightStickDown,
            RightStickLeft,
            RightStickRight,
        }
    }
}
