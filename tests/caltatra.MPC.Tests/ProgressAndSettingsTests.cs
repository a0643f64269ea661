/*
 * Checks that ProgressEventArgs turns a current step and a total into a percentage held within 0
 * to 100. Also checks that CommunicationSettings gives defaults until it is saved, and the saved
 * values after a save and reload.
 */
using System;
using System.IO;

using caltatra.MPC.Events;
using caltatra.MPC.Settings;
using Xunit;

namespace caltatra.MPC.Tests
{
    public class ProgressAndSettingsTests
    {
        [Fact]
        public void Progress_PercentageFromCurrentAndTotal()
        {
            Assert.Equal("Current Operation: READ LOG\nTotal Percentage: 25", new ProgressEventArgs("READ LOG", 1, 4).ToString());
        }

        [Theory]
        [InlineData(5, 100)]
        [InlineData(-1, 0)]
        public void Progress_IsHeldWithin0To100(int _current, int _percentage)
        {
            // 5 of 4 would be 125 percent and -1 of 4 would be -25 percent; the expected 100 and 0
            // show the clamping.
            Assert.Equal(_percentage, new ProgressEventArgs(_current, 4).TotalPercentage);
        }

        [Fact]
        public void Settings_DefaultsUntilSaved_ThenSavedValues()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // On Linux, .NET resolves SpecialFolder.ApplicationData from XDG_CONFIG_HOME, and the
            // SaveSettings stub builds its path from that folder. So load and save use this fresh
            // folder, and the first load finds no file.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try
            {
                CommunicationSettings settings = CommunicationSettings.LoadLocalSavedSettings();
                Assert.Equal(800, settings.WaitBetweenChecks);
                Assert.False(settings.ReadOnlyNewDatasets || settings.ResetPointersAfterRead);

                settings.WaitBetweenChecks = 250;
                settings.ReadOnlyNewDatasets = true;
                settings.ResetPointersAfterRead = true;
                settings.Save();

                // Loading again instead of reusing the object shows that the values came back
                // through the saved file.
                settings = CommunicationSettings.LoadLocalSavedSettings();
                Assert.Equal(250, settings.WaitBetweenChecks);
                Assert.True(settings.ReadOnlyNewDatasets && settings.ResetPointersAfterRead);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
