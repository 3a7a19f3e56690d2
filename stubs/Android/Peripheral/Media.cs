// Stand-in for the Android platform (Mono.Android): Android.Media.ExifInterface, reading the EXIF APP1 block
// of a JPEG file (IFD0 orientation, IFD1 embedded JPEG thumbnail).
using System;
using System.Text;

namespace Android.Media
{
    public class ExifInterface
    {
        public const string TagOrientation = "Orientation";

        const int TagOrientationId = 0x0112;
        const int TagThumbnailOffsetId = 0x0201;
        const int TagThumbnailLengthId = 0x0202;

        readonly int? _orientation;
        readonly byte[] _thumbnail;

        public ExifInterface(string filename)
        {
            byte[] data = System.IO.File.ReadAllBytes(filename);
            // Only a JPEG's APP1 segment is searched, so any other image format gives no
            // orientation and no thumbnail here. Android's ExifInterface also reads some other
            // image formats.
            int tiff = FindExif(data);
            if (tiff < 0)
            {
                return;
            }
            bool little = data[tiff] == (byte)'I';
            int ifd0 = (int)Read(data, tiff + 4, 4, little);
            int ifd1 = ReadIfd(data, tiff, ifd0, little, out _orientation, out _, out _);
            if (ifd1 > 0)
            {
                ReadIfd(data, tiff, ifd1, little, out _, out int? offset, out int? length);
                if (offset > 0 && length > 0 && tiff + offset.Value + length.Value <= data.Length)
                {
                    _thumbnail = new byte[length.Value];
                    Array.Copy(data, tiff + offset.Value, _thumbnail, 0, length.Value);
                }
            }
        }

        public bool HasThumbnail => _thumbnail != null;

        public byte[] GetThumbnail()
        {
            return _thumbnail;
        }

        public string GetAttribute(string tag)
        {
            // Only Orientation is read, and every other tag gives null here. Android's
            // ExifInterface returns the file's other EXIF tags too.
            return tag == TagOrientation ? _orientation?.ToString() : null;
        }

        /// <summary>
        /// Walks the JPEG markers up to the image data; gives the offset of the TIFF header inside
        /// the "Exif\0\0" APP1 segment, or -1.
        /// </summary>
        static int FindExif(byte[] data)
        {
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return -1;
            }
            int pos = 2;
            while (pos + 4 <= data.Length && data[pos] == 0xFF)
            {
                byte marker = data[pos + 1];
                int length = data[pos + 2] << 8 | data[pos + 3];
                if (marker == 0xDA || marker == 0xD9)
                {
                    break;
                }
                if (marker == 0xE1 && length >= 16 && pos + 2 + length <= data.Length
                    && Encoding.ASCII.GetString(data, pos + 4, 6) == "Exif\0\0")
                {
                    return pos + 10;
                }
                pos += 2 + length;
            }
            return -1;
        }

        /// <summary>
        /// Reads the tags needed from one IFD and gives the offset of the next IFD (0 = none).
        /// </summary>
        static int ReadIfd(byte[] data, int tiff, int ifd, bool little, out int? orientation, out int? thumbOffset, out int? thumbLength)
        {
            orientation = thumbOffset = thumbLength = null;
            int start = tiff + ifd;
            if (ifd <= 0 || start + 2 > data.Length)
            {
                return 0;
            }
            int count = (int)Read(data, start, 2, little);
            for (int i = 0; i < count; i++)
            {
                int entry = start + 2 + i * 12;
                if (entry + 12 > data.Length)
                {
                    return 0;
                }
                int tag = (int)Read(data, entry, 2, little);
                int type = (int)Read(data, entry + 2, 2, little);
                // SHORT (3) values sit in the first two bytes of the value field, LONG (4) in all four.
                int value = (int)Read(data, entry + 8, type == 3 ? 2 : 4, little);
                switch (tag)
                {
                    case TagOrientationId: orientation = value; break;
                    case TagThumbnailOffsetId: thumbOffset = value; break;
                    case TagThumbnailLengthId: thumbLength = value; break;
                }
            }
            int next = start + 2 + count * 12;
            return next + 4 <= data.Length ? (int)Read(data, next, 4, little) : 0;
        }

        static uint Read(byte[] data, int pos, int size, bool little)
        {
            uint value = 0;
            for (int i = 0; i < size; i++)
            {
                value |= (uint)data[pos + i] << 8 * (little ? i : size - 1 - i);
            }
            return value;
        }
    }
}
