/*
 * Reports fixed Switch icon and pad types and a connection flag to InputPadBase, and builds key
 * masks on Start. Its vibration methods and Tick perform no work, so it pushes no input.
 */
using UnityEngine;
using DefineEnum;
using System.Collections;

namespace MyGame
{
    public class InputPadSwitch : InputPadBase
    {
        /// <summary>
        /// Key masks that Start fills so that entry i is 1 &lt;&lt; i, the same layout the other
        /// pads use.
        /// </summary>
        uint[] keysFlag = new uint[30];

        IEnumerator ieVibration = null;

        InputStatus.IconType iconType = InputStatus.IconType.Switch;
        InputStatus.PadType padType = InputStatus.PadType.Switch;

        InputStatus.PadMode padMode;

        public override bool IsKeybord { get { return false; } }
        public override InputStatus.PadType PadType { get { return padType; } }
        public override InputStatus.IconType IconType { get { return iconType; } }
        public override InputStatus.PadMode PadMode { get { return padMode; } }

        private int npadIdsIndex = -1;

        bool isVibrationInit = false;

        bool connected = false;

        /// <summary>
        /// connected starts false and no code in this class changes it.
        /// </summary>
        public override bool IsConnectPad { get { return connected; }}

        public override void Vibration(VibrationData data)
        {			
        }

        public override void StopVibration()
        {			
        }

        IEnumerator IVibration(VibrationData data)
        {
            yield return null;
        }

        public override void Vibration(float time)
        {			
        }

        IEnumerator IVibration(float time)
        {
            float timer = Time.unscaledTime;
            float vibrationTime = 0;

            yield return null;
        }

        /// <summary>
        /// Calls StopVibration only when isVibrationInit is set, then clears that flag.
        /// </summary>
        public override void Refresh()
        {
            if(isVibrationInit)
            {
                StopVibration();
            }

            isVibrationInit = false;
        }

        /// <summary>
        /// Same setup order as the other pads: masks first, then Refresh, then Enabled.
        /// </summary>
        void Start()
        {
            for (int i = 0; i < 30; ++i)
            {
                keysFlag[i] = 1u << i;
            }

            Refresh();

            Enabled = true;
        }

        /// <summary>
        /// Tests Enabled but then does nothing, so no buttons, sticks or sensors are pushed.
        /// </summary>
        public override void Tick()
        {
            if(Enabled == true)
            {
    			
            }
        }
    }
}
