/*
 * An input pad whose Start and Tick are empty, so it supplies no input.
 */
using UnityEngine;

namespace MyGame
{
    public class InputPadSteam : InputPadBase
    {
        void Start()
        {
        }

        public override void Tick()
        {

        }
    }
}
