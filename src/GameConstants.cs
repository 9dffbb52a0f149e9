/*
 * Shared constants for game type keys, their display labels, and float timing values.
 */
using System.Collections.Generic;
public class GameConstants
{
    public const string DEFAULT_NAME = "PLAYER 1";
    public const string GAME_TYPE_DEFAULT = "instant";
    public const string GAME_TYPE_INSTANT = "instant";
    public const string GAME_TYPE_OFFLINE = "offline";

    /// <summary>
    /// Maps each game type key to its display label; GAME_TYPE_DEFAULT uses the instant key, so it
    /// resolves to "Regular".
    /// </summary>
    public static readonly Dictionary<string, string> GAME_TYPE_NAMES = new Dictionary<string, string>
    {
        { GAME_TYPE_INSTANT, "Regular" },
        { GAME_TYPE_OFFLINE, "Offline" },
    };

    /// <summary>
    /// Durations below are plain float values, with no unit fixed by this class.
    /// </summary>
    public const float GAME_SELECT_SEAT = 15.0f;

    //Playing cards durations
    public const float DELAY_COLLECTING_BOOT_AMT = 0.5f;
    public const float DEALING_CARDS_DELAY = 2.0f;
    public const float SIDESHOW_ANIM_DELAY = 2.0f;
    public const float WIN_ANIM_DELAY = 3.0f;
}
