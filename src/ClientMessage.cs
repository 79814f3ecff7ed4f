/*
 * Builds one displayable message from a dictionary of short keys, setting the field that matches
 * each key it recognises and ignoring any other key, so fields for absent keys keep their
 * defaults.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ClientMessage
{
	public enum MessageType {
		alertMessage = 1, flyAwayMessage = 2, slideInMessage = 3
	}
	public enum MessageSubType {
		info = 1, error = 2, questType = 3, buy = 4, sell = 5, righteous = 6, nefarious = 7, action = 8, order = 9, levelUp = 10, treasure = 11, gold = 12, 
		adari = 13, gib = 14, jemani = 15, federal = 16, thomani = 17, lii = 18, item = 19, questProgress = 20
	}

	public string text;
	public int type;
	public int subType;
	public long fromInhabitantID;
	public int fromInhabitantType;
	public bool isBlock;
	/// <summary>
	/// Without a "c" key the colour stays black, and without "ti" the title stays empty.
	/// </summary>
	public Color color = Color.black;
	public string title = "";

	public ClientMessage(Dictionary<string, object> messageDict){
		foreach (KeyValuePair<string, object> keyValue in messageDict)
		{
			switch (keyValue.Key)
			{
				case "t":
					// Numbers arrive boxed as long, so they are unboxed to long before narrowing.
					// A direct int cast of a boxed long would throw InvalidCastException.
					type = (int)(long)keyValue.Value;
					break;
				case "st":
					subType = (int)(long)keyValue.Value;
					break;
				case "ti":
					title = (string)keyValue.Value;
					break;
				case "m":
					text = (string)keyValue.Value;
					break;
				case "inht":
					fromInhabitantType = (int)(long)keyValue.Value;
					break;
				case "inhid":
					fromInhabitantID = (long)messageDict["inhid"];
					break;
				case "c":
					// Expects four comma-separated components: "1,0.5,0,1" gives red 1, green 0.5,
					// blue 0, alpha 1. Invariant culture keeps '.' as the decimal separator on
					// every device locale. Fewer than four parts throws IndexOutOfRangeException.
					string[] rgb = (keyValue.Value as string).Split(',');
					color = new Color(float.Parse(rgb[0], CultureInfo.InvariantCulture), float.Parse(rgb[1], CultureInfo.InvariantCulture), float.Parse(rgb[2], CultureInfo.InvariantCulture), float.Parse(rgb[3], CultureInfo.InvariantCulture));
					break;
				case "bl":
					isBlock = (bool)messageDict["bl"];
					break;
			}
		}
	}

	/// <summary>
	/// Leaves every field at its default for callers that fill it in themselves.
	/// </summary>
	public ClientMessage(){
	}
}
