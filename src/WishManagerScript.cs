/*
 * Decides when collected origami earn a wish and grants its reward. Each method reads a fresh
 * GamePersistenceScript. Both grant methods store the origami count at that moment as
 * lastOrigamiWishCount and save, which moves the thresholds hasEarnWish checks.
 */
using UnityEngine;


public class WishManagerScript
{
    public static bool hasEarnWish()
    {
        var gps = new GamePersistenceScript();
        int origamiC = gps.origamiCount;
        int lastOrigamiC = gps.lastOrigamiWishCount;
        
        // Below 1000 at the last wish, a wish is due on crossing 250, 500 or 1000; e.g. last 300
        // and now 520 crosses 500. From 1000 on, another 1000 must be collected since the last
        // wish.
        if (lastOrigamiC < 1000)
        {
            if (origamiC >= 1000)
                return true;
            else if (lastOrigamiC < 500 && origamiC >= 500)
                return true;
            else if (lastOrigamiC < 250 && origamiC >= 250)
                return true;
        }
        else
        {
            int remaining = origamiC - lastOrigamiC;
            if (remaining >= 1000)
                return true;
        }
        return false;
    }

    public static void addExtraLife()
    {
        var gps = new GamePersistenceScript();
        gps.extraLifes++;
        gps.lastOrigamiWishCount = gps.origamiCount;
        gps.saveAll();

        // Achievements unlock only when the count lands exactly on 5, 7 or 10.
        switch(gps.extraLifes){
            case 5:
                SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_27");
                break;
            case 7:
                SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_28");
                break;
            case 10:
                SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_29");
                break;
        }
    }

    public static void addExtraHeart()
    {
        var gps = new GamePersistenceScript();
        gps.extraHearts++;
        gps.lastOrigamiWishCount = gps.origamiCount;
        gps.saveAll();


        // Extra hearts use the same three achievement ids as extra lives, at the same counts.
        switch (gps.extraHearts)
        {
            case 5:
                SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_27");
                break;
            case 7:
                SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_28");
                break;
            case 10:
                SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_29");
                break;
        }
    }
}
