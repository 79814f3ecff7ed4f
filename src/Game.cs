using System;
using UnityEngine;

/// <summary>
/// Client version numbers, read as major.minor.build, here 0.2.210.
/// </summary>
public class Game
{

    // Version constants

    public const int _clientMajor = 0;  // MAJOR version when you make incompatible API changes,
    public const int _clientMinor = 2;  // MINOR version when you add functionality in a backwards-compatible manner, and
    public const int _clientBuild = 210; // PATCH version when you make backwards-compatible bug fixes.
    public const int _gameID = 1; // This is the game ID.
}
