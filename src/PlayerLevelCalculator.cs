/*
 * Maps a total experience count to a level and the experience left over within it, where finishing
 * level n costs 50 times n squared.
 */
using UnityEngine;

public class PlayerLevelCalculator
{

    private const float FIRST_LEVEL_XP = 50;
    private const float RATIO = 2.0f;

    public static int GetMaxXpOfLevel(int level)
    {
        return (int)(FIRST_LEVEL_XP*Mathf.Pow(level, RATIO));
    }

    public static int GetCurrentLevel(int xp)
    {
        int level = 1;
        int sum = 0;
        // Example: 300 xp uses up 50, then 200, and cannot cover the 450 for level 3, so the level
        // is 3 and GetCurrentXp gives 50; under 50 xp stays at level 1.
        while (GetMaxXpOfLevel(level) + sum <= xp)
        {
            sum += GetMaxXpOfLevel(level);
            level++;
        }
        return level;
    }

    public static int GetCurrentXp(int xp)
    {
        int level = 1;
        int sum = 0;
        while (GetMaxXpOfLevel(level) + sum <= xp)
        {
            sum += GetMaxXpOfLevel(level);
            level++;
        }
        return xp - sum;
    }
}
