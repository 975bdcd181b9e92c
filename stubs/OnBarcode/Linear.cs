// Replacement of OnBarcode.Barcode's Linear (only the members PrinterJob sets): the image is a
// real Code 128 barcode of Data, drawn by ZXing.Net and returned as PNG bytes.
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.Common;

namespace OnBarcode.Barcode
{
    public enum BarcodeType { CODE128 }

    public enum UnitOfMeasure { PIXEL }

    public enum Rotate { Rotate0 }

    public class Linear
    {
        public BarcodeType Type { get; set; }
        public string Data { get; set; }
        public bool ShowText { get; set; }
        public float N { get; set; }
        public UnitOfMeasure UOM { get; set; }
        /// <summary>Width of the narrowest bar in pixels.</summary>
        public float X { get; set; }
        /// <summary>Height of the bars in pixels.</summary>
        public float Y { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        public int Resolution { get; set; }
        public Rotate Rotate { get; set; }

        public byte[] drawBarcodeAsBytes()
        {
            // ZXing draws whole pixels per module; the quiet zone of 10 modules stays, as a
            // Code 128 reader needs it.
            BitMatrix matrix = new MultiFormatWriter().encode(Data, BarcodeFormat.CODE_128, 0, 0,
                new EncodingOptions { PureBarcode = !ShowText, Margin = 10 }.Hints);
            int module = System.Math.Max(1, (int)System.Math.Round(X));
            int width = matrix.Width * module + (int)(LeftMargin + RightMargin);
            int height = (int)Y + (int)(TopMargin + BottomMargin);
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            {
                bitmap.SetResolution(Resolution, Resolution);
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.Clear(System.Drawing.Color.White);
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        if (matrix[x, 0])
                        {
                            g.FillRectangle(System.Drawing.Brushes.Black, LeftMargin + x * module, TopMargin, module, Y);
                        }
                    }
                }
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }
}
