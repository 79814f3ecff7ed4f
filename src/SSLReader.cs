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
    private string pending = "";

    public SSLReader(SslStream sslStream)
    {
        this.sslStream = sslStream;
    }

    /// <summary>
    /// Reads until the "&lt;EOF&gt;" marker appears or the stream reports zero bytes, then returns
    /// the text before the first marker. Text after that marker is kept for the next call.
    /// </summary>
    public string ReadLine()
    {
        try
        {
            var buffer = new byte[2048];
            StringBuilder messageData = new StringBuilder(pending);
            pending = "";
            int bytes = -1;
            while (messageData.ToString().IndexOf("<EOF>") == -1 && bytes != 0)
            {
                // Read the client's request.
                bytes = sslStream.Read(buffer, 0, buffer.Length);
                // A new decoder per chunk drops any partial UTF-8 sequence split across two reads.
                Decoder decoder = Encoding.UTF8.GetDecoder();
                char[] chars = new char[decoder.GetCharCount(buffer, 0, bytes)];
                decoder.GetChars(buffer, 0, bytes, chars, 0);
                messageData.Append(chars);
            }

            string newString = messageData.ToString();
            if (newString == "" || newString == null)
            {
                return newString;
            }

            // Trim away the <EOF> tag
            int end = newString.IndexOf("<EOF>");
            pending = end == -1 ? "" : newString.Substring(end + "<EOF>".Length);
            newString = newString.Substring(0, end);

            return newString;
        }
        catch (Exception e)
        {
            Debug.LogWarning("SSLReader.ReadLine Exception: " + e);
        }

        return "";
    }
}
