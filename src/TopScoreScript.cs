/*
 * Fills up to five ranking rows with each top campaign's score, nickname and medal counts, then
 * paints the row at RankManagerScript.rankToHighLight yellow.
 */
using UnityEngine;

public class TopScoreScript : MonoBehaviour {
	public GameObject topScoreLabel;
	public GameObject[] scoresGameObject;
	public GameObject[] labelsGameObject;
	public GameObject[] medalPointsGameObject;
	public GameObject[] medalComboGameObject;
	public GameObject[] medalInvencibleGameObject;
	public GameObject[] numbersGameObject;

	void setScores()
	{
		CampaignScript[] array = GamePersistenceScript.getTopCampaigns();
		// Stops at five entries or at the end of the campaign list, so each UI array needs at
		// least as many elements as rows shown.
		for (int i = 0; i < array.Length && i < 5; i++)
		{
			CampaignScript campaignScript = array[i];
			exSpriteFont component = scoresGameObject[i].GetComponent<exSpriteFont>();
			// Pads to at least three digits, so a score of 7 shows as 007.
			component.text = string.Format("{0:000}", campaignScript.getTotalScore());
			exSpriteFont component2 = labelsGameObject[i].GetComponent<exSpriteFont>();
			component2.text = campaignScript.nickname;
			medalPointsGameObject[i].GetComponent<exSpriteFont>().text = string.Empty + campaignScript.getTotalScoreMedals();
			medalComboGameObject[i].GetComponent<exSpriteFont>().text = string.Empty + campaignScript.getTotalComboMedals();
			medalInvencibleGameObject[i].GetComponent<exSpriteFont>().text = string.Empty + campaignScript.getTotalMasterMedals();
		}
	}

	void Start()
	{
		setScores();
		highLightRank(RankManagerScript.rankToHighLight);
	}

	/// <summary>
	/// The index is used directly on the number, score and label arrays and must be within their
	/// bounds; only the top and bottom colours change.
	/// </summary>
	void highLightRank(int index)
	{
		numbersGameObject[index].GetComponent<exSpriteFont>().topColor = Color.yellow;
		numbersGameObject[index].GetComponent<exSpriteFont>().botColor = Color.yellow;
		scoresGameObject[index].GetComponent<exSpriteFont>().topColor = Color.yellow;
		scoresGameObject[index].GetComponent<exSpriteFont>().botColor = Color.yellow;
		labelsGameObject[index].GetComponent<exSpriteFont>().topColor = Color.yellow;
		labelsGameObject[index].GetComponent<exSpriteFont>().botColor = Color.yellow;
	}

	void Update()
	{
	}
}
