// J01-J03: the boot (version file, downloads, end-of-service check), the title, the first-play terms and the login.
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootReachesTheTitleScreen()
		{
			using (var game = new GameHost())
			{
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Title));
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Title") != null));
				Assert.True(game.RunUntil(() => game.Screen.Contains("webview http://app.game.example/web/title")));
				Assert.Equal(YTSApp.ErrorStateType.None, YTSApp.SharedInstance.ErrorState);
			}
		}

		[Fact]
		public void StartOnTheTitleShowsTheTermsThenLogsInToMyPage()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TeamName:")));
				Assert.True(YTSApp.SharedInstance.MyUser.IsFixedPlayerId);
				Assert.Equal(YTSApp.ErrorStateType.None, YTSApp.SharedInstance.ErrorState);
			}
		}

		[Fact]
		public void SecondBootReadsTheSavedVersionFileAndData()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				game.Restart();
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance != null && YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Title));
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
