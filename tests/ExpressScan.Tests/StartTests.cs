using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ExpressScan.Tests
{
    [Collection("station")]
    public class StartTests
    {
        [Fact]
        public void StartListsTheCamerasAndTheChosenCameraResolution()
        {
            string cameras = Station.NewFolder();
            Station.Camera(cameras, "USB Camera A", 640, 480, "");
            Station.Camera(cameras, "USB Camera B", 320, 240, "");
            // A camera with no frames offers no mode.
            Station.Camera(cameras, "USB Camera C", 0, 0);
            using (MainForm form = Station.Open(cameras, ""))
            {
                ComboBox scan = Station.Find<ComboBox>(form, "combScanCamera");
                Assert.Equal(new[] { "USB Camera A", "USB Camera B", "USB Camera C" }, scan.Items.Cast<string>());
                Assert.Equal(new[] { "USB Camera A", "USB Camera B", "USB Camera C", "" }, Station.Find<ComboBox>(form, "combPersonCamera").Items.Cast<string>());
                scan.SelectedIndex = 1;
                // Camera B is folder index 1 and its only frame is 320x240, so its mode is "[1]
                // mjpg (320x240)" and the list holds just 320x240.
                Assert.Equal(new[] { "320x240" }, Station.Find<ComboBox>(form, "combScanResolution").Items.Cast<string>());
                scan.SelectedIndex = 2;
                // Camera C offers no mode, so the list must be emptied rather than keep B's entry.
                Assert.Empty(Station.Find<ComboBox>(form, "combScanResolution").Items);
                Station.Find<ComboBox>(form, "combPersonCamera").SelectedIndex = 2;
                Assert.Empty(Station.Find<ComboBox>(form, "combPersonResolution").Items);
            }
        }

        [Fact]
        public void SavedChoicesAreSelectedAgainAtTheNextStart()
        {
            string cameras = Station.NewFolder();
            Station.Camera(cameras, "USB Camera A", 640, 480, "");
            Station.Camera(cameras, "USB Camera B", 320, 240, "");
            // Open writes these fields to the config before creating the window, which is expected
            // to select them at start.
            SystemConfig.SCAN_CAMERA = "USB Camera B";
            SystemConfig.SCAN_RESOLUTION = "320x240";
            SystemConfig.SCAN_SPEED = "3";
            using (MainForm form = Station.Open(cameras, ""))
            {
                Assert.Equal("USB Camera B", Station.Find<ComboBox>(form, "combScanCamera").Text);
                Assert.Equal("320x240", Station.Find<ComboBox>(form, "combScanResolution").Text);
                // Saved speed "3" selects index 3.
                Assert.Equal(3, Station.Find<ComboBox>(form, "combScanSpeed").SelectedIndex);
            }
        }
    }
}
