using System.Collections.Generic;

/// <summary>
/// The player's progress, with a new player's values; nothing is saved between runs.
/// </summary>
public static class PlayerProfile
{
    public static int money;
    public static int skillPoint = 2;
    public static int meleeDamageLevel;
    public static int rangeDamageLevel;
    public static int regenerationLevel;
    public static int arrmor;
    public static int maxHP = 100;
    /// <summary>Bit n is set when the car with shop ID 100 + n is owned.</summary>
    public static int haveCarMask;
    /// <summary>Boxed long counts, one for each ammo slot (shop IDs 0 to 3, as the bullet models).</summary>
    public static List<object> ammoArray = new List<object> { 0L, 0L, 0L, 0L };
}
