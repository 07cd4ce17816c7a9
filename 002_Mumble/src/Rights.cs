/*
 * Codes allowed per level code: personal spells 141 aura, 142 wings, 150 ray, 151 shuttle, 152
 * robot, 153/154 unicorns, and removables 90 to 99. GM "111111" has all; ray, robot and removables
 * are GM only, as in the menus; registered ("01Reg"), Alpha "001" and Lambda "123456" have the
 * others; no level code ("") has aura, wings, shuttle and unicorns, as the menus offer them to all.
 */
public static class Rights
{
    public static string[] spellArrayGM = { "141", "142", "150", "151", "152", "153", "154", "90", "91", "92", "93", "94", "95", "96", "97", "98", "99" };
    public static string[] spellArrayRC = { "141", "142", "151", "153", "154" };
    public static string[] spellArrayAlpha = { "141", "142", "151", "153", "154" };
    public static string[] spellArrayLambda = { "141", "142", "151", "153", "154" };
    public static string[] spellArrayZero = { "141", "142", "151", "153", "154" };
}
