/*
 * Keeps the player's progress and campaign records in the key-value store behind
 * DataGatewayScript. An instance loads every progress field when it is constructed. Callers change
 * those fields through properties or save methods; saveAll writes them all back, while the
 * narrower save methods write a single key. Stage position is kept in three indices where 0 means
 * unset, and each of the three position-save methods sets one index and zeroes the other two.
 * Campaign records and one-time flags are static and go straight to the store, keyed by a record
 * number plus a suffix. GameSessionScript holds the live counters for one stage run.
 */
using UnityEngine;

public class GamePersistenceScript {
	private int _extraHearts;
	private int _extraLifes;
	private int _origamiCount;
	private int _lastOrigamiWishCount;
	private int _lastStageIndex;
	private int _checkpointIndex;
	private int _checkpointBossIndex;
	private int _currentCreditsCount;
	private int _currentStartPowerup;
	private int _currentStagePacifism;

	/// <summary>
	/// Loaded from the default record in the constructor; saveGameSession writes into it, so it
	/// must not be null when that call is made.
	/// </summary>
	CampaignScript _currentCampaign;

	private const string EXTRA_LIFE_KEY = "EXTRA_LIFES";
	private const string EXTRA_CREDITS_KEY = "EXTRA_CREDITS";
	private const string ORIGAMI_COUNT_KEY = "ORIGAMI_COUNT";
	private const string LAST_ORIGAMI_WISH_COUNT_KEY = "LAST_ORIGAMI_COUNT";
	private const string STAGE_INDEX_KEY = "STAGE_INDEX";
	private const string CHECKPOINT_INDEX_KEY = "CHECKPOINT_INDEX";
	private const string CHECKPOINT_BOSS_INDEX_KEY = "CHECKPOINT_BOSS_INDEX";
	private const string CURRENT_CREDITS_COUNT_KEY = "CURRENT_CREDTIS_COUNT";
	private const string FIRST_RANK_SETUP_KEY = "FIRST_RANK_SETUP";
	private const string START_POWER_UP_KEY = "START_POWER_UP";
	private const string CURRENT_STAGE_PACIFISM = "CUR_STAGE_PACIFISM";
	private const string HAS_FINISHED_GAME = "HAS_FINISHED_GAME";
	private const string CURRENT_POWERUP_ACHIEVEMENT = "CUR_POWER_UP_ACHIV";
	private const string HAS_GOT_BOOMERANG = "HAS_GOT_BOOMERANG";
	private const string HAS_GOT_SHURIKEN = "HAS_GOT_SHURIKEN";
	private const string HAS_GOT_MISSILE = "HAS_GOT_MISSILE";
	private const string HAS_GOT_BOMB = "HAS_GOT_BOMB";
	private const string HAS_GOT_BLOWER = "HAS_GOT_BLOWER";
	private const string HAS_LOST_CREDIT = "HAS_LOST_CREDIT";

	private const string CURRENT_STAGE_INDEX_KEY = "CUR_STAGE_INDEX";
	private const string CURRENT_ENEMY_COUNTS_KEY = "CUR_ENEMY_COUNTS";
	private const string CURRENT_BONUS_COUNTS_KEY = "CUR_BONUS_COUNTS";
	private const string CURRENT_HASDEAD_COUNT_KEY = "CUR_HASDEAD";
	private const string CURRENT_MAX_COMBO_KEY = "CUR_MAX_COMBO";
	private const string CURRENT_SCORE_MEDAL_KEY = "CUR_SCORE_MEDAL";
	private const string CURRENT_COMBO_MEDAL_KEY = "CUR_COMBO_MEDAL";


	private const string NAME_SUFFIX = "_NAME";
	private const string REACHED_STAGE_IDX_SUFFIX = "_STAGE_IDX";
	private const string MEDALS_SUFFIX = "_MEDALS";
	private const string SCORE_SUFFIX = "_ENEMY_COUNTS";
	private const string BONUS_SUFFIX = "_BONUS_COUNTS";
	private const string MAX_COMBO_SUFFIX = "_MAX_COMBO";



	/// <summary>
	/// Stage indices start at 1; 0 marks the stage, checkpoint or boss-checkpoint slot as empty.
	/// </summary>
	private const int INVALID_STAGE_INDEX = 0;
	private const int DEFAULT_LIFE_COUNT = 3;
	private const int DEFAULT_CREDITS_COUNT = 3;
 
