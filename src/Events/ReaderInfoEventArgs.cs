/*
 * Describes a connected reader by type, numeric ID, battery grade, mode text and script name, all
 * decoded from raw answer bytes. The constructors form a chain in which each adds one step after
 * the previous: the raw ID sets ReaderID and Type, the battery bytes are graded, the mode byte is
 * read according to the Type already set, and the script name is turned into text. The
 * ReaderRawData constructor runs the whole chain from one stored set of answers.
 */
using System;

using caltatra.DevTools.Converter;

namespace caltatra.MPC.Events
{
    /// <summary>
    /// holds reader info
    /// </summary>
    public class ReaderInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Reader Type
        /// </summary>
        public ReaderTypes Type;

        /// <summary>
        /// Reader ID
        /// </summary>
        public int ReaderID;

        /// <summary>
        /// RAW Reader ID
        /// </summary>
        public byte[] ReaderIDRaw;

        /// <summary>
        /// Battery status
        /// </summary>
        public string BatteryStatus;

        /// <summary>
        /// current mode
        /// </summary>
        public string Mode;

        /// <summary>
        /// holds the script name
        /// </summary>
        public string ScriptName;

        /// <summary>
        /// constructor
        /// </summary>
        public ReaderInfoEventArgs()
        {
            // These defaults mark missing data: ReaderID -1 and Type UNKNOWN remain when no raw ID
            // is given.
            Type = ReaderTypes.UNKNOWN;
            ReaderID = -1;
            ReaderIDRaw = null;
            BatteryStatus = "UNKNOWN";
            Mode = "";
            ScriptName = "";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_type">Reader Type</param>
        public ReaderInfoEventArgs(ReaderTypes _type)
            : this()
        {
            Type = _type;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_readerIDraw">RAW Reader ID</param>
        public ReaderInfoEventArgs(byte[] _readerIDraw)
            : this()
        {
            ReaderIDRaw = _readerIDraw;
            // A null raw ID is allowed and keeps the defaults; a non-null ID shorter than 8 bytes
            // throws.
            if (ReaderIDRaw != null)
            {
                if (ReaderIDRaw.Length < 8)
                    throw new Exception("Not enough bytes in the answer!");
                // get readerid
                ReaderID = ReaderInfo.GetReaderID(_readerIDraw);

                // check if POCKETwork
                ReaderTypes pType;
                // POCKETwork is checked first, on byte 3 (0xA8 or 0xCA). Byte 5 is tested for
                // POCKETmini only if that fails, and anything else becomes NOT_SUPPORTED.
                if (ReaderInfo.IsPOCKETwork(ReaderIDRaw, out pType))
                {
                    Type = pType;
                }
                // check if POCKETmini
                else if (ReaderInfo.IsPOCKETmini(ReaderIDRaw))
                {
                    Type = ReaderTypes.POCKETmini;
                }
                // no supported type
                else
                    Type = ReaderTypes.NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_readerIDraw">RAW Reader ID</param>
        /// <param name="_battery">RAW Battery status</param>
        public ReaderInfoEventArgs(byte[] _readerIDraw, byte[] _battery)
            : this(_readerIDraw)
        {
            // convert battery information
            BatteryStatus = GetBatteryStatus(_battery);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_readerIDraw">RAW Reader ID</param>
        /// <param name="_battery">RAW Battery status</param>
        /// <param name="_modeByte">RAW Mode Byte</param>
        public ReaderInfoEventArgs(byte[] _readerIDraw, byte[] _battery, byte _modeByte)
            : this(_readerIDraw, _battery)
        {
            // Runs after the chained constructors, so Type is already decided; NOT_SUPPORTED and
            // UNKNOWN readers keep an empty Mode.
            switch (Type)
            {
                case ReaderTypes.POCKETwork:
                case ReaderTypes.POCKETwork_2017:
                    Mode = ReaderInfo.GetPOCKETworkMode(_modeByte);
                    break;
                case ReaderTypes.POCKETmini:
                    Mode = ReaderInfo.GetPOCKETminiMode(_modeByte);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_readerIDraw">RAW Reader ID</param>
        /// <param name="_battery">RAW Battery status</param>
        /// <param name="_modeByte">RAW Mode Byte</param>
        /// <param name="_scriptName">Raw Script name</param>
        public ReaderInfoEventArgs(byte[] _readerIDraw, byte[] _battery, byte _modeByte, byte[] _scriptName)
            : this(_readerIDraw, _battery, _modeByte)
        {
            // A failed conversion is swallowed and leaves ScriptName empty.
            try
            {
                ScriptName = caltatra.DevTools.Converter.ASCII.FromByteArray(_scriptName);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_rawData">Holds the raw data for convert</param>
        internal ReaderInfoEventArgs(ReaderRawData _rawData)
            : this(_rawData.ReaderID, _rawData.Bat, _rawData.Mode, _rawData.ScriptName)
        {

        }

        /// <summary>
        /// Converts raw bytes into string
        /// </summary>
        /// <param name="_data">raw battery bytes</param>
        /// <returns>converted battery satus</returns>
        private string GetBatteryStatus(byte[] _data)
        {
            // Grades the battery as PERFECT, GOOD, MEDIUM, LOW or UNKNOWN. Any exception,
            // including one from a null or too-short array, yields UNKNOWN.
            double batPercent = 0;
            try
            {
                // OTS3 Battery check
                if (_data.Length == 4)
                {
                    // In the 4-byte form, bit 0x08 set together with low bits 01 in byte 0 means
                    // there is no usable reading.
                    if (((_data[0] & 0x08) != 0) && ((_data[0] & 0x03) == 0x01))
                    {
                        return "UNKNOWN";
                    }

                    // Byte 1 is scaled by 5000/256 per step and then divided by 10: 205 gives
                    // 4003.9 and then 400.4, PERFECT; 195 gives 380.9, GOOD; 185 gives 361.3,
                    // MEDIUM.
                    double _val = _data[1] * (5000.0 / 256);
                    // calc value
                    _val = _val / 10;
                    // decide
                    if (_val > 391.0)
                    {
                        return "PERFECT";
                    }
                    if (_val > 373.0)
                    {
                        // Test after calibration pass 3.79V 90%
                        return "GOOD";
                    }
                    if (_val > 355.0)
                    {
                        return "MEDIUM";
                    }
                    return "LOW";
                }
                // old checking
                else
                {
                    // Any other length is read as two big-endian 16-bit values, the current level
                    // in bytes 1–2 and the maximum in bytes 3–4, so at least five bytes are
                    // needed. The bytes are swapped into temp so that BitConverter on a
                    // little-endian machine reads them high byte first.
                    byte[] temp = new byte[2];

                    temp[0] = _data[2];
                    temp[1] = _data[1];

                    double iBattery = BitConverter.ToInt16(temp, 0);

                    temp[0] = _data[4];
                    temp[1] = _data[3];

                    double iBatteryMax = BitConverter.ToInt16(temp, 0);

                    // The maximum is raised by 15 percent before the ratio is taken: current 1000
                    // and maximum 900 give 1000 / 1035 = 96.6 percent, PERFECT. The clamp to 100
                    // does not change the grade.
                    batPercent = ((iBattery / (iBatteryMax * 1.15)) * 100.0);
       
                    if (batPercent > 100.0)
                        batPercent = 100;

                    if (batPercent > 95.0)
                        return "PERFECT";
                    if (batPercent > 90.0)
                        return "GOOD";
                    if (batPercent > 86.0)
                        return "MEDIUM";
                    return "LOW";
                }
 
            }
            catch (Exception)
            {
                try
                {
                    return "UNKNOWN";
                }
                catch { return ""; }
            }
        }

        /// <summary>
        /// Converts class instance into one string
        /// </summary>
        /// <returns>one string containing all information</returns>
        public override string ToString()
        {
            // Produces five lines: type name, ID, mode, battery grade and script name, the last
            // without a trailing newline.
            string answer = "";

            answer += string.Format("Reader Type: {0}\n", Type.ToString());
            answer += string.Format("Reader ID: {0}\n", ReaderID);
            answer += "Current mode: " + Mode + "\n";
            answer += "Battery: " + BatteryStatus + "\n";
            answer += "Function Name: " + ScriptName;

            return answer;
        }
    }
}
