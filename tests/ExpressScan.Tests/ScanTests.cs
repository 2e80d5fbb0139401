using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace ExpressScan.Tests
{
    [Collection("station")]
    public class ScanTests
    {
        /// <summary>
        /// Month and day carry no leading zero, so the tests find the program's output only if it
        /// uses this same pattern.
        /// </summary>
        private static string Today(string saveFolder)
        {
            return Path.Combine(saveFolder, DateTime.Now.ToString("yyyy-M-d"));
        }

        private static string Record(string saveFolder)
        {
            return Path.Combine(Today(saveFolder), DateTime.Now.ToString("yyyy-M-d") + ".txt");
        }

        /// <summary>
        /// True when any pixel in the top-left 200 by 100 area is strongly red (red above 180,
        /// green and blue below 80); each saved photo is expected to carry such a mark there.
        /// </summary>
        private static bool RedAtTopLeft(string photo)
        {
            // Reading the bytes first and decoding from a MemoryStream keeps GDI+ from holding the
            // file locked after the check.
            using (Bitmap bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(photo))))
            {
                // The photo must be at least 200 by 100 pixels, or GetPixel throws.
                for (int x = 0; x < 200; x++)
                    for (int y = 0; y < 100; y++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        if (c.R > 180 && c.G < 80 && c.B < 80)
                            return true;
                    }
            }
            return false;
        }

        // Both cameras, "person" before "scan" in name order, scanning started.
        private static MainForm StartWithBothCameras(string cameras, string saveFolder)
        {
            Station.Camera(cameras, "person", 320, 240, "");
            Station.Camera(cameras, "scan", 640, 480, "");
            MainForm form = Station.Open(cameras, saveFolder);
            Station.Find<ComboBox>(form, "combScanCamera").SelectedIndex = 1;
            Station.Find<ComboBox>(form, "combPersonCamera").SelectedIndex = 0;
            Station.Find<Button>(form, "btnStart").PerformClick();
            return form;
        }

        [Fact]
        public void ScanRunShootsEachNewCodeAndCountsARepeat()
        {
            // b begins with a, as the codes of a parcel's pieces do.
            const string a = "JD0001234567", b = a + "-1-1";
            string cameras = Station.NewFolder(), saveFolder = Station.NewFolder();
            // The first frame only sizes the preview; a shot takes the frame after its one-second wait.
            Station.Camera(cameras, "scan", 640, 480, "", a, a, "", "", "", b, b, "", "", "", a, a, "");
            using (MainForm form = Station.Open(cameras, saveFolder))
            {
                // With only the scan camera present, the person list holds "scan" and a trailing
                // empty entry, and index 1 picks the empty one.
                Station.Find<ComboBox>(form, "combPersonCamera").SelectedIndex = 1;
                Station.Find<ComboBox>(form, "combScanSpeed").SelectedIndex = 4;
                Station.Find<Button>(form, "btnStart").PerformClick();
                string record = Record(saveFolder);
                // Three record lines are expected: a, then b, then a again, with the third marked
                // as a repeat.
                Assert.True(Station.WaitFor(() => File.Exists(record) && File.ReadAllLines(record).Length == 3, 60));
                Assert.EndsWith("重复扫描", File.ReadAllLines(record)[2]);
                ListView list = Station.Find<ListView>(form, "listViewCode");
                Assert.Equal(2, list.Items.Count);
                // The fourth column of a's row counts its scans, 2 after the repeat.
                Assert.Equal("2", list.FindItemWithText(a, true, 0, false).SubItems[3].Text);
                string[] photos = Directory.GetFiles(Today(saveFolder), "*.jpg");
                // One photo for each distinct code; the repeat adds none.
                Assert.Equal(2, photos.Length);
                Assert.All(photos, photo => Assert.True(RedAtTopLeft(photo)));
                Station.Find<Button>(form, "btnStop").PerformClick();
                // Stopping must enable Start again.
                Assert.True(Station.Find<Button>(form, "btnStart").Enabled);
            }
        }

        [Fact]
        public void ManualShotTakesBothPhotos()
        {
            string saveFolder = Station.NewFolder();
            using (MainForm form = StartWithBothCameras(Station.NewFolder(), saveFolder))
            {
                Station.Find<TextBox>(form, "textManualCode").Text = "MANUAL0001";
                Station.Find<Button>(form, "btnManualShot").PerformClick();
                // A manual shot with a typed code is expected to add one list row without any code
                // being read from a frame.
                Assert.True(Station.WaitFor(() => Station.Find<ListView>(form, "listViewCode").Items.Count == 1, 20));
                Assert.Single(Directory.GetFiles(Today(saveFolder), "*取件人照片*.jpg"));
                // One file named with 取件人照片 plus one other .jpg, so both cameras gave a photo.
                Assert.Equal(2, Directory.GetFiles(Today(saveFolder), "*.jpg").Length);
                form.Close();
            }
        }

        [Fact]
        public void AShotThatCannotWriteTheRecordLetsLaterShotsThrough()
        {
            string saveFolder = Station.NewFolder();
            using (MainForm form = StartWithBothCameras(Station.NewFolder(), saveFolder))
            {
                // A folder in the place of the day's record makes the shot fail as it writes there.
                Directory.CreateDirectory(Record(saveFolder));
                Station.Find<TextBox>(form, "textManualCode").Text = "MANUAL0002";
                Station.Find<Button>(form, "btnManualShot").PerformClick();
                Assert.True(Station.WaitFor(() => Station.Find<ListView>(form, "listViewCode").Items.Count == 1, 20));
                // Reads the form's private Mutex so the test can see whether the failed shot still
                // holds it.
                Mutex mutex = (Mutex)typeof(MainForm).GetField("mutex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // WaitOne(0) does not block; it must succeed within 5 seconds, showing that no
                // other thread still holds the mutex after the shot failed.
                Assert.True(Station.WaitFor(() => mutex.WaitOne(0), 5));
                mutex.ReleaseMutex();
                form.Close();
            }
        }

        [Fact]
        public void SpeedChoicesAreSavedWhenTheWindowCloses()
        {
            string cameras = Station.NewFolder();
            Station.Camera(cameras, "scan", 640, 480, "");
            // Both speeds start at "0", so the values asserted below can only come from what is
            // saved on close.
            SystemConfig.SCAN_SPEED = SystemConfig.PERSON_SPEED = "0";
            // An empty save folder is enough here because no shot is taken.
            MainForm form = Station.Open(cameras, "");
            Station.Find<ComboBox>(form, "combScanSpeed").SelectedIndex = 2;
            Station.Find<ComboBox>(form, "combPersonSpeed").SelectedIndex = 3;
            // Closing a form shown modelessly also disposes it, so no using block is needed.
            form.Close();
            XmlDocument doc = Station.LoadInstalled("config/SystemConfig.xml");
            // The saved speed is the selected index as text: index 2 gives "2" and index 3 gives
            // "3".
            Assert.Equal("2", doc.SelectSingleNode("Configs/扫码相机/速度").InnerText);
            Assert.Equal("3", doc.SelectSingleNode("Configs/人像相机/速度").InnerText);
        }

        [Fact]
        public void ClosingWhileScanningStopsBothVideoThreadsAndWritesTheConfig()
        {
            MainForm form = StartWithBothCameras(Station.NewFolder(), Station.NewFolder());
            // Reads a private Thread field of the form by name.
            Func<string, Thread> thread = name => (Thread)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Thread scanThread = thread("scanThread"), personThread = thread("personThread");
            Assert.True(scanThread.IsAlive && personThread.IsAlive);
            // Deleting the config first means its presence after Close proves that Close wrote it.
            File.Delete(Station.Installed("config/SystemConfig.xml"));
            form.Close();
            // Checked as soon as Close returns, so both threads must have ended by then.
            Assert.False(scanThread.IsAlive || personThread.IsAlive);
            Assert.True(File.Exists(Station.Installed("config/SystemConfig.xml")));
        }
    }
}
