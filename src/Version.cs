using System;

namespace caltatra.MPC
{
    /// <summary>
    /// Static class that holds needed version bytes/strings.
    /// </summary>
    public static class Version
    {
        /// <summary>
        /// Version
        /// </summary>
        public const string VERSION = "1.2.4";
    }
}
