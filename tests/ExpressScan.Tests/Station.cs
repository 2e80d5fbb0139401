using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using ZXing;

namespace ExpressScan.Tests
{
    // The program finds wksc.dll, config\ and its log beside its executable, which under dotnet
    // test is the test host: the companion file is put there for the run, and all is removed after.
    public class InstallFixture : IDisposable
    {
        private readonly bool placed = !File.Exists(Station.Installed("wksc.dll"));

        public InstallFixture()
        {
            if (placed)
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wksc.dll"), Station.Installed("wksc.dll"));
        }

        public void Dispose()
        {
            if (!placed)
                return;
            File.Delete(Station.Installed("wksc.dll"));
            File.Delete(Station.Installed("SystemLogs.xml"));
            Directory.Delete(Station.Installed("config"), true);
        }
    }

    [CollectionDefinition("station")]
    public class StationCollection : ICollectionFixture<InstallFixture>
    {
    }

    static class Station
    {
        public static string Installed(string name)
        {
            return Path.Combine(Application.StartupPath, name);
        }

        public static XmlDocument LoadInstalled(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Installed(name));
            return doc;
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ExpressScan.Tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        // One stand-in camera: a frame for each code, "" giving a blank one.
        public static void Camera(string cameras, string name, int width, int height, params string[] codes)
        {
            string folder = Directory.CreateDirectory(Path.Combine(cameras, name)).FullName;
            BarcodeWriter writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128 };
            writer.Options.Width = width;
            writer.Options.Height = height;
            for (int i = 0; i < codes.Length; i++)
            {
                using (Bitmap frame = codes[i] == "" ? new Bitmap(width, height) : writer.Write(codes[i]))
                {
                    frame.Save(Path.Combine(folder, i.ToString("D3") + ".png"), ImageFormat.Png);
                }
            }
        }

        // Starts the program as Program does, with the given cameras and save folder.
        public static MainForm Open(string cameras, string saveFolder)
        {
            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", cameras);
            SystemConfig.IMAGE_SAVE_PATH = saveFolder;
            SystemConfig.WriteConfig();
            MainForm form = new MainForm();
            form.Show();
            return form;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        // Pumps the window's messages, as Application.Run would, until done or timed out.
        public static bool WaitFor(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }
    }
}
