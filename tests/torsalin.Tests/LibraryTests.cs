/*
 * Checks library helpers one at a time: a numbered backup chain, byte and address conversions, a
 * dictionary for XmlSerializer, and settings kept in an XML file. Tests that touch the disk clean
 * up in finally, even after a failed assertion.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace torsalin.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void BackupChainKeepsTenFilesAndReusesTheFreedNumber()
        {
            // A fresh GUID folder keeps runs apart. Finally deletes that folder, the parent of
            // backups, with everything in it.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "backups");
            var data = new DataSet("settings");
            data.Tables.Add("laser").Columns.Add("channel");
            try
            {
                for (int i = 1; i <= 10; i++)
                {
                    FileBackupChain.BackupDataset(path, "laser", data);
                    // The i-th call must have written the two-digit file numbered i, or setting
                    // its time throws. Each higher number gets an earlier day.
                    File.SetLastWriteTime(Path.Combine(path, string.Format("laser_bak {0:00}.xml", i)), new DateTime(2020, 1, 20 - i));
                }
                // backup 10 is now the oldest
                FileBackupChain.BackupDataset(path, "laser", data);
                // The eleventh backup keeps the count at ten by rewriting the oldest file. Only
                // file 10 gets a current time, while file 01 keeps its old one.
                Assert.Equal(10, Directory.GetFiles(path).Length);
                Assert.True(File.GetLastWriteTime(Path.Combine(path, "laser_bak 10.xml")).Year > 2020);
                Assert.Equal(2020, File.GetLastWriteTime(Path.Combine(path, "laser_bak 01.xml")).Year);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        [Fact]
        public void ConvertsNumbersAddressesAndMacTextToBytes()
        {
            // ToByteArray puts the lowest byte first, ToUInt32 reads the first byte as the
            // highest, and an address's first octet becomes the highest byte. An address with only
            // three parts gives 0.
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, PelladorConvert.ToByteArray(0x01020304));
            Assert.Equal(0x01020304u, PelladorConvert.ToUInt32(new byte[] { 1, 2, 3, 4 }));
            Assert.Equal(0x7F000001u, PelladorConvert.IPAddressToUInt32("127.0.0.1"));
            Assert.Equal("127.0.0.1", PelladorConvert.UInt32ToIPAddress(0x7F000001));
            Assert.Equal(0u, PelladorConvert.IPAddressToUInt32("127.0.1"));
            Assert.Equal(new byte[] { 0x00, 0x1B, 0x2C, 0x3D, 0x4E, 0xFF }, PelladorConvert.HexStringToByteArray("001B2C3D4EFF"));
            // MAC text here gives each character's code, not hex pairs: A becomes 0x41.
            Assert.Equal(new byte[] { 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 }, PelladorConvert.MacToByteArray("ABCDEF"));
        }

        [Fact]
        public void DictionaryWrittenAndReadAsXml()
        {
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, int>));
            var written = new SerializableDictionary<string, int> { { "channel", 129 }, { "fineTune", -3500 } };
            var text = new StringWriter();
            serializer.Serialize(text, written);
            var read = (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(written, read);
            var empty = (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader("<dictionary />"));
            Assert.Empty(empty);
        }

        [Fact]
        public void SettingOutlivesTheProgramInXmlFile()
        {
            string file = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TekApplications\OUI\AppSettings.xml";
            try
            {
                WritableAppSettings.SetAppSetting("ReferenceLaser", "191.5");
                // Writing the key twice keeps the last value. A missing key gives back the default
                // passed in, typed as that default.
                WritableAppSettings.SetAppSetting("ReferenceLaser", "193.1");
                Assert.Equal("193.1", WritableAppSettings.ReadXMLFile()["ReferenceLaser"]);
                Assert.Equal("193.1", WritableAppSettings.GetAppSetting("ReferenceLaser", null));
                Assert.Equal(12.5, WritableAppSettings.GetAppSetting("GridSpacing", 12.5));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
