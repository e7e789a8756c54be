/*
 * Holds the string keys of the touch, bomb and miner-click commands as constants.
 */
using BFF;
using ClassicSRIA;
using UnityEngine;
using UnityEngine.UI;

public class GameCommand
{
    public const string TOUCH = "cmd.touch";
    public const string BOMB = "cmd.bomb";
    public const string MINER_CLICK = "cmd.miner_click";
}
