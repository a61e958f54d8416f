/*
 * Checks that progress saved through GamePersistenceScript is read back by a fresh instance after
 * EngineHost.Reset, and that each kind of save replaces the place saved before it.
 */
using UnityEngine;
using Xunit;

/// <summary>Progress saved through DataGatewayScript and PlayerPrefsScript survives a restart.</summary>
public class PersistenceTests : EngineTest
{
	[Fact]
	public void ACheckpointAndItsSessionAreReadBackAfterARestart()
	{
		GamePersistenceScript save = new GamePersistenceScript();
		save.origamiCount = 12;
		save.saveCheckpoint(2, 1);
		GameSessionScript session = new GameSessionScript(2, 30, 5);
		session.enemyCounts = 25;
		session.bonusCounts = 7;
		save.saveGameSession(session);

		EngineHost.Reset();
		GamePersistenceScript load = new GamePersistenceScript();

		Assert.True(load.isOnCheckpoint());
		Assert.False(load.isOnStage());
		Assert.Equal("Stage_02", load.getCurrentLevelName());
		Assert.Equal(1, load.currentCreditsCount);
		Assert.Equal(12, load.origamiCount);
		Assert.Equal(25, load.restoreGameSession().enemyCounts);
		CampaignSessionScript stage = GamePersistenceScript.getCurrentCampaign().getStageSection(2);
		// 32 is the sum of the session's enemy and bonus counts, 25 + 7.
		Assert.Equal(32, stage.totalScore);
		Assert.Equal(7, stage.maxCombo);
		Assert.True(stage.scoreMedal && stage.comboMedal && stage.masterMedal);
	}

	[Fact]
	public void EachSaveKeepsOnePlaceAndTheSceneNamesFollowTheIndexMap()
	{
		GamePersistenceScript save = new GamePersistenceScript();
		Assert.False(save.hasSavedGame());
		save.saveBossCheckpoint(3, 2);
		Assert.Equal("Stage_04", save.getCurrentLevelName());
		// The index map is not sequential: boss checkpoint 3 gives Stage_04, while stage progress
		// 4 gives Stage_03.
		save.saveStageProgress(4, 2);
		Assert.False(save.isOnBossCheckpoint());
		Assert.Equal("Stage_03", new GamePersistenceScript().getCurrentLevelName());

		save.clearSession();
		Assert.Equal(string.Empty, save.getCurrentLevelName());
		// After clearSession the name lookup logs this error, which the test requires.
		ExpectError("Invalid Stage name");
	}
}
