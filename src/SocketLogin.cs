using System;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SocketLogin
{
    public static string socketLoginError = "";
    public static string windsserver;
    public static int windsserverport;   // WindsServer port for secure communication
    public static int windsupdateport;   // WindsUpdate port for secure update communication
    public static string updatetoken;

    private SslStream sslStream;
    public string error;


    // **************************************************
    //  Open socket to WindsServer port
    // **************************************************
    public void OpenSecureSocket()
    {
        // The TCP connect runs outside the try, so an unreachable host throws to the caller
        // instead of loading the Servers scene.
        TcpClient client = new TcpClient(windsserver, windsserverport);
        sslStream = new SslStream(client.GetStream(), false, ValidateServerCertificate, null);

        try
        {
            // The host name passed here must match the certificate name checked in
            // ValidateServerCertificate.
            sslStream.AuthenticateAsClient(windsserver);
        }
        catch (Exception e)
        {
            Debug.Log("SocketLogin.OpenSecureSocket: EXCEPTION: " + e.Message);
            if (e.InnerException != null)
            {
                Debug.Log("SocketLogin.OpenSecureSocket: Inner exception: " + e.InnerException.Message);
            }
            Debug.Log("SocketLogin.OpenSecureSocket: Closing the connection.");
            client.Close();
            Debug.Log("SocketLogin.OpenSecureSocket: Loading servers scene");
            // On a failed handshake this returns without setting the reader and writer, so a
            // following Login call works on whatever CommandComm held before.
            SceneManager.LoadScene("Servers", LoadSceneMode.Single);
            return;
        }

        // Now that we are logged in, start the process of Sending Commands and Receiving Responses
        CommandComm.SetWriter(new SSLWriter(sslStream));
        CommandComm.SetReader(new SSLReader(sslStream));
        Communicator.current.secureClient = client;
    }

    // **************************************************
    //  Open socket to WindsUpdate port
    // **************************************************
    public static void OpenUpdateSocket()
    {
        //////////////////////////////////////////////////////////////////////
        Debug.Log("SocketLogin.OpenUpdateSocket: Opening socket to: " + windsserver + " on " + windsupdateport.ToString());
        //////////////////////////////////////////////////////////////////////
        var updateClient = new TcpClient(windsserver, windsupdateport);
        Debug.Log("SocketLogin.OpenUpdateSocket: Client connected.");
        // Same certificate callback as the command socket, so the update channel rejects the same
        // servers.
        var main = new SslStream(updateClient.GetStream(), false, ValidateServerCertificate, null);

        try
        {
            main.AuthenticateAsClient(windsserver);
        }
        catch (Exception e)
        {
            Debug.Log("SocketLogin.OpenUpdateSocket: EXCEPTION: " + e.Message);
            if (e.InnerException != null)
            {
                Debug.Log("SocketLogin.OpenUpdateSocket: Inner exception: " + e.InnerException.Message);
            }
            updateClient.Close();
            Hero.current.LogOff();
            return;
        }
        //////////////////////////////////////////////////////////////////////

        // Now that we are logged in, start the process of Sending and Receiving Updates
        Communicator.current.updateStream = main;
        // The BinaryWriter wraps the authenticated stream and is stored for later update sends.
        Communicator.current.updateWriter = new System.IO.BinaryWriter(main);
        Communicator.current.updateClient = updateClient;

        // Server is expecting a dictionary containing the character ID and our authentication token
        var dict = new Dictionary<string, object>();
        // Account.currentCharacterID must already be set by character selection before this socket
        // is opened.
        dict.Add("characterID", Account.currentCharacterID);
        dict.Add("updateToken", updatetoken);
        string uAuthDict = Json.Serialize(dict);

        // The update socket doesn't expect any responses, but apparently we need to read from the stream before the Server will start broadcasting UDP Update packets,
        // so, there is some junk data in the response and again before the popup message comes across the stream in CommunicatorUpdate. Doesn't seem to cause any problems.
        Debug.Log("SocketLogin.OpenUpdateSocket sending auth dict to update socket for character: " + Account.currentCharacterID);
        // This read must happen before updates start; the server only begins broadcasting after
        // it.
        string uAuthDictResponse = Communicator.current.UpdateSendAndReceive(uAuthDict);
        Debug.Log("SocketLogin authentication reply: " + uAuthDictResponse);

        // bool.Parse throws on anything other than "True" or "False", including an empty reply,
        // and that exception is not caught here.
        if (bool.Parse(uAuthDictResponse))
        {
            Communicator.current.StartUpdateCommunictor();
        }

        else
        {
            Debug.Log("SocketLogin authentication unsuccessful!");
            Hero.current.LogOff();
        }
    } // OpenUpdateSocket

    // **************************************************
    // This callback validates the server's certificate.
    // **************************************************
    public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // Only a certificate with no policy errors passes; any name mismatch or chain error
        // rejects the server.
        if (sslPolicyErrors == SslPolicyErrors.None)
        {
            return true;
        }

        Debug.Log("SocketLogin.OpenSocket: Certificate error: " + sslPolicyErrors);
        Debug.Log("SocketLogin.OpenSocket: Certificate error Chain Status:");
       // chain can be null when no chain was built, in which case this loop throws.
       for (int i = 0; i < chain.ChainStatus.Length; i++)
       {
            Debug.Log(chain.ChainStatus[i].Status);
       }

       // Do not allow this client to communicate with unauthenticated servers.
       return false;
    }

    // **************************************************
    //  Login auth==========
    // **************************************************
    // { "command": "authenticate",
    //   "username": "player_name",
    //   "password": "encrypted_pwd_here",                           ********* This is our encrypted password
    //   "storedPassword", "stored_password_here",                   ********* this is our PlayerPrefs stored password, the encrypted pw the server stored in the accounts file.
    //   "clientMajor": 0,
    //   "clientMinor": 2,
    //   "clientBuild": 210
    // }
    //
    // The login process is different from all other commands, we authenticate prior to creating the update socket.
    // =====================
    public bool Login()
    { 
        // Login must run after OpenSecureSocket has installed the reader and writer, and before
        // OpenUpdateSocket, which needs updatetoken.
        bool loginSuccessful = false;

        var dict = new Dictionary<string, object>();
        dict.Add("command", "authenticate");
        dict.Add("username", Account.username);
        dict.Add("password", Account.password);
        dict.Add("storedPassword", Account.storedPassword);
        // The client version reported to the server.
        dict.Add("clientMajor", Game._clientMajor);
        dict.Add("clientMinor", Game._clientMinor);
        dict.Add("clientBuild", Game._clientBuild);

        string responseStr = CommandComm.WriteAndRead(Json.Serialize(dict));

        Dictionary<string, object> responseDict = new Dictionary<string, object>();
        responseDict = Json.Deserialize(responseStr) as Dictionary<string, object>;
        // Throws if the reply is not a JSON object or lacks a boolean "login" key.
        loginSuccessful = (bool)responseDict["login"];

        if (responseDict.ContainsKey("encryptedPass") && (string)responseDict["encryptedPass"] != "")
        {
            // A non-empty "encryptedPass" replaces the stored PlayerPrefs password for future
            // logins.
            PlayerPrefs.SetString("password", (string)responseDict["encryptedPass"]);
        }

        // Success with an empty token is turned into failure, since the update socket cannot
        // authenticate without it.
        if (responseDict.ContainsKey("updateToken"))
        {
            if ((string)responseDict["updateToken"] != "")
            {
                updatetoken = (string)responseDict["updateToken"];
            }

            else
            {
                Debug.Log("SocketLogin-Login: something went wrong, we authenticated but did not reveive an updateToken");
                loginSuccessful = false;
            }
        }

        // socketLoginError is only set, never cleared, so an older error stays until another reply
        // carries one.
        if (responseDict.ContainsKey("error"))
            socketLoginError = (string)responseDict["error"];

        // either return true or false
        return loginSuccessful;
    }
}
