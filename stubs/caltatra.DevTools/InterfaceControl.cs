// Stand-in for the maker's caltatra.DevTools library, written from what src/ calls.
// InterfaceControl stands for the link to a reader device: it only builds the frames and sends nothing.
using System.Collections.Generic;

using caltatra.DevTools.Communication.Protocols.iIDv4;

namespace caltatra.DevTools.Communication.InterfaceControl
{
    /// <summary>
    /// Interface to a reader (stand-in: builds the frames, sends nothing).
    /// </summary>
    public class InterfaceControl
    {
        /// <summary>
        /// Builds a 3000 protocol frame.
        /// </summary>
        /// <param name="_command">command byte</param>
        /// <param name="_data">command data</param>
        /// <returns>command byte, then the data</returns>
        public byte[] get3000Command(byte _command, byte[] _data)
        {
            List<byte> frame = new List<byte>();
            frame.Add(_command);
            frame.AddRange(_data);
            return frame.ToArray();
        }

        /// <summary>
        /// Builds an iID v4 protocol frame.
        /// </summary>
        /// <param name="_command">command byte</param>
        /// <param name="_readerCommand">reader command</param>
        /// <param name="_data">command data</param>
        /// <returns>command bytes, then the data</returns>
        public byte[] getv4Command(byte _command, Reader_CMDs _readerCommand, byte[] _data)
        {
            List<byte> frame = new List<byte>();
            frame.Add(_command);
            frame.Add((byte)_readerCommand);
            frame.AddRange(_data);
            return frame.ToArray();
        }
    }

    /// <summary>
    /// Named command for a reader.
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Command name
        /// </summary>
        public string Name;

        /// <summary>
        /// Command bytes
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_name">command name</param>
        public Command(string _name)
            : this(_name, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_name">command name</param>
        /// <param name="_data">command bytes</param>
        public Command(string _name, byte[] _data)
        {
            Name = _name;
            Data = _data;
        }
    }
}
