using CaltaDex.System;
using Labyrinth;
using Xunit;

namespace Tests
{
	// The stat commands of a scenario, as the runner hands them to GameOrderAnalysis.
	public class ScenarioCommandTests
	{
		[Fact]
		public void HpCommandsKeepMaximumAtLeastOneAndCurrentWithinIt()
		{
			MapList.S_PlayerState state = MapListManager.Instance.s_playerState;
			state.SetMaxHp(10);
			state.SetNowHp(8);
			GameOrderAnalysis.Instance.CurrentHp("\\currentHp(\"5\")");
			Assert.Equal(10, state.GetNowHp);
			GameOrderAnalysis.Instance.MaxHp("\\maxHp(\"-15\")");
			Assert.Equal(1, state.GetMaxHp);
			GameOrderAnalysis.Instance.CurrentHp("\\currentHp(\"-12\")");
			Assert.Equal(0, state.GetNowHp);
		}
	}
}
