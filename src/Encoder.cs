using System;
using System.Text;

namespace EasyEval
{
    /// <summary>
    /// How names and texts are stored in the template file: as UTF-8 byte arrays.
    /// </summary>
    public static class Encoder
    {
        public static byte[] EncodeString(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }

        public static string DecodeString(byte[] value)
        {
            return Encoding.UTF8.GetString(value);
        }
    }
}
