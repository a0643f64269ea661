/*
 * Collects the raw answers of the identification steps so that ReaderInfoEventArgs can decode them
 * all at once.
 */
using System;

namespace caltatra.MPC
{
    /// <summary>
    /// holds the last received poll for convert in ReaderInfoEventArgs
    /// </summary>
    internal class ReaderRawData
    {
        /// <summary>
        /// RAW Reader ID
        /// </summary>
        public byte[] ReaderID;

        /// <summary>
        /// RAW Battery
        /// </summary>
        public byte[] Bat;

        /// <summary>
        /// RAW Mode Byte
        /// </summary>
        public byte Mode;

        /// <summary>
        /// RAW script name
        /// </summary>
        public byte[] ScriptName;

        /// <summary>
        /// clears stored data
        /// </summary>
        public void Clear()
        {
            // After Clear, a conversion finds no ID and no battery bytes, so Type and
            // BatteryStatus stay UNKNOWN.
            ReaderID = null;
            Bat = null;
            Mode = 0;
            ScriptName = null;
        }
    }
}
