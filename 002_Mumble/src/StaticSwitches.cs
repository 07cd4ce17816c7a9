// Session-wide values shared by the scripts: who the player is and how it moves.
public static class StaticSwitches
{
    public static string avatarName = string.Empty;
    public static string avatarType = string.Empty;
    public static string avatarGenre = string.Empty;
    public static string levelCode = string.Empty;
    public static string Zone = string.Empty;
    public static string langue = string.Empty;
    public static int sfs_id;

    public static bool multiscene_on;
    public static bool LinkedToRobot;
    public static bool LinkedToUnicorn;
    public static bool LinkedToVessel;
    public static bool walking;
    public static bool swimming;
    public static bool hitWebScreen;
}
