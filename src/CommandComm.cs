/*
 * Holds one static command channel, whose writer and reader must be set through SetWriter and
 * SetReader before any read or write.
 */
using UnityEngine;
using System.Net.Sockets;

public class CommandComm : MonoBehaviour
{
    private static readonly object _commLock = new object();
    private static SSLWriter commandWriter;
    private static SSLReader commandReader;

    public static void WriteLine(string s) {
        lock (_commLock) {
            commandWriter.WriteLine(s);
        }
    }

    /// <summary>
    /// Holding the lock across both the write and the read pairs each reply with its own request,
    /// so another thread's write cannot slip in between.
    /// </summary>
    public static string WriteAndRead(string s) {
        lock (_commLock) {
            commandWriter.WriteLine(s);
            return commandReader.ReadLine();
        }
    }

    /// <summary>
    /// Afterwards both fields are null, so calls fail until the setters run again.
    /// </summary>
    public static void End() {
        commandReader = null;
        commandWriter.Close();
        commandWriter = null;
    }

    public static void SetWriter(SSLWriter writer) {
        commandWriter = writer;
    }

    public static void SetReader(SSLReader reader) {
        commandReader = reader;
    }

    public static string ReadLine() {
        return commandReader.ReadLine();
    }
}
