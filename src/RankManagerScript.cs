/*
 * Keeps a persisted table of top campaigns. setupRanks seeds it once with five preset entries,
 * setRank inserts the current campaign at the first entry it beats, and currentRecord reports
 * where that would be. All reading and saving goes through GamePersistenceScript, and the ordering
 * comes from CampaignScript's > operator.
 */
using UnityEngine;
using System;

/// <summary>
/// Esta Classe tem o objetivo de fazer possivel a salvaguarda de ranking. --- *Progress
/// Relembrado que ranking não equivale a score!
/// </summary>
public class RankManagerScript : MonoBehaviour
{
    public static int rankToHighLight = 0;

    //setup the rankings of the game
    public static void setupRanks()
    {
        // Runs only while the first-setup flag is unset; the flag is set after saving, so the
        // defaults are written once.
        if (!GamePersistenceScript.hasFirstSetupRank())
        {
            Debug.Log("Setup campaign");
            CampaignScript[] topCampaign = new CampaignScript[CampaignScript.TOP_CAMPAIGN_COUNT];
            CampaignScript bufferCampaign = null;
            bufferCampaign = new CampaignScript(1, "WAL", 1);
            bufferCampaign.setStageSession(new CampaignSessionScript(1, 150, 50, 5, true, true, false));
            topCampaign[0] = bufferCampaign;

            bufferCampaign = new CampaignScript(2, "SID", 1);
            bufferCampaign.setStageSession(new CampaignSessionScript(1, 150, 20, 4, true, false, false));
            topCampaign[1] = bufferCampaign;

            bufferCampaign = new CampaignScript(3, "JOE", 1);
            bufferCampaign.setStageSession(new CampaignSessionScript(1, 120, 15, 4, false, false, false));
            topCampaign[2] = bufferCampaign;

            bufferCampaign = new CampaignScript(4, "SAM", 1);
            bufferCampaign.setStageSession(new CampaignSessionScript(1, 100, 10, 3, false, false, false));
            topCampaign[3] = bufferCampaign;

            bufferCampaign = new CampaignScript(5, "NNS", 1);
            bufferCampaign.setStageSession(new CampaignSessionScript(1, 70, 5, 2, false, false, false));
            topCampaign[4] = bufferCampaign;

            GamePersistenceScript.saveAllCampaigns(topCampaign);
            GamePersistenceScript.setFirstSetupRank();
        }
    }

    public static void setRank(string name)
    {
        CampaignScript currentCampaign = GamePersistenceScript.getCurrentCampaign();
        CampaignScript[] topCampaigns = GamePersistenceScript.getTopCampaigns();
        currentCampaign.nickname = name;
        for (int i = 0; i < topCampaigns.Length; i++)
        {
            // The table is walked from the top, so the campaign goes to the highest slot it beats.
            // If it beats none, the table is saved unchanged.
            if (currentCampaign > topCampaigns[i])
            {
                // The newcomer takes the displaced entry's record number.
                currentCampaign.record = topCampaigns[i].record;

                //Moving up
                int upLadder = topCampaigns.Length - 1;
                // Entries from slot i down shift one place and get 1-based records for their new
                // slots, and the last entry drops off. With five entries and a win at index 2:
                // index 3 moves to 4 with record 5, index 2 moves to 3 with record 4, and the
                // newcomer takes index 2.
                for (int j = upLadder; j > i; j--)
                {
                    CampaignScript c = topCampaigns[j - 1];
                    c.record = j + 1;
                    topCampaigns[j] = c;
                }
                topCampaigns[i] = currentCampaign;
                break;
            }
        }
        GamePersistenceScript.saveAllCampaigns(topCampaigns);
    }

    /// <summary>
    /// Defaults to -1 if not found
    /// </summary>
    /// <returns>The current position on the ranking-</returns>
    public static int currentRecord()
    {
        CampaignScript currentCampaign = GamePersistenceScript.getCurrentCampaign();
        CampaignScript[] topCampaigns = GamePersistenceScript.getTopCampaigns();
        for (int i = 0; i < topCampaigns.Length; i++)
        {
            if (currentCampaign > topCampaigns[i])
            {
                // A 0-based index, unlike the 1-based record numbers set by setRank.
                return i;
            }
        }
        return -1;
    }
}