	/// <summary>
	/// Reads the store at once, so a new instance reflects whatever was saved last.
	/// </summary>
	public GamePersistenceScript() {
		_loadData ();
	}	

	public int extraHearts {
		get {
			return _extraHearts;
		}
		set {
			_extraHearts = value;
		}
	}

	public int extraLifes {
		get {
			return _extraLifes;
		}
		set {
			_extraLifes = value;
		}
	}

	public int origamiCount {
		get {
			return _origamiCount;
		}
		set {
			_origamiCount = value;
		}
	}

	public int lastOrigamiWishCount {
		get {
			return _lastOrigamiWishCount;
		}
		set {
			_lastOrigamiWishCount = value;
		}
	}

	public int currentCreditsCount {
		get {
			return _currentCreditsCount;
		}
		set {
			_currentCreditsCount = value;
		}
	}

	public int currentStartPowerup {
		get {
			return _currentStartPowerup;
		}
		set {
			_currentStartPowerup = value;
		}
	}

	public int currentStagePacifism {
		get {
			return _currentStagePacifism;
		}
		set {
			_currentStagePacifism = value;
		}
	}

	public void saveAll() {
		// Keys and fields pair crosswise by name: _extraHearts goes under EXTRA_LIFE_KEY and
		// _extraLifes under EXTRA_CREDITS_KEY, the same pairing _loadData uses. Change both sides
		// together, or values load into the wrong field.
		DataGatewayScript.setInt (EXTRA_LIFE_KEY, _extraHearts);
		DataGatewayScript.setInt (EXTRA_CREDITS_KEY, _extraLifes);
		DataGatewayScript.setInt (ORIGAMI_COUNT_KEY, _origamiCount);
		DataGatewayScript.setInt (LAST_ORIGAMI_WISH_COUNT_KEY, _lastOrigamiWishCount);
		DataGatewayScript.setInt (STAGE_INDEX_KEY, _lastStageIndex);
		DataGatewayScript.setInt (CHECKPOINT_INDEX_KEY, _checkpointIndex);
		DataGatewayScript.setInt (CHECKPOINT_BOSS_INDEX_KEY, _checkpointBossIndex);
		DataGatewayScript.setInt (CURRENT_CREDITS_COUNT_KEY, _currentCreditsCount);
		DataGatewayScript.setInt (START_POWER_UP_KEY, _currentStartPowerup);
		DataGatewayScript.setInt (CURRENT_STAGE_PACIFISM, _currentStagePacifism);
	}

	/// <summary>
	/// Only the store is wiped; this object's fields and _currentCampaign keep their values.
	/// </summary>
	public void clearAllData() {
		DataGatewayScript.deleteAll ();
	}

	public bool isOnStage() {
		return !(_lastStageIndex == INVALID_STAGE_INDEX);
	}

	public bool isOnCheckpoint() {
		return !(_checkpointIndex == INVALID_STAGE_INDEX);
	}

	public bool isOnBossCheckpoint() {
		return !(_checkpointBossIndex == INVALID_STAGE_INDEX);
	}

	public bool hasSavedGame() {
		return isOnStage() || isOnCheckpoint() || isOnBossCheckpoint();
	}

	public int getCheckPointStage() {
		return _checkpointIndex;
	}

	/// <summary>
	/// The priority is stage, then checkpoint, then boss checkpoint. After saveCheckpoint(4, 2) the
	/// stage index is 0 and the checkpoint is 4, so this returns 4.
	/// </summary>
	public int getLastStageIndex() {
		if (_lastStageIndex != INVALID_STAGE_INDEX) {
			return _lastStageIndex;
		} else if (_checkpointIndex != INVALID_STAGE_INDEX) {
			return _checkpointIndex;
		} else if (_checkpointBossIndex != INVALID_STAGE_INDEX) {
			return _checkpointBossIndex;
		} else {
			return INVALID_STAGE_INDEX;
		}
	}

	/// <summary>
	/// Indices 3 and 4 map to Stage_04 and Stage_03, so index order differs from scene-name order.
	/// An index of 0 or above 6 logs an error and returns an empty string.
	/// </summary>
	public string getCurrentLevelName() {
		switch (getLastStageIndex ()) {
		case 1: {
				return "Stage_01";
			}
		case 2: {
				return "Stage_02";
			}
		case 3: {
				return "Stage_04";
			}
		case 4: {
				return "Stage_03";
			}
		case 5: {
				return "Stage_05";
			}
		case 6: {
				return "Stage_06";
			}
		}
		Debug.LogError ("Invalid Stage name");
		return string.Empty;
	}

