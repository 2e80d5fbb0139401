// Stand-in for the camera maker's settings tool (摄像头.exe), a device program that can't be had
// here: a window that says what it stands in for.
using System;
using System.Windows.Forms;

namespace CameraSettings
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "摄像头";
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.Text = "摄像头厂商调试工具的替身：此处不能调整摄像头。";
            form.Controls.Add(label);
            Application.Run(form);
        }
    }
}
