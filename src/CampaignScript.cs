/*
 * Holds one player's campaign: a nickname, the furthest stage reached, a record value and one
 * session for each of eight stages. Sessions are addressed by a 1-based stage index and stored at
 * index - 1. The totals loop over all eight sessions. Two campaigns are ranked first by total
 * medals and then by total score, through isMoreThan and the > and < operators.
 */
using UnityEngine;

public class CampaignScript
{
	/// <summary>
	/// Never assigned, so it keeps the int default of 0.
	/// </summary>
	public static readonly int DEFAULT_CAMPAIGN_RECORD;
    public static readonly int NUMBER_OF_STAGE = 8;
	public static readonly int TOP_CAMPAIGN_COUNT = 5;

    public string nickname;
    public int reachedStageIdx;

    private CampaignSessionScript[] sessions;

    public int record;

    public CampaignScript()
    {
        record = DEFAULT_CAMPAIGN_RECORD;
        // Every slot gets a fresh session numbered 1 to 8, so the totals meet a null slot only if
        // one is stored through setStageSession.
        sessions = new CampaignSessionScript[NUMBER_OF_STAGE];
        for (int i = 0; i < NUMBER_OF_STAGE; i++)
        {
            sessions[i] = new CampaignSessionScript(i + 1);
        }
    }

    /// <summary>
    /// Runs the parameterless constructor first, so the sessions array is built before these fields
    /// are set.
    /// </summary>
    public CampaignScript(int record, string name, int reachedStageIdx) : this()
    {
        this.record = record;
        nickname = name;
        this.reachedStageIdx = reachedStageIdx;
    }

    public CampaignScript(int record) : this(record, string.Empty, 0)
    {
    }

    public void setStageSession(CampaignSessionScript session)
    {
        // The session's own 1-based index decides which slot it replaces.
        setStageSession(session, session.index);
    }

    public void setStageSession(CampaignSessionScript session, int index)
    {
        // Valid indices are 1 to NUMBER_OF_STAGE; an index such as 0 or 9 is logged and ignored.
        if (index <= 0 || index > NUMBER_OF_STAGE)
        {
            Debug.LogError("Invalid stage index: " + index);
            return;
        }
        sessions[index - 1] = session;
    }

    public CampaignSessionScript getStageSection(int index)
    {
        if (index <= 0 || index > NUMBER_OF_STAGE)
        {
            Debug.LogError("Invalid stage index: " + index);
            return null;
        }
        return sessions[index - 1];
    }

    public int getTotalMedalsCount()
    {
        int count = 0;

        for (int i = 0; i < NUMBER_OF_STAGE; i++)
        {
            count += sessions[i].getTotalMedalsCount();
        }
        return count;
    }

    public int getTotalScore()
    {
        int count = 0;

        for (int i = 0; i < NUMBER_OF_STAGE; i++)
        {
            count += sessions[i].totalScore;
        }
        return count;
    }

    public static bool isMoreThan(CampaignScript a, CampaignScript b)
    {
        if(a.getTotalMedalsCount() > b.getTotalMedalsCount())
        {
            return true;
        }
        else if(a.getTotalMedalsCount() == b.getTotalMedalsCount())
        {
            // A tie in medals is broken by score; equal medals and equal scores give false.
            return a.getTotalScore() > b.getTotalScore();
        }

        return false;
    }

    public static bool operator >(CampaignScript a, CampaignScript b)
    {
        return CampaignScript.isMoreThan(a, b);
    }

    public static bool operator <(CampaignScript a, CampaignScript b)
    {
        // Defined as the negation of isMoreThan, so for two campaigns with equal medals and equal
        // score, a < b is true while a > b is false.
        return !CampaignScript.isMoreThan(a, b);
    }

    public int getTotalScoreMedals()
    {
        int count = 0;
        for (int i = 0; i < NUMBER_OF_STAGE; i++ )
        {
            // Each stage adds at most one, so the result lies between 0 and 8.
            count += sessions[i].scoreMedal ? 1 : 0;
        }
        return count;
    }

    public int getTotalComboMedals()
    {
        int count = 0;
        for (int i = 0; i < NUMBER_OF_STAGE; i++)
        {
            count += sessions[i].comboMedal ? 1 : 0;
        }
        return count;
    }

    public int getTotalMasterMedals()
    {
        int count = 0;
        for (int i = 0; i < NUMBER_OF_STAGE; i++)
        {
            count += sessions[i].masterMedal ? 1 : 0;
        }
        return count;
    }
}
