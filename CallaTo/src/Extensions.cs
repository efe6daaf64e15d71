using System;
using System.IO;
using System.IO.Compression;

namespace CallaTo
{
    public static class Extensions
    {
        /// <summary>
        /// Hash over the content of the bytes (FNV-1a), so equal contents hash alike.
        /// </summary>
        public static int Hash(this byte[] data)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (byte b in data)
                {
                    hash = (hash ^ b) * 16777619;
                }
                return hash;
            }
        }

        /// <summary>
        /// Compresses the file with GZip to a file beside it (name + ".gz"). The original is left
        /// in place. Returns false when compression fails.
        /// </summary>
        public static bool Compress(this FileInfo file)
        {
            try
            {
                using (FileStream input = file.OpenRead())
                using (FileStream output = File.Create(file.FullName + ".gz"))
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    input.CopyTo(gzip);
                }
                return true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return false;
            }
        }
    }
}