	/// <summary>
	/// Each of the three position-save methods records the credits, sets one position index and
	/// zeroes the other two, then writes every field through saveAll.
	/// </summary>
	public void saveStageProgress(int index, int currentCredits) {
		_currentCreditsCount = currentCredits;
		_lastStageIndex = index;
		_checkpointIndex = INVALID_STAGE_INDEX;
		_checkpointBossIndex = INVALID_STAGE_INDEX;
		saveAll ();
	}

	public void saveCheckpoint(int index, int currentCredits) {
		_currentCreditsCount = currentCredits;
		_lastStageIndex = INVALID_STAGE_INDEX;
		_checkpointIndex = index;
		_checkpointBossIndex = INVALID_STAGE_INDEX;
		saveAll ();
	}

	public void saveBossCheckpoint(int index, int currentCredits) {
		_currentCreditsCount = currentCredits;
		_lastStageIndex = INVALID_STAGE_INDEX;
		_checkpointIndex = INVALID_STAGE_INDEX;
		_checkpointBossIndex = index;
		saveAll ();
	}

	/// <summary>
	/// Unlike saveAll, this method and the next two write only their own key.
	/// </summary>
	public void saveCredits(int credits) {
		_currentCreditsCount = credits;
		DataGatewayScript.setInt (CURRENT_CREDITS_COUNT_KEY, _currentCreditsCount);
	}

	public void saveStartPowerUp(int powerup) {
		_currentStartPowerup = powerup;
		DataGatewayScript.setInt (START_POWER_UP_KEY, _currentStartPowerup);
	}

	public void savePacifism(int pacifism) {
		_currentStagePacifism = pacifism;
		DataGatewayScript.setInt (CURRENT_STAGE_PACIFISM, _currentStagePacifism);
	}

	/// <summary>
	/// Hearts and extra lives go back to 3 each, counters and position indices to 0, and pacifism
	/// to 1; the result is written at once.
	/// </summary>
	public void resetToDefaults() {
		_extraHearts = DEFAULT_LIFE_COUNT;
		_extraLifes = DEFAULT_CREDITS_COUNT;
		_origamiCount = 0;
		_lastOrigamiWishCount = 0;
		_lastStageIndex = INVALID_STAGE_INDEX;
		_checkpointIndex = INVALID_STAGE_INDEX;
		_checkpointBossIndex = INVALID_STAGE_INDEX;
		_currentCreditsCount = 0;
		_currentStartPowerup = 0;
		_currentStagePacifism = 1;
		saveAll ();
	}

	/// <summary>
	/// Ends the current run but keeps hearts, extra lives and origami counts. Credits refill from
	/// _extraLifes, so 3 extra lives give 3 credits.
	/// </summary>
	public void clearSession() {
		_lastStageIndex = INVALID_STAGE_INDEX;
		_checkpointIndex = INVALID_STAGE_INDEX;
		_checkpointBossIndex = INVALID_STAGE_INDEX;
		_currentCreditsCount = _extraLifes;
		_currentStagePacifism = 1;
		saveAll ();
	}

	/// <summary>
	/// Writes an empty CampaignScript, then reloads the default record, so _currentCampaign holds
	/// what the store now returns instead of the object just built.
	/// </summary>
	public void clearCampaign() {
		CampaignScript newCampaign = new CampaignScript ();
		saveCampaign (newCampaign);
		_currentCampaign = getCurrentCampaign ();
	}

	/// <summary>
	/// The session keys are single slots, so each call overwrites the previous run's values.
	/// </summary>
	public void saveGameSession(GameSessionScript session) {
		DataGatewayScript.setInt (CURRENT_STAGE_INDEX_KEY, session.currentStage);
		DataGatewayScript.setInt (CURRENT_ENEMY_COUNTS_KEY, session.enemyCounts);
		DataGatewayScript.setInt (CURRENT_BONUS_COUNTS_KEY, session.bonusCounts);
		DataGatewayScript.setInt (CURRENT_MAX_COMBO_KEY, session.maxCombo);
		DataGatewayScript.setInt (CURRENT_HASDEAD_COUNT_KEY, session.hasDead ? 1 : 0);
		DataGatewayScript.setInt (CURRENT_SCORE_MEDAL_KEY, session.scoreToMedal);
		DataGatewayScript.setInt (CURRENT_COMBO_MEDAL_KEY, session.comboToMedal);
		// These two keys are the ones saveAll writes from _currentStartPowerup and
		// _currentStagePacifism. Those fields are not updated here, so a later saveAll replaces
		// these two values.
		DataGatewayScript.setInt (START_POWER_UP_KEY, session.currentPowerUp);
		DataGatewayScript.setInt (CURRENT_STAGE_PACIFISM, session.currentPacifism);

		// The stage number comes from getLastStageIndex, not from session.currentStage, and the
		// whole default campaign is rewritten afterwards.
		_currentCampaign.setStageSession (new CampaignSessionScript (session, getLastStageIndex()));
		saveCampaign (_currentCampaign);
	}

