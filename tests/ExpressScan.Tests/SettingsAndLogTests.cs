/*
 * Checks how SystemConfig reads and writes config/SystemConfig.xml beside the test host, and how
 * SystemLog writes SystemLogs.xml there, through the program's static fields and methods. Values
 * are set or blanked between calls so that each assertion can be met only by what the file holds.
 */
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace ExpressScan.Tests
{
    [Collection("station")]
    public class SettingsAndLogTests
    {
        [Fact]
        public void MissingConfigIsWrittenWithTheDefaults()
        {
            System.IO.File.Delete(Station.Installed("config/SystemConfig.xml"));
            SystemConfig.SCAN_CAMERA = "";
            SystemConfig.SCAN_SPEED = "0";
            // With the file gone, ReadConfig is expected to create it from the current static
            // fields, here an empty camera name and speed "0".
            SystemConfig.ReadConfig();
            XmlDocument doc = Station.LoadInstalled("config/SystemConfig.xml");
            Assert.Equal("", doc.SelectSingleNode("Configs/扫码相机/名称").InnerText);
            Assert.Equal("0", doc.SelectSingleNode("Configs/扫码相机/速度").InnerText);
        }

        [Fact]
        public void WrittenConfigReadsBack()
        {
            SystemConfig.IMAGE_SAVE_PATH = "/srv/照片";
            SystemConfig.PERSON_CAMERA = "USB Camera A";
            SystemConfig.PERSON_SPEED = "4";
            SystemConfig.WriteConfig();
            // Blanking all three fields means the asserted values can come back only from the
            // file; the path with Chinese characters checks that non-ASCII text survives the round
            // trip.
            SystemConfig.IMAGE_SAVE_PATH = SystemConfig.PERSON_CAMERA = SystemConfig.PERSON_SPEED = "";
            SystemConfig.ReadConfig();
            Assert.Equal("/srv/照片", SystemConfig.IMAGE_SAVE_PATH);
            Assert.Equal("USB Camera A", SystemConfig.PERSON_CAMERA);
            Assert.Equal("4", SystemConfig.PERSON_SPEED);
        }

        [Fact]
        public void NewestLogEntryComesFirst()
        {
            SystemLog.WriteLog(SystemLog.LogType.Warning, "older", "1");
            SystemLog.WriteLog(SystemLog.LogType.Error, "newer", "2");
            XmlElement logs = Station.LoadInstalled("SystemLogs.xml").DocumentElement;
            // The newer entry is the root's first child, so each entry is expected to go in at the
            // front; both are found by their postion element.
            Assert.Equal("newer", logs.ChildNodes[0]["postion"].InnerText);
            Assert.Equal("older", logs.ChildNodes[1]["postion"].InnerText);
        }

        [Fact]
        public void ALogThatCannotBeReadIsReadAgainAtTheNextEntry()
        {
            // Clearing the private static doc makes the next WriteLog load the file from disk.
            typeof(SystemLog).GetField("doc", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // A log cut off mid-element, which cannot be parsed.
            File.WriteAllText(Station.Installed("SystemLogs.xml"), "<logs><log>");
            Assert.Throws<XmlException>(() => SystemLog.WriteLog(SystemLog.LogType.Error, "cut short", "1"));
            File.Delete(Station.Installed("SystemLogs.xml"));
            // After the failed load and the file's removal, a new entry must still be written, so
            // the failure leaves nothing cached that blocks later entries.
            SystemLog.WriteLog(SystemLog.LogType.Error, "after", "2");
            Assert.Equal("after", Station.LoadInstalled("SystemLogs.xml").DocumentElement.FirstChild["postion"].InnerText);
        }
    }
}
