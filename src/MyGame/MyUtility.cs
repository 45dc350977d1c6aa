using System;
using System.IO.Hashing;

namespace MyGame
{
    public static class MyUtility
    {
        public enum EasingType
        {
            Sinusoidal,
        }

        /// <summary>
        /// Eases from b to b + c over the duration d, t clamped to 0..d.
        /// </summary>
        public static float EasingInOutF(EasingType type, float t, float b, float c, float d)
        {
            t = Math.Clamp(t, 0f, d);
            return -c / 2f * ((float)Math.Cos(Math.PI * t / d) - 1f) + b;
        }

        /// <summary>
        /// CRC-32 of length bytes from offset.
        /// </summary>
        public static uint Crc32(byte[] data, int offset, int length)
        {
            return System.IO.Hashing.Crc32.HashToUInt32(new ReadOnlySpan<byte>(data, offset, length));
        }
    }
}