	/// <summary>
	/// Missing keys give zeros, except pacifism, which defaults to 1 like the three-argument
	/// GameSessionScript constructor. Arguments are passed in the constructor's order, which
	/// differs from the order they are read in.
	/// </summary>
	public GameSessionScript restoreGameSession() {
		var currentStageIndex = DataGatewayScript.getInt (CURRENT_STAGE_INDEX_KEY, 0);
		var enemyCounts = DataGatewayScript.getInt (CURRENT_ENEMY_COUNTS_KEY, 0);
		var bonusCounts = DataGatewayScript.getInt (CURRENT_BONUS_COUNTS_KEY, 0);
		var maxCombo = DataGatewayScript.getInt (CURRENT_MAX_COMBO_KEY, 0);
		var hasDead = DataGatewayScript.getInt (CURRENT_HASDEAD_COUNT_KEY, 0) == 1;
		var scoreToMedal = DataGatewayScript.getInt (CURRENT_SCORE_MEDAL_KEY, 0);
		var comboToMedal = DataGatewayScript.getInt (CURRENT_COMBO_MEDAL_KEY, 0);
		var currentPowerUp = DataGatewayScript.getInt (START_POWER_UP_KEY, 0);
		var currentPacifism = DataGatewayScript.getInt (CURRENT_STAGE_PACIFISM , 1);

		return new GameSessionScript (currentStageIndex, scoreToMedal, comboToMedal, enemyCounts, 
									  bonusCounts, maxCombo, hasDead, currentPowerUp, currentPacifism);
	}

	/// <summary>
	/// Defaults when keys are absent: 3 hearts, 3 extra lives, pacifism 1, everything else 0.
	/// </summary>
	private void _loadData() {
		_extraHearts = DataGatewayScript.getInt (EXTRA_LIFE_KEY, DEFAULT_LIFE_COUNT);
		_extraLifes = DataGatewayScript.getInt (EXTRA_CREDITS_KEY, DEFAULT_CREDITS_COUNT);
		_origamiCount = DataGatewayScript.getInt (ORIGAMI_COUNT_KEY, 0);
		_lastOrigamiWishCount = DataGatewayScript.getInt (LAST_ORIGAMI_WISH_COUNT_KEY, 0);
		_lastStageIndex = DataGatewayScript.getInt (STAGE_INDEX_KEY, 0);
		_checkpointIndex = DataGatewayScript.getInt (CHECKPOINT_INDEX_KEY, 0);
		_checkpointBossIndex = DataGatewayScript.getInt (CHECKPOINT_BOSS_INDEX_KEY, 0);
		_currentCreditsCount = DataGatewayScript.getInt (CURRENT_CREDITS_COUNT_KEY, 0);
		_currentStartPowerup = DataGatewayScript.getInt (START_POWER_UP_KEY, 0);
		_currentStagePacifism = DataGatewayScript.getInt (CURRENT_STAGE_PACIFISM, 1);

		_currentCampaign = getCurrentCampaign ();
	}

	/// <summary>
	/// Keys are built as the record plus a suffix; for record 2 and stage 3 the score lands under
	/// "2_3_ENEMY_COUNTS". Stages run from 1 to NUMBER_OF_STAGE inclusive.
	/// </summary>
	public static void saveCampaign(CampaignScript campaign) {
		var record = campaign.record;
		DataGatewayScript.setInt (record + REACHED_STAGE_IDX_SUFFIX, campaign.reachedStageIdx);
		DataGatewayScript.setString (record + NAME_SUFFIX, campaign.nickname);

		for(int stageIdx = 1; stageIdx <= CampaignScript.NUMBER_OF_STAGE; ++stageIdx) {
			var session = campaign.getStageSection (stageIdx);

			// Medals are stored as three '0'/'1' characters in score, combo, master order, the
			// same order getCampaign reads them back in.
			var medals = new char[3] { session.scoreMedal   ? '1' : '0', 
									   session.comboMedal   ? '1' : '0', 
									   session.masterMedal  ? '1' : '0'};

			DataGatewayScript.setInt (record + "_" + stageIdx + SCORE_SUFFIX, session.score);
			DataGatewayScript.setInt (record + "_" + stageIdx + BONUS_SUFFIX, session.bonuses);
			DataGatewayScript.setInt (record + "_" + stageIdx + MAX_COMBO_SUFFIX, session.maxCombo);
			DataGatewayScript.setString (record + "_" + stageIdx + MEDALS_SUFFIX, new string(medals));
		}
	}

