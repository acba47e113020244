/*
 * Declares global enums for colour codes, animation types and game status; GameStatus starts at
 * None = -1, so Playing is 0.
 */
using UnityEngine;
using System.Xml.Serialization;
using IxlaVel.Gaming.Engine.Map;

#region Enums

public enum ColorCodeName
{
	Color1, 
	Color2, 
	Color3, 
	Color4
}

#endregion

#region Enums
public enum AnimationType
{
    Fixed,
    Regular
}


public enum GameStatus
{
    None = -1,
    Playing,
    Paused,
    GameOver,
    Open
}
#endregion
