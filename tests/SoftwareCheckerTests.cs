/*
 * Runs SoftwareChecker against a fresh temporary app folder for each test: the constructor creates
 * it and Dispose removes it with everything inside. When a test needs a licence file, it sits at
 * MyApp/my.app under that folder and holds one line. The asserted codes read as follows: 1 for no
 * licence file, 2 for a refused check, which also deletes the file, and 3 for no connection.
 * Activation, the update check and detach all answer 3 here; after that, activation has created no
 * MyApp folder and detach has kept the file.
 */
using System;
using System.IO;
using SerialCheck;
using Xunit;

namespace Fatturo.Tests
{
    // The licence host is unreachable here by design: every call that needs it answers "no connection".
    public class SoftwareCheckerTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own folder, so tests do not share a
        /// licence file.
        /// </summary>
        private readonly string appPath = Path.Combine(Path.GetTempPath(), "fatturo-" + Guid.NewGuid().ToString("N"));

        public SoftwareCheckerTests()
        {
            Directory.CreateDirectory(appPath);
        }

        public void Dispose()
        {
            Directory.Delete(appPath, true);
        }

        private string WriteLicenceFile(string line)
        {
            Directory.CreateDirectory(Path.Combine(appPath, "MyApp"));
            string file = Path.Combine(appPath, "MyApp", "my.app");
            File.WriteAllText(file, line + Environment.NewLine);
            return file;
        }

        [Fact]
        public void Check_WithoutLicenceFile_IsDemo()
        {
            Assert.Equal(1, SoftwareChecker.checkSoftwareRegistration(appPath, "ABC-123", "FatturoV2", "2.0.0"));
        }

        [Fact]
        public void Check_EmptySerial_IsRefusedAndDeletesTheFile()
        {
            string file = WriteLicenceFile("anything");
            Assert.Equal(2, SoftwareChecker.checkSoftwareRegistration(appPath, "", "FatturoV2", "2.0.0"));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Check_DamagedLicenceFile_IsRefusedAndDeletesTheFile()
        {
            string file = WriteLicenceFile("not-a-cipher-text");
            Assert.Equal(2, SoftwareChecker.checkSoftwareRegistration(appPath, "ABC-123", "FatturoV2", "2.0.0"));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Activation_WithoutConnection_AnswersNoConnection()
        {
            Assert.Equal("3", SoftwareChecker.RegisterSoftware(appPath, "ABC-123", "FatturoV2", "2.0.0")[0]);
            // With the extra true argument, the same call answers one string, code first and then
            // ';', instead of an array.
            Assert.StartsWith("3;", SoftwareChecker.RegisterSoftware(appPath, "ABC-123", "FatturoV2", "2.0.0", true));
            Assert.False(Directory.Exists(Path.Combine(appPath, "MyApp")));
        }

        [Fact]
        public void UpdateCheck_WithoutConnection_AnswersNoConnection()
        {
            Assert.Equal("3", SoftwareChecker.checkUpdateDesktop("ABC-123", "2.0.0", "FatturoV2")[0]);
        }

        [Fact]
        public void Detach_WithoutConnection_AnswersNoConnectionAndKeepsTheFile()
        {
            string file = WriteLicenceFile("anything");
            Assert.Equal(3, SoftwareChecker.DetachSerial("ABC-123", "FatturoV2", appPath));
            Assert.True(File.Exists(file));
        }
    }
}
