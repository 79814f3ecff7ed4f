/*
 * Wraps the shared secure client's stream in a line reader and an auto-flushing writer, then logs
 * each line it reads.
 */
using System;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

public class CommTest {
    private string characterId;
    private TcpClient client;
    private StreamWriter sw;
    private StreamReader sr;

    public CommTest() {
        Debug.Log("CommTest Running");
        client = Communicator.current.secureClient;
        try {
            Stream stream = client.GetStream();
            sr = new StreamReader(stream);
            sw = new StreamWriter(stream);
            sw.AutoFlush = true;
        } catch (Exception e) {
            Debug.Log("CommTest->Listen Exception: " + e);
        }
    }
    
    /// <summary>
    /// Never returns, so it blocks its calling thread. It needs the constructor to have set sr;
    /// otherwise every pass logs an exception and the loop keeps going.
    /// </summary>
    public void listen() {
        while (true) {
            try {
                String testLine = sr.ReadLine();
                Debug.Log("CommTest Received: " + testLine);
            }
            catch (Exception e) {
                Debug.Log("CommTest->Listen->WhileTrue Exception: " + e);
            }
        }
    }

}
