using System.Net.Security;
using System.Text;
using System;
using System.Net.Sockets;
using System.Security.Authentication;
using MiniJSON;
using UnityEngine;

public class SSLReader
{
    private SslStream sslStream;

    public SSLReader(SslStream sslStream)
    {
        this.sslStream = sslStream;
    }

    /// <summary>
    /// Reads until the "&lt;EOF&gt;" marker appears or the stream reports zero bytes, then returns
    /// the text before the last marker.
    /// </summary>
    public string ReadLine()
    {
        try
        {
            var buffer = new byte[2048];
            StringBuilder messageData = new StringBuilder();
            int bytes = -1;
            do
            {
                // Read the client's request.
                bytes = sslStream.Read(buffer, 0, buffer.Length);
                // A new decoder per chunk drops any partial UTF-8 sequence split across two reads.
                Decoder decoder = Encoding.UTF8.GetDecoder();
                char[] chars = new char[decoder.GetCharCount(buffer, 0, bytes)];
                decoder.GetChars(buffer, 0, bytes, chars, 0);
                messageData.Append(chars);
            } while (messageData.ToString().IndexOf("<EOF>") == -1 && bytes != 0);

            string newString = messageData.ToString();
            if (newString == "" || newString == null)
            {
                return newString;
            }

            // Trim away the <EOF> tag
            newString = newString.Substring(0, newString.LastIndexOf("<EOF>"));

            return newString;
        }
        catch (Exception e)
        {
            Debug.LogWarning("SSLReader.ReadLine Exception: " + e);
        }

        return "";
    }
}
