/*
 * Carries the byte array for a pad's Vibration call, keeping the caller's own array.
 */
namespace MyGame
{
    /// <summary>
    /// 振動データ
    /// </summary>
    public class VibrationData
    {
        public byte[] data;

        public VibrationData(byte[] data)
        {
            this.data = data;
        }
    }
}
