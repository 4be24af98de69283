using System.IO;

namespace Dratelor.AutoSearch.Common
{
    public class Crc32Helper
    {
        private static readonly uint[] table = CreateTable();

        private static uint[] CreateTable()
        {
            var t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var c = i;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                t[i] = c;
            }
            return t;
        }

        /// <summary>
        /// 文件的 CRC-32，文件不存在时为 0
        /// </summary>
        public static long GetCrc(string path)
        {
            if (!File.Exists(path))
            {
                return 0;
            }
            uint crc = 0xFFFFFFFF;
            foreach (var b in File.ReadAllBytes(path))
            {
                crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFF;
        }
    }
}
