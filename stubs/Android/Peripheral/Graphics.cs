// Stand-in for the Android platform (Mono.Android): Android.Graphics and Android.Graphics.Drawables,
// with bitmaps decoded, transformed and encoded by SkiaSharp.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public int ToArgb()
        {
            return _argb;
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(unchecked((int)0xFF000000) | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
        }

        /// <summary>
        /// Parses "#RRGGBB" or "#AARRGGBB" as Android does; anything else is an unknown colour.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            // Android also parses colour names such as "red" or "blue". Here any name falls
            // through to the ArgumentException.
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
            {
                return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
            }
            throw new ArgumentException("Unknown color");
        }
    }

    public sealed class Bitmap
    {
        internal Bitmap(SKBitmap native)
        {
            Native = native;
        }

        internal SKBitmap Native { get; }

        public int Width => Native.Width;
        public int Height => Native.Height;

        public sealed class CompressFormat
        {
            readonly string _name;
            readonly SKEncodedImageFormat _format;

            CompressFormat(string name, SKEncodedImageFormat format)
            {
                _name = name;
                _format = format;
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG", SKEncodedImageFormat.Jpeg);

            internal SKEncodedImageFormat Format => _format;

            public override string ToString()
            {
                return _name;
            }
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            return Native.Encode(stream, format.Format, quality);
        }

        /// <summary>
        /// The (x, y, width, height) part of source, transformed by m and moved so that its bounds start at 0,0.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            SKMatrix matrix = m?.Native ?? SKMatrix.Identity;
            SKRect bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height));
            using (var canvas = new SKCanvas(result))
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(in matrix);
                var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
                canvas.DrawBitmap(source.Native, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), sampling, null);
            }
            return new Bitmap(result);
        }
    }

    public static class BitmapFactory
    {
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; internal set; }
            public int OutHeight { get; internal set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return Decode(new ReadOnlySpan<byte>(data, offset, length).ToArray(), null);
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            return System.IO.File.Exists(pathName) ? Decode(System.IO.File.ReadAllBytes(pathName), opts) : null;
        }

        /// <summary>
        /// outPadding is left untouched here, while Android writes the image's padding into it, or
        /// -1 on each side when there is none.
        /// </summary>
        public static Task<Bitmap> DecodeStreamAsync(Stream stream, Rect outPadding, Options opts)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return Task.FromResult(Decode(buffer.ToArray(), opts));
        }

        /// <summary>
        /// Decodes the drawable's image file from the app's Resources/drawable folder.
        /// </summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            string name = StandIn.Layouts.Name(id);
            // Only a .png file is looked for, and it is decoded at its own size. Android also
            // decodes other drawable formats and scales them for screen density.
            string path = name == null ? null : Path.Combine(StandIn.Host.AppDir, "Resources", "drawable", name + ".png");
            return path != null && System.IO.File.Exists(path) ? Decode(System.IO.File.ReadAllBytes(path), null) : null;
        }

        /// <summary>
        /// Android's rules: a bounds-only pass fills OutWidth/OutHeight and gives null; a sample size
        /// of n decodes at 1/n of each side; data that is not an image gives null.
        /// </summary>
        static Bitmap Decode(byte[] data, Options opts)
        {
            using (var codec = SKCodec.Create(new MemoryStream(data)))
            {
                if (codec == null)
                {
                    return null;
                }
                if (opts != null)
                {
                    opts.OutWidth = codec.Info.Width;
                    opts.OutHeight = codec.Info.Height;
                    if (opts.InJustDecodeBounds)
                    {
                        return null;
                    }
                }
                SKBitmap bitmap = SKBitmap.Decode(codec);
                // Android rounds a sample size down to a power of two, so 3 acts as 2. Here the
                // size is used as given, so 3 turns a 300-pixel side into 100.
                int sample = opts?.InSampleSize ?? 1;
                if (bitmap != null && sample > 1)
                {
                    var scaled = bitmap.Resize(new SKSizeI(Math.Max(1, bitmap.Width / sample), Math.Max(1, bitmap.Height / sample)), new SKSamplingOptions(SKFilterMode.Linear));
                    bitmap.Dispose();
                    bitmap = scaled;
                }
                if (opts != null && bitmap != null)
                {
                    opts.OutWidth = bitmap.Width;
                    opts.OutHeight = bitmap.Height;
                }
                return bitmap == null ? null : new Bitmap(bitmap);
            }
        }
    }

    public class Matrix : IDisposable
    {
        internal SKMatrix Native { get; private set; } = SKMatrix.Identity;

        public bool PreRotate(float degrees)
        {
            Native = Native.PreConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }

        public void Dispose()
        {
        }
    }

    public class Rect
    {
    }

    public class Typeface
    {
        public static Typeface Serif { get; } = new Typeface();
        public static Typeface SansSerif { get; } = new Typeface();
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        BoldItalic = 3
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
