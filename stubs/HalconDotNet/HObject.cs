// Stand-in for HALCON's HObject (HalconDotNet): an image, or the regions of the codes found in
// one, or neither (an empty object).
using System;
using System.Drawing;

namespace HalconDotNet
{
    public class HObject : IDisposable
    {
        internal Bitmap Image;
        internal readonly Rectangle[] Regions;

        internal HObject(Bitmap image = null, Rectangle[] regions = null)
        {
            Image = image;
            Regions = regions ?? new Rectangle[0];
        }

        public void Dispose()
        {
            if (Image != null)
                Image.Dispose();
            Image = null;
        }
    }
}
