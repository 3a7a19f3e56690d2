// Stand-in for the Xamarin library Xamarin.Controls.SignaturePad: strokes come from the device
// (AddStroke) instead of a touch screen; the image is drawn with SkiaSharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using SkiaSharp;

namespace Xamarin.Controls
{
    public enum SignatureImageFormat
    {
        Png
    }

    public class SignaturePadView : View
    {
        const float StrokeWidth = 2f;

        readonly List<PointF[]> _strokes = new List<PointF[]>();

        public SignaturePadView(Context context)
            : this(context, null)
        {
        }

        public SignaturePadView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Caption = new TextView(context);
            SignaturePrompt = new TextView(context);
            ClearLabel = new TextView(context);
            BackgroundImageView = new ImageView(context);
        }

        public TextView Caption { get; }
        public TextView SignaturePrompt { get; }
        public TextView ClearLabel { get; }
        public ImageView BackgroundImageView { get; }
        public Android.Graphics.Color BackgroundColor { get; set; } = Android.Graphics.Color.White;
        public Android.Graphics.Color StrokeColor { get; set; } = Android.Graphics.Color.Black;

        public event EventHandler StrokeCompleted;

        /// <summary>
        /// Every point of every stroke, in drawing order.
        /// </summary>
        public PointF[] Points => _strokes.SelectMany(s => s).ToArray();

        /// <summary>
        /// Stand-in API: the device draws one stroke, as a finger would.
        /// </summary>
        public void AddStroke(IEnumerable<(float X, float Y)> points)
        {
            PointF[] stroke = points.Select(p => new PointF(p.X, p.Y)).ToArray();
            if (stroke.Length == 0)
            {
                return;
            }
            _strokes.Add(stroke);
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            _strokes.Clear();
        }

        /// <summary>
        /// The strokes drawn on the background colour, cropped to the strokes when asked, as a PNG stream.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop, bool keepAspectRatio)
        {
            // format and keepAspectRatio are not read, so this always gives PNG; the library can
            // also encode JPEG.
            PointF[] points = Points;
            if (points.Length == 0)
            {
                return Task.FromResult<Stream>(null);
            }
            float left = shouldCrop ? points.Min(p => p.X) - StrokeWidth : 0;
            float top = shouldCrop ? points.Min(p => p.Y) - StrokeWidth : 0;
            int width = (int)Math.Ceiling(points.Max(p => p.X) + StrokeWidth - left);
            int height = (int)Math.Ceiling(points.Max(p => p.Y) + StrokeWidth - top);

            using (var bitmap = new SKBitmap(width, height))
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = StrokeWidth, StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round })
            {
                canvas.Clear(new SKColor((uint)BackgroundColor.ToArgb()));
                paint.Color = new SKColor((uint)StrokeColor.ToArgb());
                canvas.Translate(-left, -top);
                foreach (PointF[] stroke in _strokes)
                {
                    using (var path = new SKPath())
                    {
                        path.MoveTo(stroke[0].X, stroke[0].Y);
                        foreach (PointF p in stroke.Skip(1))
                        {
                            path.LineTo(p.X, p.Y);
                        }
                        // A single touch still leaves a dot.
                        if (stroke.Length == 1)
                        {
                            path.LineTo(stroke[0].X, stroke[0].Y);
                        }
                        canvas.DrawPath(path, paint);
                    }
                }
                var stream = new MemoryStream();
                bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
                stream.Position = 0;
                return Task.FromResult<Stream>(stream);
            }
        }
    }
}
