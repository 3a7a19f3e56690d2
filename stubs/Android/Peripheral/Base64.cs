// Stand-in for the Android platform (Mono.Android): Android.Util.Base64 on System.Convert.
using System;
using System.Text;

namespace Android.Util
{
    [Flags]
    public enum Base64Flags
    {
        Default = 0,
        NoWrap = 2
    }

    public static class Base64
    {
        /// <summary>
        /// Without NoWrap, Android ends every line of at most 76 characters (the last one too) with '\n'.
        /// </summary>
        public static string EncodeToString(byte[] input, Base64Flags flags)
        {
            string text = Convert.ToBase64String(input);
            if ((flags & Base64Flags.NoWrap) != 0)
            {
                return text;
            }
            var wrapped = new StringBuilder(text.Length + text.Length / 76 + 1);
            for (int i = 0; i < text.Length; i += 76)
            {
                wrapped.Append(text, i, Math.Min(76, text.Length - i)).Append('\n');
            }
            return wrapped.ToString();
        }
    }
}
