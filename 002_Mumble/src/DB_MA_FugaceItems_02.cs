/*
 * Switch of the spell master's keys: while spells__actifs is true the removables keys (DB_Removables)
 * work; the options menu (InterfaceMenuController.activer_spellkeys) turns it off and on.
 */
public static class DB_MA_FugaceItems_02
{
    public static bool spells__actifs = true;
}
