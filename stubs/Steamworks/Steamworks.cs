// Stands in for Steamworks.NET (the Steam Deck on-screen keyboard calls), with no Steam client behind it.
using System;

namespace Steamworks
{
    public enum EGamepadTextInputMode
    {
        k_EGamepadTextInputModeNormal = 0,
        k_EGamepadTextInputModePassword = 1
    }

    public enum EGamepadTextInputLineMode
    {
        k_EGamepadTextInputLineModeSingleLine = 0
    }

    /// <summary>Sent when the gamepad keyboard closes: whether text was submitted, and its length.</summary>
    public struct GamepadTextInputDismissed_t
    {
        public bool m_bSubmitted;
        public uint m_unSubmittedText;
    }

    public static class SteamUtils
    {
        public static bool IsSteamRunningOnSteamDeck()
        {
            return false;
        }

        /// <summary>No Steam overlay here, so the keyboard is never shown.</summary>
        public static bool ShowGamepadTextInput(EGamepadTextInputMode inputMode, EGamepadTextInputLineMode lineInputMode, string description, uint charMax, string existingText)
        {
            return false;
        }

        /// <summary>No keyboard was shown, so there is no text to fetch.</summary>
        public static bool GetEnteredGamepadTextInput(out string text, uint textLength)
        {
            text = string.Empty;
            return false;
        }
    }

    /// <summary>Keeps the handler for a Steam callback of type T until disposed; nothing here raises one.</summary>
    public sealed class Callback<T> : IDisposable where T : struct
    {
        Action<T> handler;

        Callback(Action<T> handler)
        {
            this.handler = handler;
        }

        public static Callback<T> Create(Action<T> handler)
        {
            return new Callback<T>(handler);
        }

        public void Dispose()
        {
            handler = null;
        }
    }
}
