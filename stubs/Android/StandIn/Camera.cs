// Stand-in for the phone's camera app: answers MediaStore.ActionImageCapture by writing a real JPEG with an
// EXIF block (orientation and an embedded thumbnail), as a phone camera does.
using System;
using System.IO;
using SkiaSharp;

namespace StandIn
{
    public static class Camera
    {
        /// <summary>
        /// EXIF orientation written into each picture (6 = the viewer must turn it 90 degrees clockwise).
        /// </summary>
        public static int Orientation { get; set; } = 6;

        /// <summary>
        /// Takes a 640x480 picture of a scene that differs per shot and writes it to path.
        /// </summary>
        public static void TakePicture(string path)
        {
            byte[] photo = Draw(640, 480, 90);
            byte[] thumbnail = Draw(160, 120, 80);
            byte[] exif = ExifSegment(thumbnail);

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var file = new FileStream(path, FileMode.Create))
            {
                // The APP1 segment goes right after the SOI marker, as in a camera's file.
                file.Write(photo, 0, 2);
                file.Write(exif, 0, exif.Length);
                file.Write(photo, 2, photo.Length - 2);
            }
        }

        static byte[] Draw(int width, int height, int quality)
        {
            float hue = DateTime.Now.Second * 6;
            using (var bitmap = new SKBitmap(width, height))
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { IsAntialias = true })
            {
                canvas.Clear(SKColor.FromHsv(hue, 30, 95));
                paint.Color = SKColor.FromHsv((hue + 180) % 360, 80, 70);
                canvas.DrawCircle(width * 0.3f, height * 0.5f, height * 0.3f, paint);
                paint.Color = SKColors.DarkSlateGray;
                // A mark in the upper right shows which way up the picture is.
                canvas.DrawRect(width * 0.6f, height * 0.1f, width * 0.3f, height * 0.2f, paint);
                return bitmap.Encode(SKEncodedImageFormat.Jpeg, quality).ToArray();
            }
        }

        /// <summary>
        /// APP1 "Exif" segment: little-endian TIFF with IFD0 (Orientation) and IFD1 (JPEG thumbnail).
        /// </summary>
        static byte[] ExifSegment(byte[] thumbnail)
        {
            var tiff = new MemoryStream();
            var w = new BinaryWriter(tiff);
            w.Write((byte)'I');
            w.Write((byte)'I');
            w.Write((ushort)42);
            w.Write(8u);
            // IFD0 at 8: one entry, then the offset of IFD1 (8 + 2 + 12 + 4 = 26).
            w.Write((ushort)1);
            Entry(w, 0x0112, 3, (uint)Orientation);
            w.Write(26u);
            // IFD1 at 26: three entries, no next IFD; the thumbnail follows at 26 + 2 + 36 + 4 = 68.
            w.Write((ushort)3);
            Entry(w, 0x0103, 3, 6);
            Entry(w, 0x0201, 4, 68);
            Entry(w, 0x0202, 4, (uint)thumbnail.Length);
            w.Write(0u);
            w.Write(thumbnail);
            w.Flush();

            byte[] body = tiff.ToArray();
            int length = 2 + 6 + body.Length;
            var segment = new MemoryStream();
            segment.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 }, 0, 10);
            segment.Write(body, 0, body.Length);
            return segment.ToArray();
        }

        static void Entry(BinaryWriter w, ushort tag, ushort type, uint value)
        {
            w.Write(tag);
            w.Write(type);
            w.Write(1u);
            if (type == 3)
            {
                w.Write((ushort)value);
                w.Write((ushort)0);
            }
            else
            {
                w.Write(value);
            }
        }
    }
}
