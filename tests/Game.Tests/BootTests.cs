// J01-J03, J09: the boot (version file, downloads, end-of-service check), the first-play agreement, the login and my page.
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootShowsTheAgreementThenLogsInToMyPage()
		{
			using (var game = new GameHost())
			{
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_LoginAgreement(Clone)") != null));
				Assert.Contains("ListItem_LoginAgreement:", game.Screen);

				GameObject.Find("Dialog_LoginAgreement(Clone)").SendMessage("DidTapNext");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage));
				Assert.True(game.RunUntil(() => game.Screen.Contains("Screen_MypageMain")));
				Assert.Equal(YTSApp.ErrorStateType.None, YTSApp.SharedInstance.ErrorState);
				Assert.True(YTSApp.SharedInstance.MyUser.IsFixedPlayerId);
			}
		}

		[Fact]
		public void SecondBootReadsTheSavedVersionFileAndData()
		{
			using (var game = new GameHost())
			{
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_LoginAgreement(Clone)") != null));
				GameObject.Find("Dialog_LoginAgreement(Clone)").SendMessage("DidTapNext");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage));

				game.Restart();
				Assert.True(game.RunUntil(() => YTSApp.IsReady || GameObject.Find("Dialog_LoginAgreement(Clone)") != null));
				Assert.Equal(YTSApp.ErrorStateType.None, YTSApp.SharedInstance.ErrorState);
				Assert.Null(GameObject.Find("Dialog_SystemError(Clone)"));
			}
		}

		[Fact]
		public void VersionFileNamingAHostOutsideTheWhiteListEndsInTheFatalError()
		{
			using (var game = new GameHost())
			{
				game.Server.Files.HostOverride = "http://other.example/";
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.ErrorState == YTSApp.ErrorStateType.Fatal));
				Assert.Null(GameObject.Find("Dialog_LoginAgreement(Clone)"));
				Assert.NotEqual(YTSScene.Mypage, YTSScreenNavigator.SharedInstance.NowScene);
			}
		}
	}
}
