using System.Runtime.CompilerServices;
using System.Text;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Initial letters of Chinese text: each GB2312 character (first level) gives the initial of
    /// its reading, found from the range its code falls in; other letters and digits are kept;
    /// the result is upper case.
    /// </summary>
    public static class Pinyin
    {
        // The first GB2312 code of each initial's range, in code order; the last entry ends the table.
        private static readonly int[] RangeStarts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119,
            49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string Initials = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>Makes the code-page encodings (GB2312) available as soon as the library loads.</summary>
        [ModuleInitializer]
        internal static void RegisterEncodings()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static string GetInitials(string text, Encoding encoding)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c))
                        sb.Append(char.ToUpperInvariant(c));
                    continue;
                }
                byte[] bytes = encoding.GetBytes(c.ToString());
                if (bytes.Length != 2)
                    continue;
                int code = bytes[0] * 256 + bytes[1];
                for (int i = 0; i < Initials.Length; i++)
                {
                    if (code >= RangeStarts[i] && code < RangeStarts[i + 1])
                    {
                        sb.Append(Initials[i]);
                        break;
                    }
                }
            }
            return sb.ToString();
        }
    }
}
