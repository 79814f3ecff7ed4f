/*
 * Asks the server to set up a character. The constructor stores the id and sends a setupplayer
 * command at once, blocking until the reply arrives, and then opens the update socket.
 */
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using UnityEngine;

public class SetupPlayer
{
	private long characterId;
	private TcpClient client;
	private SSLWriter commandWriter;
	Dictionary<string, object> responseDict;

	public SetupPlayer(long characterId)
	{
		this.characterId = characterId;
		client = Communicator.current.secureClient;
		// Process runs inside the constructor, so building the object is what sends the command.
		Process();
	}

	void Process()
	{
		Dictionary<string, object> jsonDict = new Dictionary<string, object>();
		jsonDict.Add("command", "setupplayer");
		jsonDict.Add("characterId", characterId);
		
		string serializedJSON = MiniJSON.Json.Serialize(jsonDict);

		Debug.Log("SetupPlayer->Process: Sending command: " + serializedJSON);

		try
		{
			// WriteAndRead waits for the server's reply; the update socket is opened only after
			// that reply, and if the exchange throws it is not opened at all.
			string result = CommandComm.WriteAndRead(serializedJSON);
			Debug.Log("SetupPlayer.Process received complete status from server: " + result);
			SocketLogin.OpenUpdateSocket();
		}
		catch (Exception ex)
		{
			// Failures are only logged, so the caller sees no error and continues with loading.
			Debug.LogError("SetupPlayer.Process Exception: " + ex);
		}
	}

	public Dictionary<string, object> Get()
	{
		return responseDict;
	}
}
