/*
 * Extension and static helpers that format and parse with the invariant culture, so device locale
 * does not change how numbers and dates are read or written. JSON conversions go through
 * Newtonsoft.Json's JsonConvert. String helpers cover truncation, splitting, address joining and
 * quote escaping, and several read shared AppSettings state: LocalUser for name and ID
 * substitution, PicturesPath and ImageProcessor for pictures, and AppSpecificConfig for URLs.
 */
#region Using

using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Extensions;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using Eldavel.Mobile.Shared.Models.Manager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using static Eldavel.Mobile.Shared.AppSettings;

#endregion Using

namespace System
{

    public static class Extensions
    {
        public static Double ConvertDouble(this String value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static Double ParseDouble(this String value)
        {
            return Double.Parse(value, CultureInfo.InvariantCulture);
        }

        public static DateTime ConvertDateTime(this String value)
        {
            // A null string gives DateTime.MinValue here, while ParseDateTime throws.
            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseDateTime(this String value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        public static Decimal ConvertDecimal(this String value)
        {
            // A null string gives 0, as in ConvertDouble.
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
    }

    public static class ObjectExtensions
    {
        public static String ConvertToJson(this Object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static String ToJson(this Object obj)
        {
            return ConvertToJson(obj);
        }

        /// <summary>
        /// A null reference becomes the text "null"; any other object is returned unchanged.
        /// </summary>
        public static Object DefaultSql(this Object obj)
        {
            return obj ?? "null";
        }

        public static String ConvertObjectToJson<T>(this T obj)
        {
            // Null returns null rather than the JSON text "null" that ConvertToJson produces.
            return obj == null ? null : JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Builds a copy one element shorter by copying the part before index and then the part
        /// after it; [a, b, c] with index 1 gives [a, c]. index must lie inside the array, and the
        /// array must not be empty.
        /// </summary>
        public static T[] RemoveAt<T>(this T[] source, int index)
        {
            T[] dest = new T[source.Length - 1];
            // Index 0 has nothing before it to copy.
            if (index > 0)
                Array.Copy(source, 0, dest, 0, index);

            // The last index has nothing after it to copy.
            if (index < source.Length - 1)
                Array.Copy(source, index + 1, dest, index, source.Length - index - 1);

            return dest;
        }

        /// <summary>
        /// Matches by ToString text, so 1.In("1", 2) is true.
        /// </summary>
        public static Boolean In(this Object obj, params Object[] objs)
        {
            foreach (Object o in objs)
            {
                if (o.ToString() == obj.ToString())
                    return true;
            }
            return false;
        }
    }

    public static class IntExtensions
    {
        public static String ToJson(this Int32 intt)
        {
            return JsonConvert.SerializeObject(intt);
        }

        public static Int32 ToInt32<T>(this T value)
        {
            // Fractional numbers are rounded to the nearest even integer at halves: 2.5 gives 2
            // and 3.5 gives 4.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
    }

    public static class BooleanExtension
    {
        public static String ToJson(this Boolean bl)
        {
            return JsonConvert.SerializeObject(bl);
        }

        /// <summary>
        /// Not an extension method. Numbers are true when non-zero, and a string must read True or
        /// False, case ignored.
        /// </summary>
        public static Boolean ToBoolean(Object value)
        {
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }

    public static class StringExtensions
    {
        public static String GetSubString(this String content, int strLength = 20)
        {
            // Null returns null and text no longer than strLength comes back whole; "abcdef" with
            // length 3 gives "abc".
            return content?.Length > strLength ? content.Substring(0, strLength)
                : content?.Substring(0, content.Length);
        }

        public static String ToJson(this String str)
        {
            return JsonConvert.SerializeObject(str);
        }

        public static T ConvertJsonToObject<T>(this String json)
        {
            // Null, empty or whitespace input returns default(T) instead of reaching the
            // deserializer.
            return !String.IsNullOrWhiteSpace(json) ? JsonConvert.DeserializeObject<T>(json)
                : default(T);
        }

        public static String RemoveSpaces(this String str)
        {
            // Only the space character is removed; Trim then strips other leading and trailing
            // whitespace such as tabs.
            return str.Replace(" ", String.Empty).Trim();
        }

        public static String JoinWithSeperator(this String original, String seperator, String join)
        {
            // Calls the string overload below, so a null or empty join leaves original unchanged.
            if (!IsNullOrEmpty(join))
                original += seperator + join;
            return original;
        }

        public static Boolean IsNullOrEmpty(this String[] array)
        {
            if (array == null || array.Length == 0)
                return true;
            return false;
        }

        public static Boolean IsNullOrEmpty(this String str)
        {
            if (str == null || str.Length == 0)
                return true;
            return false;
        }

        public static String CreateAddressString(String line1, String line2 = null, String city = null, String postcode = null)
        {
            String str = String.Empty;
            // Each part is skipped when null, empty or the literal text "null"; ("1 Main St",
            // null, "Town", "AB1") gives "1 Main St, Town, AB1".
            if (!line1.IsNullOrEmpty() && line1 != "null")
                str = line1;
            if (!line2.IsNullOrEmpty() && line2 != "null")
                str = str.JoinWithSeperator(", ", line2);
            if (!city.IsNullOrEmpty() && city != "null")
                str = str.JoinWithSeperator(", ", city);
            if (!postcode.IsNullOrEmpty() && postcode != "null")
                str = str.JoinWithSeperator(", ", postcode);
            return str;
        }

        public static String GetSubStringAlongBracket(this String content, int strLength = 20)
        {
            // "abcdefg" with length 4 gives "(abcd...)", shorter text is only wrapped, and null
            // gives "()".
            return content?.Length > strLength ? "(" + content.Substring(0, strLength) + "...)"
                : "(" + content?.Substring(0, content.Length) + ")";
        }

        public static String GetSubStringAlongDot(this String content, int strLength = 20)
        {
            return content?.Length > strLength ? content.Substring(0, strLength) + "..."
                : content?.Substring(0, content.Length);
        }

        public static String SetNullAsStringEmpty(this String content)
        {
            // Removes every case-sensitive occurrence of "null", including occurrences inside
            // longer words.
            return content.Replace("null", String.Empty);
        }

        public static String GetRAGText(this RAG rag)
        {
            // Values outside the five handled members return null.
            switch (rag)
            {
                case RAG.Red:
                    return "Red";

                case RAG.Green:
                    return "Green";

                case RAG.Amber:
                    return "Amber";

                case RAG.Blue:
                    return "Blue";

                case RAG.NoRAGResult:
                    return "None";

                default:
                    return null;
            }
        }

        /// <summary>
        /// To check picture still exists
        /// if not return null
        /// if yes convert picutre into base 64 string and return it to client side
        /// once string is done pick up, will delete thumb image
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static String ConvertPictureToBase64(this String path)
        {
            if (!File.Exists(path))
                return null;

            // Drops the last four characters, so pics/a.jpg becomes pics/a_thumb.jpg; this expects
            // a dot followed by a three-letter extension.
            var thumbImagePath = path.Substring(0, path.Length - 4) + "_thumb.jpg";
            AppSettings.ImageProcessor.LoadAndResizeBitmap(path);
            // Reads the thumbnail if one exists after LoadAndResizeBitmap, and otherwise the
            // original file.
            var pictureByte = File.Exists(thumbImagePath) ? File.ReadAllBytes(thumbImagePath) : File.ReadAllBytes(path);
            // The thumbnail is deleted once its bytes are read; the original file is kept.
            if (File.Exists(thumbImagePath))
                File.Delete(thumbImagePath);
            return Convert.ToBase64String(pictureByte);
        }

        public static String GetImagePath(this String fileName)
        {
            // A null file name returns null instead of being combined.
            return fileName != null ? Path.Combine(AppSettings.PicturesPath, fileName) : null;
        }

        public static List<string> SplitString(this String str, char splitChar = ',')
        {
            var list = new List<string>();

            string tempStr = string.Empty;
            // The added trailing space makes the last token go through the same flush step as the
            // others.
            str += " ";

            // Matches one character that is a letter, digit or whitespace.
            Regex rg = new Regex("^[a-zA-Z0-9\\s]*$");
            foreach (var ch in str)
            {
                // At a separator the token loses any trailing characters the pattern rejects, is
                // added, and a new token starts.
                if (ch == ' ' || ch == splitChar)
                {
                    for (int i = tempStr.Length; i > 0; i--)
                    {
                        if (rg.IsMatch(tempStr[i - 1].ToString())) break;
                        tempStr = tempStr.Substring(0, i - 1);
                    }
                    list.Add(tempStr);
                    tempStr = string.Empty;
                    continue;
                }
                // Leading characters the pattern rejects are dropped, but once a token has begun
                // every character is kept, so "a-b" stays whole.
                if (tempStr == string.Empty)
                {
                    if (rg.IsMatch(ch.ToString()))
                    {
                        tempStr = tempStr + ch.ToString();
                    }
                }
                else
                {
                    tempStr = tempStr + ch.ToString();
                }
            }

            // "abc, #def!" with ',' gives "abc" at the comma and an empty token at the space,
            // skips '#', and trims "def!" to "def" at the added space; empty tokens are filtered
            // out, leaving ["abc", "def"].
            return list.Where(x => !string.IsNullOrEmpty(x)).ToList();
        }

        public static String OverrideSingleQuote(this String str)
        {
            // Null becomes empty, and each single quote is doubled as in SQL string literals: it's
            // becomes it''s.
            str = str ?? string.Empty;
            return str.Replace("'", "''");
        }

        public static String ToUpperFirstLetter(this String source)
        {
            if (string.IsNullOrEmpty(source))
                return source;

            char[] letters = source.ToCharArray();
            // char.ToUpper uses the current culture, and the rest of the string is left as it is.
            letters[0] = char.ToUpper(letters[0]);
            return new string(letters);
        }

        public static String ReplaceUrl(this String url, bool isUrlEncode = false)
        {
            // The description text of each WebApps value is a placeholder replaced by the matching
            // AppSpecificConfig URL; with isUrlEncode the URL is URL-encoded first so it can go
            // inside another URL.
            url = url.Replace(WebApps.Api.GetDescription(), isUrlEncode ? HttpUtility.UrlEncode(AppSpecificConfig.ApiUrl) : AppSpecificConfig.ApiUrl);
            url = url.Replace(WebApps.Elearning.GetDescription(), isUrlEncode ? HttpUtility.UrlEncode(AppSpecificConfig.ElearningUrl) : AppSpecificConfig.ElearningUrl);
            url = url.Replace(WebApps.Manager.GetDescription(), isUrlEncode ? HttpUtility.UrlEncode(AppSpecificConfig.ManagerUrl) : AppSpecificConfig.ManagerUrl);
            url = url.Replace(WebApps.FileViewer.GetDescription(), isUrlEncode ? HttpUtility.UrlEncode(AppSpecificConfig.FileViewerUrl) : AppSpecificConfig.FileViewerUrl);
            return url.Replace(WebApps.Lims.GetDescription(), isUrlEncode ? HttpUtility.UrlEncode(AppSpecificConfig.LIMSUrl) : AppSpecificConfig.LIMSUrl);
        }

        public static String ReplaceLocalTagValue(this String source, Notification notification = null)
        {
            // AppSettings.LocalUser must be set; the notification ID placeholder is only replaced
            // when a notification is passed.
            source = source.Replace(LocalTags.Recipientname.GetDescription(), AppSettings.LocalUser.FullName);
            if (notification != null)
                source = source.Replace(LocalTags.NotificationId.GetDescription(), notification.NotificationId.ToString());
            return source;
        }

        public static Boolean StringContains(this String source, String target)
        {
            return source.Contains(target, StringComparison.OrdinalIgnoreCase);
        }

        public static Boolean StringEquals(this String source, String target)
        {
            return source.Equals(target, StringComparison.OrdinalIgnoreCase);
        }

        public static Boolean EqualTo(this String source, String target)
        {
            // Both strings must be non-null, and both are lowercased with the invariant culture
            // before comparing.
            return source.ToLowerInvariant() == target.ToLowerInvariant();
        }

        public static String StringReplace(this String source, String oldValue, String newValue)
        {
            return source.Replace(oldValue, newValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Convert T into String
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String ConvertToString<T>(this T value)
        {
            // A null value gives an empty string.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static String ToDateTimeString(this DateTime value, String formatString)
        {
            return value.ToString(formatString, CultureInfo.InvariantCulture);
        }

        public static String DecimalToString(String formatString, decimal value)
        {
            return value.ToString(formatString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Format String Content
        /// </summary>
        /// <typeparam name="TType"></typeparam>
        /// <param name="formatString"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String Format<TType>(this String formatString, TType value)
        {
            // The invariant culture keeps '.' as the decimal separator whatever the device locale.
            return string.Format(CultureInfo.InvariantCulture, formatString, value);
        }

        public static String Format<TType1, TType2>(this String formatString, TType1 value1, TType2 value2)
        {
            return string.Format(CultureInfo.InvariantCulture, formatString, value1, value2);
        }

        /// <summary>
        /// Not an extension method, so it is called as a plain static method.
        /// </summary>
        public static String Format<TType1, TType2, TType3>(String formatString, TType1 value1, TType2 value2, TType3 value3)
        {
            return string.Format(CultureInfo.InvariantCulture, formatString, value1, value2, value3);
        }

        public static String FormatSubstring<TType1, TType2>(this TType1 source, TType2 value)
        {
            var original = ConvertToString(source);
            // Integer division splits at the midpoint, and an odd length puts the extra character
            // in the second half: "abcde" becomes "ab" and "cde".
            var index = original.Length / 2;
            var originalSpring = new String[] { original.Substring(0, index), original.Substring(index) };
            // Returns the two halves with LocalUser.PersonID inserted between them, for example
            // "ab", then the ID, then "cde".
            return Format("{0}{1}{2}", originalSpring[0], AppSettings.LocalUser.PersonID, originalSpring[1]);
        }
    }
}
