/*
 * Command-line example that turns hex arguments into library objects and prints them. Main checks
 * how many arguments each command needs, then passes the whole array to Decode, which picks a
 * constructor or the settings store by the first argument. Hex turns each hex argument into bytes.
 * Any exception becomes an error line and exit code 1, and what is printed comes from the result's
 * ToString.
 */
using System;

using caltatra.MPC.Contents;
using caltatra.MPC.Events;
using caltatra.MPC.Settings;

namespace caltatra.MPC.Example
{
    /// <summary>
    /// Short example: decodes a reader's raw answers, given as hex, and prints what the library makes of them.
    /// </summary>
    public static class Program
    {
        private const string USAGE = "Usage: dotnet run --project example -- <command> <arguments>\n"
            + "  reader <id-hex> [battery-hex] [mode-hex] [script-hex]\n"
            + "  memory <POCKETmini|POCKETwork|POCKETwork_2017> <header-hex>\n"
            + "  dataset <hex>\n"
            + "  uid <reader-id> <hex>\n"
            + "  settings [<WaitBetweenChecks> <ReadOnlyNewDatasets> <ResetPointersAfterRead>]";

        /// <summary>
        /// Runs one command.
        /// </summary>
        /// <param name="_args">command and its arguments</param>
        /// <returns>0 if decoded, 1 on an error or wrong arguments</returns>
        public static int Main(string[] _args)
        {
            string command = _args.Length > 0 ? _args[0] : "";
            int arguments = _args.Length - 1;
            // Reader and dataset need at least one argument and memory and uid at least two, while
            // settings takes none or exactly three; an unknown command is never complete, so
            // Decode's default case only ever sees settings.
            bool complete = command == "reader" || command == "dataset" ? arguments >= 1
                : command == "memory" || command == "uid" ? arguments >= 2
                : command == "settings" && (arguments == 0 || arguments == 3);
            if (!complete)
            {
                Console.WriteLine(USAGE);
                return 1;
            }

            try
            {
                Console.WriteLine(Decode(_args));
                return 0;
            }
            catch (Exception _e)
            {
                Console.WriteLine("Error: " + _e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Decodes the arguments with the library.
        /// </summary>
        /// <param name="_args">command and its arguments</param>
        /// <returns>the decoded result</returns>
        private static object Decode(string[] _args)
        {
            switch (_args[0])
            {
                case "reader":
                    // Only the first byte of the mode hex is used: "0A 0B" gives mode 0x0A, and an
                    // empty mode string throws IndexOutOfRangeException, which Main prints as an
                    // error.
                    byte mode = _args.Length > 3 ? Hex(_args[3])[0] : (byte)0;
                    // Missing battery or script arguments are passed as null, not as empty arrays.
                    return new ReaderInfoEventArgs(Hex(_args[1]), _args.Length > 2 ? Hex(_args[2]) : null, mode, _args.Length > 4 ? Hex(_args[4]) : null);
                case "memory":
                    // Enum.Parse is case-sensitive here, so the reader type must match a member
                    // name exactly.
                    return new MemoryEventArgs(Enum.Parse<ReaderTypes>(_args[1]), Hex(_args[2]));
                case "dataset":
                    return new Dataset(Hex(_args[1]));
                case "uid":
                    return new Dataset(int.Parse(_args[1]), Hex(_args[2]));
                default:
                    CommunicationSettings settings = CommunicationSettings.LoadLocalSavedSettings();
                    // The three given values overwrite the loaded settings and are saved; if a
                    // parse fails, the exception comes before Save, so nothing is stored.
                    if (_args.Length > 1)
                    {
                        settings.WaitBetweenChecks = int.Parse(_args[1]);
                        settings.ReadOnlyNewDatasets = bool.Parse(_args[2]);
                        settings.ResetPointersAfterRead = bool.Parse(_args[3]);
                        settings.Save();
                    }
                    return string.Format("WaitBetweenChecks: {0}\nReadOnlyNewDatasets: {1}\nResetPointersAfterRead: {2}",
                        settings.WaitBetweenChecks, settings.ReadOnlyNewDatasets, settings.ResetPointersAfterRead);
            }
        }

        /// <summary>
        /// Converts hex, spaces allowed, into bytes.
        /// </summary>
        /// <param name="_hex">hex string</param>
        /// <returns>bytes</returns>
        private static byte[] Hex(string _hex)
        {
            // "0a 1B" becomes bytes 0x0A and 0x1B; an odd number of digits or a non-hex character
            // throws FormatException.
            return Convert.FromHexString(_hex.Replace(" ", ""));
        }
    }
}
