/*
 * Shared constants: a game identifier, a save file path, and enums for the turn phases and terrain
 * kinds.
 */
using UnityEngine;

public static class Constant
{
    public const string GAME_IDENTIFIER = "ReignsTownBuilder";
    public const string PLAYER_DATA_SAVE_PATH = "/PlayerData.dat";
    
    public enum GAME_PHASES { 
        
        EventPhase,
        ActionPhase
    }

    public enum TERRAIN_TYPES
    {
        Plains,
        Forest,
        Beach,
        Hills,
        Water,
        Mountains,
    }
}
