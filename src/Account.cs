/*
 * Static, process-wide fields hold a username, password, two flags and a character ID.
 */
using UnityEngine;

public class Account
{
    public static string username;
    public static string password;
    public static bool storedPassword;
    public static bool returnStored;
    public static long currentCharacterID;
}
