// Stand-in for the maker's caltatra.DevTools library, written from what src/ calls.
// The callers do not show the values of these constants: the ones here are the stand-in's own.
namespace caltatra.DevTools.Communication.Protocols.iIDv4
{
    /// <summary>
    /// Standard parameters of the iID v4 protocol.
    /// </summary>
    public static class StdParams
    {
        /// <summary>
        /// Read (get) access
        /// </summary>
        public const byte GET_byte = 0x00;
    }

    /// <summary>
    /// iID v4 reader commands.
    /// </summary>
    public enum Reader_CMDs : byte
    {
        /// <summary>
        /// Read or write the data memory
        /// </summary>
        ReadWriteDataMemory,
    }
}
