/*
 * Turns a string into base64 text that holds a four-byte length prefix followed by GZip data, and
 * turns it back again. DecompressString expects exactly the layout that CompressString produces.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

public class StringCompressor
{
    // **************************************************
    //  Compress a string
    // **************************************************
    public static string CompressString(string text)
    {
        byte[] buffer = Encoding.UTF8.GetBytes(text);
        MemoryStream ms = new MemoryStream();

        // leaveOpen is true so that disposing the GZip stream flushes its last bytes while the
        // memory stream stays readable afterwards.
        using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
        {
            zip.Write(buffer, 0, buffer.Length);
        }

        ms.Position = 0;
        byte[] compressed = new byte[ms.Length];
        ms.Read(compressed, 0, compressed.Length);
        byte[] gzBuffer = new byte[compressed.Length + 4];
        System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
        // The first four bytes hold the uncompressed UTF-8 byte count in machine byte order; for
        // "hello" this is 5.
        System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
        return Convert.ToBase64String(gzBuffer);
    }

    // **************************************************
    //  Decompress a string
    // **************************************************
    public static string DecompressString(string compressedText)
    {
        byte[] gzBuffer = Convert.FromBase64String(compressedText);
        using (MemoryStream ms = new MemoryStream())
        {
            // The prefix sets the size of the output buffer up front, so decompression stops once
            // that many bytes are filled.
            int msgLength = BitConverter.ToInt32(gzBuffer, 0);
            ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

            byte[] buffer = new byte[msgLength];

            ms.Position = 0;
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
            {
                int offset = 0;
                int read;
                // Read can return fewer bytes than asked for, so the loop keeps reading until the
                // buffer is full or the stream ends.
                while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
                {
                    offset += read;
                }
            }

            return Encoding.UTF8.GetString(buffer);
        }
    }
}
