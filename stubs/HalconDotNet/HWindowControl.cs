// Stand-in for HALCON's HWindowControl (HalconDotNet): shows the last image given to it, the part
// set by SetPart scaled to fit, with the regions given after it drawn in the set colour, line
// width and draw mode. Display calls come from the video threads and never wait for the UI thread.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace HalconDotNet
{
    public class HWindowControl : Control
    {
        private readonly object sync = new object();
        private Bitmap image;
        private readonly List<Rectangle> regions = new List<Rectangle>();
        internal Color DrawColor = Color.White;
        internal int LineWidth = 1;
        internal bool Fill = true;

        public Color BorderColor { get; set; }

        public Rectangle ImagePart { get; set; }

        public Size WindowSize { get; set; }

        public HTuple HalconWindow
        {
            get { return new HTuple(this); }
        }

        internal void Display(HObject obj)
        {
            lock (sync)
            {
                if (obj.Image != null)
                {
                    if (image != null)
                        image.Dispose();
                    image = new Bitmap(obj.Image);
                    regions.Clear();
                }
                regions.AddRange(obj.Regions);
            }
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(Invalidate));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            lock (sync)
            {
                if (image == null)
                    return;
                Rectangle part = ImagePart;
                e.Graphics.DrawImage(image, ClientRectangle, part, GraphicsUnit.Pixel);
                float scaleX = (float)ClientSize.Width / part.Width;
                float scaleY = (float)ClientSize.Height / part.Height;
                using (Pen pen = new Pen(DrawColor, LineWidth))
                using (Brush brush = new SolidBrush(DrawColor))
                {
                    foreach (Rectangle region in regions)
                    {
                        RectangleF shown = new RectangleF((region.X - part.X) * scaleX, (region.Y - part.Y) * scaleY, region.Width * scaleX, region.Height * scaleY);
                        if (Fill)
                            e.Graphics.FillRectangle(brush, shown);
                        else
                            e.Graphics.DrawRectangle(pen, shown.X, shown.Y, shown.Width, shown.Height);
                    }
                }
            }
        }
    }
}
