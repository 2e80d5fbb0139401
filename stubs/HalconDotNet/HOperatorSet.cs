// Stand-in for HALCON's HOperatorSet (HalconDotNet), with only the operators that ExpressScan calls.
// The "DirectShow" cameras are a device, played here from image folders: each subfolder of the
// folder named by STANDIN_CAMERAS ("cameras" when unset) is a camera, and its .png, .jpg and .bmp
// files, in ordinal name order, are its frames. Code 128 decoding is handed on to ZXing.Net.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ZXing;

namespace HalconDotNet
{
    public static class HOperatorSet
    {
        private class Camera
        {
            internal string[] Frames;
            internal int Next;
            internal bool Closed;
        }

        private static string[] Cameras()
        {
            string root = Environment.GetEnvironmentVariable("STANDIN_CAMERAS") ?? "cameras";
            string[] folders = Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0];
            Array.Sort(folders, StringComparer.Ordinal);
            return folders;
        }

        private static string[] Frames(string folder)
        {
            string[] files = Directory.GetFiles(folder).Where(f => new[] { ".png", ".jpg", ".bmp" }.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray();
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        private static Bitmap Load(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            using (Image image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        // The one mode a camera offers, "[index] mjpg (WxH)", sized by its first frame; null
        // when it has no frames.
        private static string Mode(int index, string[] frames)
        {
            if (frames.Length == 0)
                return null;
            using (Bitmap frame = Load(frames[0]))
            {
                return string.Format("[{0}] mjpg ({1}x{2})", index, frame.Width, frame.Height);
            }
        }

        public static void InfoFramegrabber(HTuple name, HTuple query, out HTuple information, out HTuple valueList)
        {
            string[] folders = Cameras();
            // information is always empty here, whereas HALCON returns a text describing the
            // query.
            information = new HTuple();
            if (query.S == "device")
                valueList = new HTuple(folders.Select(Path.GetFileName).ToArray());
            else if (query.S == "info_boards")
                valueList = new HTuple(folders.Select((f, i) => Mode(i, Frames(f))).Where(m => m != null).ToArray());
            else
                throw new ArgumentException("unknown query " + query.S);
        }

        /// <summary>
        /// Only device and cameraType are used and the other arguments are ignored, unlike HALCON,
        /// which hands them to the acquisition interface.
        /// </summary>
        public static void OpenFramegrabber(HTuple name, HTuple horizontalResolution, HTuple verticalResolution, HTuple imageWidth, HTuple imageHeight, HTuple startRow, HTuple startColumn, HTuple field, HTuple bitsPerChannel, HTuple colorSpace, HTuple generic, HTuple externalTrigger, HTuple cameraType, HTuple device, HTuple port, HTuple lineIn, out HTuple acqHandle)
        {
            string[] folders = Cameras();
            int index = Array.FindIndex(folders, f => Path.GetFileName(f) == device.S);
            string[] frames = index < 0 ? new string[0] : Frames(folders[index]);
            if (Mode(index, frames) != cameraType.S)
                throw new ArgumentException(string.Format("no camera {0} with mode {1}", device.S, cameraType.S));
            acqHandle = new HTuple(new Camera { Frames = frames });
        }

        public static void GetFramegrabberParam(HTuple acqHandle, HTuple param, out HTuple value)
        {
            if (param.S != "frame_rate")
                throw new ArgumentException("unknown parameter " + param.S);
            // Always 25.0 whatever the camera, where HALCON reports the interface's actual
            // setting.
            value = 25.0;
        }

        public static void GrabImageStart(HTuple acqHandle, HTuple maxDelay)
        {
            Camera camera = (Camera)acqHandle.O;
            lock (camera)
            {
                // Only rewinds to the first frame, whereas HALCON's grab_image_start begins an
                // asynchronous grab on the device.
                camera.Next = 0;
            }
        }

        public static void GrabImageAsync(out HObject image, HTuple acqHandle, HTuple maxDelay)
        {
            Camera camera = (Camera)acqHandle.O;
            string file;
            lock (camera)
            {
                if (camera.Closed)
                    throw new InvalidOperationException("camera closed");
                // Returns the next file at once without waiting, and keeps returning the last file
                // after the end, unlike HALCON, which delivers a fresh image from the device.
                file = camera.Frames[Math.Min(camera.Next++, camera.Frames.Length - 1)];
            }
            image = new HObject(Load(file));
        }

        public static void CloseFramegrabber(HTuple acqHandle)
        {
            Camera camera = (Camera)acqHandle.O;
            lock (camera)
            {
                camera.Closed = true;
            }
        }

        public static void GenEmptyObj(out HObject emptyObject)
        {
            emptyObject = new HObject();
        }

        public static void GetImageSize(HObject image, out HTuple width, out HTuple height)
        {
            width = image.Image.Width;
            height = image.Image.Height;
        }

        public static void WriteImage(HObject image, HTuple format, HTuple fillColor, HTuple fileName)
        {
            // Only jpeg is accepted and fillColor is ignored, where HALCON writes many formats.
            if (format.S != "jpeg")
                throw new ArgumentException("unknown format " + format.S);
            using (FileStream stream = File.Create(fileName.S))
            {
                image.Image.Save(stream, ImageFormat.Jpeg);
            }
        }

        public static void CreateBarCodeModel(HTuple genParamNames, HTuple genParamValues, out HTuple barCodeHandle)
        {
            barCodeHandle = new HTuple(new Dictionary<string, HTuple>());
            for (int i = 0; i < genParamNames.Length; i++)
                SetBarCodeParam(barCodeHandle, genParamNames[i], genParamValues[i]);
        }

        public static void SetBarCodeParam(HTuple barCodeHandle, HTuple genParamName, HTuple genParamValue)
        {
            Dictionary<string, HTuple> model = (Dictionary<string, HTuple>)barCodeHandle.O;
            lock (model)
            {
                model[genParamName.S] = genParamValue;
            }
        }

        public static void ClearBarCodeModel(HTuple barCodeHandle)
        {
            Dictionary<string, HTuple> model = (Dictionary<string, HTuple>)barCodeHandle.O;
            lock (model)
            {
                model.Clear();
            }
        }

        // Honours min_code_length and stop_after_result_num (0 finds all); the other parameters
        // are kept without effect. Each region is the bounding box of the points ZXing reports.
        public static void FindBarCode(HObject image, out HObject symbolRegions, HTuple barCodeHandle, HTuple codeType, out HTuple decodedDataStrings)
        {
            if (codeType.S != "Code 128")
                throw new ArgumentException("unsupported code type " + codeType.S);
            Dictionary<string, HTuple> model = (Dictionary<string, HTuple>)barCodeHandle.O;
            int minLength, maxResults;
            lock (model)
            {
                minLength = model.ContainsKey("min_code_length") ? model["min_code_length"].I : 0;
                maxResults = model.ContainsKey("stop_after_result_num") ? model["stop_after_result_num"].I : 0;
            }
            BarcodeReader reader = new BarcodeReader();
            reader.Options.PossibleFormats = new[] { BarcodeFormat.CODE_128 };
            reader.Options.TryHarder = true;
            IEnumerable<Result> found = (reader.DecodeMultiple(image.Image) ?? new Result[0]).Where(r => r.Text.Length >= minLength);
            if (maxResults > 0)
                found = found.Take(maxResults);
            Result[] results = found.ToArray();
            symbolRegions = new HObject(null, results.Select(r => Rectangle.FromLTRB(
                (int)r.ResultPoints.Min(p => p.X), (int)r.ResultPoints.Min(p => p.Y),
                (int)r.ResultPoints.Max(p => p.X), (int)r.ResultPoints.Max(p => p.Y))).ToArray());
            decodedDataStrings = new HTuple(results.Select(r => r.Text).ToArray());
        }

        public static void SetPart(HTuple windowHandle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            ((HWindowControl)windowHandle.O).ImagePart = Rectangle.FromLTRB(column1.I, row1.I, column2.I + 1, row2.I + 1);
        }

        public static void SetDraw(HTuple windowHandle, HTuple mode)
        {
            ((HWindowControl)windowHandle.O).Fill = mode.S == "fill";
        }

        public static void SetColor(HTuple windowHandle, HTuple color)
        {
            ((HWindowControl)windowHandle.O).DrawColor = Color.FromName(color.S);
        }

        public static void SetLineWidth(HTuple windowHandle, HTuple width)
        {
            ((HWindowControl)windowHandle.O).LineWidth = width.I;
        }

        public static void DispObj(HObject objectVal, HTuple windowHandle)
        {
            ((HWindowControl)windowHandle.O).Display(objectVal);
        }
    }
}
