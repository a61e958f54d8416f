/*
 * Holds one campaign stage's result, keyed by index: score, bonuses, best combo and three medal
 * flags. It can be built empty, from explicit values, or from a finished GameSessionScript.
 * Results are ranked by medal count first and then by total score.
 */
using UnityEngine;

public class CampaignSessionScript
{
	public int index;
	public int score = 0;
	public int bonuses = 0;
	public int maxCombo = 0;
	public bool scoreMedal = false;
	public bool comboMedal = false;
	public bool masterMedal = false;

	/// <summary>
	/// Only the index is set; the other fields keep their initializers, giving zero scores and no
	/// medals.
	/// </summary>
	public CampaignSessionScript(int index)
	{
        this.index = index;
	}

    public CampaignSessionScript(int index, int score, int bonuses, int maxCombo, bool scoreMedal, bool comboMedal, bool masterMedal)
    {
        this.score = score;
        this.bonuses = bonuses;
        this.maxCombo = maxCombo;
        this.scoreMedal = scoreMedal;
        this.comboMedal = comboMedal;
        this.masterMedal = masterMedal;
        this.index = index;
    }

    /// <summary>
    /// Maps the session's enemyCounts into score and its bonusCounts into bonuses.
    /// </summary>
    public CampaignSessionScript(GameSessionScript session, int index) : this(   index,
                                                                                session.enemyCounts,
                                                                                session.bonusCounts,
                                                                                session.maxCombo,
                                                                                session.hasScoreMedal,
                                                                                session.hasComboMedal,
                                                                                session.hasMasterMedal)
    {

    }

    /// <summary>
    /// Sum of score and bonuses, e.g. score 120 with bonuses 30 gives 150.
    /// </summary>
    public int totalScore
    {
        get
        {
            return this.score + bonuses;
        }
    }

    /// <summary>
    /// Counts the medal flags that are true, from 0 to 3.
    /// </summary>
    public int getTotalMedalsCount()
    {
        int t = 0;
        t += this.scoreMedal ? 1 : 0;
        t += this.comboMedal ? 1 : 0;
        t += this.masterMedal ? 1 : 0;

        return t;
    }

    /// <summary>
    /// More medals wins outright, and only an equal medal count falls back to total score. Equal
    /// medals and equal totals return false. Example: a with 2 medals and 100 points beats b with 1
    /// medal and 500 points.
    /// </summary>
    public static bool isMoreThan(CampaignSessionScript a, CampaignSessionScript b)
    {
        if(a.getTotalMedalsCount() > b.getTotalMedalsCount())
        {
            return true;
        }
        else if(a.getTotalMedalsCount() == b.getTotalMedalsCount())
        {
            if(a.totalScore > b.totalScore)
            {
                return true;
            }
        }

        return false;
    }

    public static bool operator > (CampaignSessionScript a, CampaignSessionScript b)  
    {
        return CampaignSessionScript.isMoreThan(a, b);
    }

    /// <summary>
    /// Defined as the negation of isMoreThan, so two results with equal medals and equal totals
    /// give a &lt; b true and a &gt; b false.
    /// </summary>
    public static bool operator < (CampaignSessionScript a, CampaignSessionScript b)
    {
        return !CampaignSessionScript.isMoreThan(a, b);
    }
}
