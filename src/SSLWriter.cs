using System.Net.Security;
using System.Text;
using UnityEngine;

public class SSLWriter
{
    private readonly SslStream _sslStream;
    private readonly object _streamLock = new object();

    public SSLWriter(SslStream sslStream)
    {
        _sslStream = sslStream;
    }

    // This method writes a string to the stream by converting the string to UTF-8 encoding, writing it to the SslStream, and flushing the stream.
    // The method also appends the special string "<EOF>" to the end of the message to indicate the end of the communication.
    // Lastly, the method catches any exception that may occur during the write operation and logs it as an error message.
    public void WriteLine(string s)
    {
        try
        {
            // The lock keeps the marker-terminated frames of concurrent callers from interleaving
            // on the shared stream.
            lock (_streamLock)
            {
                s += "<EOF>";
                byte[] buffer = Encoding.UTF8.GetBytes(s);
                _sslStream.Write(buffer);
                _sslStream.Flush();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("SSLWriter.WriteLine Error: " + e);
            // Any write failure forces the hero off, so callers' own catch blocks rarely see write
            // errors.
            Hero.current.ForceLogOff();
        }
    }

    public void Close()
    {
        _sslStream.Close();
    }
}
