/*
 * User options for reader communication, stored through the XML settings serializer under one
 * fixed key. LoadLocalSavedSettings falls back to a new default instance whenever loading reports
 * failure, so callers always get an object.
 */
using caltatra.DevTools.Serializer.XML;

namespace caltatra.MPC.Settings
{
    /// <summary>
    /// Communication settings for fenvaNor
    /// </summary>
    public class CommunicationSettings
    {
        /// <summary>
        /// Creates a new Instance with default settings
        /// </summary>
        public CommunicationSettings()
        {
            // Defaults: 800 between checks, all datasets read, and pointers left in place after
            // reading.
            WaitBetweenChecks = 800;
            ReadOnlyNewDatasets = false;
            ResetPointersAfterRead = false;
        }

		/// <summary>
		/// wait between two stack tries to check if it's finished
		/// </summary>
		public int WaitBetweenChecks;

		/// <summary>
		/// read only datasets since last read
		/// </summary>
		public bool ReadOnlyNewDatasets;

		/// <summary>
		/// after read delete all datasets
		/// </summary>
		public bool ResetPointersAfterRead;

        #region save/load

        /// <summary>
        /// Loads the user settings
        /// </summary>
        /// <returns>saved settings or default settings</returns>
        public static CommunicationSettings LoadLocalSavedSettings()
        {
            CommunicationSettings _settings = null;
            // Load and Save use the same key, so this reads back whatever Save last wrote.
            if (!SaveSettings.Load<CommunicationSettings>("fenvaNor", ref _settings))
                _settings = new CommunicationSettings();
            return _settings;
        }

        /// <summary>
        /// Saves the user settings
        /// </summary>
        public void Save()
        {
            SaveSettings.Save<CommunicationSettings>("fenvaNor", this);
        }
        #endregion save/load
    }
}
