/*
 * Gives each of two players a Rewired-backed pad when the component wakes, and ticks every pad
 * once per Update, so readings stay one frame fresh. It also turns the keyboard keys held now into
 * the same bitmask layout the pads use, by walking two parallel tables.
 */
using UnityEngine;
using DefineEnum;

namespace MyGame
{
    /// <summary>
    /// 入力管理
    /// Starts a pad for each of the two players and ticks them every frame.
    /// </summary>
    public class InputController : SingletonMonoBehaviour<InputController>
    {
        public LANGUAGE Language;

        private InputPadBase[] pads;

        /// <summary>
        /// The keyboard's keys and the pad keys they stand for.
        /// </summary>
        private static readonly KeyCode[] keyMap =
        {
            KeyCode.Z, KeyCode.X, KeyCode.C, KeyCode.V,
            KeyCode.Q, KeyCode.E, KeyCode.Alpha1, KeyCode.Alpha3,
            KeyCode.LeftShift, KeyCode.RightShift, KeyCode.Backspace, KeyCode.Return,
            KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D,
            KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow,
        };
        /// <summary>
        /// This table is parallel to keyMap: entry i here is the pad key for keyMap[i]. Both tables
        /// must keep the same length and order; for example, Z maps to A and Return maps to Start.
        /// </summary>
        private static readonly InputStatus.Keys[] keyMapKeys =
        {
            InputStatus.Keys.A, InputStatus.Keys.B, InputStatus.Keys.X, InputStatus.Keys.Y,
            InputStatus.Keys.L1, InputStatus.Keys.R1, InputStatus.Keys.L2, InputStatus.Keys.R2,
            InputStatus.Keys.L3, InputStatus.Keys.R3, InputStatus.Keys.Select, InputStatus.Keys.Start,
            InputStatus.Keys.LeftStickUp, InputStatus.Keys.LeftStickDown, InputStatus.Keys.LeftStickLeft, InputStatus.Keys.LeftStickRight,
            InputStatus.Keys.RightStickUp, InputStatus.Keys.RightStickDown, InputStatus.Keys.RightStickLeft, InputStatus.Keys.RightStickRight,
        };

        void Awake()
        {
            // Both pads go on this same GameObject and get IDs 0 and 1. A pad's ID also picks its
            // player's vibration option in GlobalWork.
            pads = new InputPadBase[2];
            for (int i = 0; i < pads.Length; i++)
            {
                pads[i] = gameObject.AddComponent<InputPadRewired>();
                pads[i].ID = i;
            }
        }

        void Update()
        {
            foreach (var pad in pads)
            {
                pad.Tick();
            }
        }

        /// <summary>
        /// The Keys bits of the keys held now.
        /// </summary>
        public uint GetKeyboardInput()
        {
            uint keys = 0;
            for (int i = 0; i < keyMap.Length; i++)
            {
                if (Input.GetKey(keyMap[i]))
                {
                    // Z held sets 1u << 0 = 1, and Return adds 1u << 11 = 2048, giving 2049.
                    keys |= 1u << (int)keyMapKeys[i];
                }
            }
            return keys;
        }
    }
}