	public static CampaignScript getCurrentCampaign ()  {
		return getCampaign (CampaignScript.DEFAULT_CAMPAIGN_RECORD);
	}

	/// <summary>
	/// Absent keys yield an empty campaign: reached stage 0, an empty nickname, zero counts and
	/// medals "000". Every stage slot is filled even when nothing was saved.
	/// </summary>
	public static CampaignScript getCampaign(int record) {
		var campaign = new CampaignScript (record);
		var reachedStageIdx = DataGatewayScript.getInt (record + REACHED_STAGE_IDX_SUFFIX, INVALID_STAGE_INDEX);
		var nickname = DataGatewayScript.getString (record + NAME_SUFFIX, string.Empty);

		campaign.reachedStageIdx = reachedStageIdx;
		campaign.nickname = nickname;


		for(int stage = 1; stage <= CampaignScript.NUMBER_OF_STAGE; ++stage) {
			var score = DataGatewayScript.getInt (record + "_" + stage + SCORE_SUFFIX, 0);
			var bonus = DataGatewayScript.getInt (record + "_" + stage + BONUS_SUFFIX, 0);
			var maxCombo = DataGatewayScript.getInt (record + "_" + stage + MAX_COMBO_SUFFIX, 0);
			var medals = DataGatewayScript.getString (record + "_" + stage + MEDALS_SUFFIX, "000");

			var session = new CampaignSessionScript (stage, score, bonus, maxCombo, 
													 (medals[0] == '1'), (medals[1] == '1'), (medals[2] == '1'));

			campaign.setStageSession(session, stage);
		}

		return campaign;
	}

	public static void saveAllCampaigns(CampaignScript[] campaigns) {
		for (int i = 0; i < campaigns.Length; i++) {
			saveCampaign (campaigns [i]);
		}
	}


	/// <summary>
	/// Ranking records are numbered 1 to TOP_CAMPAIGN_COUNT; slot i of the result holds record i+1.
	/// </summary>
	public static CampaignScript[] getTopCampaigns() {
		var campaigns = new CampaignScript[CampaignScript.TOP_CAMPAIGN_COUNT];
		for(int i = 0; i < CampaignScript.TOP_CAMPAIGN_COUNT; ++i) {	
			campaigns[i] = getCampaign(i+1);	
		}
		return campaigns;
	}

	/// <summary>
	/// Each one-time flag reads as true only when the stored value is exactly 1; an absent key
	/// reads as 0.
	/// </summary>
	public static bool hasFirstSetupRank(){
		return DataGatewayScript.getInt (FIRST_RANK_SETUP_KEY, 0) == 1;
	}

	public static void setFirstSetupRank(){
		DataGatewayScript.setInt(FIRST_RANK_SETUP_KEY, 1);
	}

	public static bool hasFinishedGame(){
		return DataGatewayScript.getInt (HAS_FINISHED_GAME, 0) == 1;
	}

	public static void setHasFinishedGame(){
		DataGatewayScript.setInt(HAS_FINISHED_GAME, 1);
	}

	public static int getCurrentPowerUpAchievement() {
		// Returns -1 when nothing was stored, while setInvalidPowerupAchievement stores -2, which
		// keeps the two cases distinct.
		return DataGatewayScript.getInt (CURRENT_POWERUP_ACHIEVEMENT, -1);
	}

	public static void setInvalidPowerupAchievement(){
		DataGatewayScript.setInt (CURRENT_POWERUP_ACHIEVEMENT, -2);
	}

	public static void setCurrentPowerUpAchievement(int shot){
		DataGatewayScript.setInt(CURRENT_POWERUP_ACHIEVEMENT, shot);
	}

	public static bool hasGotBoomerang(){
		return DataGatewayScript.getInt (HAS_GOT_BOOMERANG, 0) == 1;
	}

	public static void setGotBoomerang(){
		DataGatewayScript.setInt (HAS_GOT_BOOMERANG, 1);
	}
	
