/*
 * Checks that GamePlayData refuses a save with one character changed or one exported by
 * SystemData, keeping its defaults, and then accepts the unchanged export with its coin and stage
 * score.
 */
using UnityEngine;
using Xunit;

// The save format of IData (GamePlayData, SystemData): what a damaged or foreign save does.
public class SaveDataTests
{
	[Fact]
	public void ATamperedOrForeignSaveIsRejectedWholeAndTheValuesStay()
	{
		EngineHost.Reset();
		var played = new GamePlayData();
		played.SetData<int>(GamePlayData.DATATYPE.COIN, 500);
		played.SetData<int>(GamePlayData.DATATYPE.STAGE_SCORE, 900, 101);
		string save = played.ExportSaveData(true);
		Assert.DoesNotContain("COIN", save);

		var fresh = new GamePlayData();
		char[] chars = save.ToCharArray();
		// The swap gives B if the character was A and A otherwise, so the text always differs at
		// that one place.
		chars[30] = chars[30] == 'A' ? 'B' : 'A';
		Assert.False(fresh.ImportSaveData(new string(chars), true));
		Assert.False(fresh.ImportSaveData(new SystemData().ExportSaveData(true), true));
		Assert.Equal("0", fresh.GetData(GamePlayData.DATATYPE.COIN));

		Assert.True(fresh.ImportSaveData(save, true));
		Assert.Equal("500", fresh.GetData(GamePlayData.DATATYPE.COIN));
		Assert.Equal("900", fresh.GetData(GamePlayData.DATATYPE.STAGE_SCORE, 101));
	}
}
