using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity save instances of this plain data holder inside components and show them
/// in the Inspector.
/// </summary>
[Serializable]
public class ButtonElements
{
    /// <summary>
    /// One texture per ball-button look; nothing here chooses between them.
    /// </summary>
    public Texture2D BallLockedTexture;
    public Texture2D BallEnabledTexture;
    public Texture2D BallActivatedTexture;
    public GUIItemButton BallButton;
    public GUITexture BallTexture;
    public BALLSTATE _eBALLSTATE;
    public int CoinsNeededToUnlockBall;
    public int NumberOfBalls;
    public int BallsToBeAdded;
    public GameObject LockImage;
    public GameObject GlowOutLine;
    public GUIText BallNumberText;
    public string PlayerPrefForStoring;
}