	public static bool hasGotShuriken(){
		return DataGatewayScript.getInt (HAS_GOT_SHURIKEN, 0) == 1;
	}
	
	public static void setGotShuriken(){
		DataGatewayScript.setInt (HAS_GOT_SHURIKEN, 1);
	}
	
	public static bool hasGotMissile(){
		return DataGatewayScript.getInt (HAS_GOT_MISSILE, 0) == 1;
	}
	
	public static void setGotMissile(){
		DataGatewayScript.setInt (HAS_GOT_MISSILE, 1);
	}
	
	public static bool hasGotBomb(){
		return DataGatewayScript.getInt (HAS_GOT_BOMB, 0) == 1;
	}
	
	public static void setGotBomb(){
		DataGatewayScript.setInt (HAS_GOT_BOMB, 1);
	}
	
	public static bool hasGotBlower(){
		return DataGatewayScript.getInt (HAS_GOT_BLOWER, 0) == 1;
	}
	
	public static void setGotBlower(){
		DataGatewayScript.setInt (HAS_GOT_BLOWER, 1);
	}

	public static bool hasLostCredit(){
		return DataGatewayScript.getInt (HAS_LOST_CREDIT, 0) == 1;
	}
	
	/// <summary>
	/// Stores the given number as it is, but hasLostCredit reports true only for 1, so
	/// setLostCredit(2) reads back as false.
	/// </summary>
	public static void setLostCredit( int lostCredit ){
		DataGatewayScript.setInt (HAS_LOST_CREDIT, lostCredit);
	}
}

/// <summary>
/// Counters for one stage run, and the medal tests derived from them.
/// </summary>
[System.Serializable]
public class GameSessionScript {
	public int enemyCounts;
	public int scoreToMedal;
	public int comboToMedal;
	public bool hasDead;

	private int _bonusCounts;
	private int _maxCombo;
	private int _currentStage;
	private int _currentPowerup;
	private int _currentPacifism;

	public GameSessionScript(int aStageIndex, int scoreToMedal, int comboToMedal)
		: this(aStageIndex, scoreToMedal, comboToMedal, 0, 0, 0, false, 0, 1){	       // By default pacifista is on
	}

	/// <summary>
	/// Assigns _bonusCounts and _maxCombo directly, so restoring a session does not run the
	/// bonusCounts setter and keeps the saved combo as given.
	/// </summary>
	public GameSessionScript(int aStageIndex, int aScoreToMedal, int aComboToMedal,
							 int aEnemyCount, int aBonusCount, int aMaxCombo, bool aHasDead,
							 int aPowerup, int aPacifism) {
		enemyCounts = aEnemyCount;
		hasDead = aHasDead;
		scoreToMedal = aScoreToMedal;
		comboToMedal = aComboToMedal;
		_maxCombo = aMaxCombo;
		_bonusCounts = aBonusCount;
		_currentStage = aStageIndex;
		currentPowerUp = aPowerup;
		currentPacifism = aPacifism;
	}

	public int currentStage {
		get {
			return _currentStage;
		}
	}

	public int bonusCounts {
		get {
			return _bonusCounts;
		}

		// Treats the jump from the old total to the new one as one combo: going from 10 to 25
		// gives 15, which replaces a _maxCombo of 12. A decrease gives a negative step and never
		// lowers the maximum.
		set {
			var lastBonus = value - _bonusCounts;
			_bonusCounts = value;
			if (lastBonus > _maxCombo) {
				_maxCombo = lastBonus;
			}
		}
	}

	public bool hasScoreMedal {
		get {
			// With 40 enemies and 25 bonuses the total is 65, which earns the medal for any
			// scoreToMedal up to 65.
			return totalCounts >= scoreToMedal;
		}
	}

	public bool hasComboMedal {
		get {
			return _maxCombo >= comboToMedal;
		}
	}

	public bool hasMasterMedal {
		get {
			// Earned only when the run had no death.
			return hasDead == false;
		}
	}

	public int totalCounts {
		get {
			return enemyCounts + bonusCounts;
		}
	}

	public int maxCombo {
		get {
			return _maxCombo;
		}
	}

	public int currentPowerUp {
		get {
			return _currentPowerup;
		}
		set {
			_currentPowerup = value;
		}
	}

	public int currentPacifism {
		get {
			return _currentPacifism;
		}
		set {
			_currentPacifism = value;
		}
	}

	public void endStage() {
	}
}
