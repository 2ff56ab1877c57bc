// What the prefabs of the event modes (workout, super burst, burst challenge, ranking rewards, quiz, hometown) held that the code needs.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterEvents()
	{
		// the owner-versus top's count of workouts left shows only while some remain (the top's controller shows it)
		Resources.RegisterPrefabInit(typeof(View_OwnerVersusTop_HUD), c => ((View_OwnerVersusTop_HUD)c).GoReminingWorkoutCount.SetActive(false));
		// the challenge-number titles: the burst top's of challenges 1-4 and the last (index 4), the challenge top's of counts 1-5
		Resources.RegisterPrefabArray(typeof(Screen_BurstMainTop), "ChallengeTitleGOList", 5);
		Resources.RegisterPrefabArray(typeof(Screen_BurstChallenge_Top), "GoChallengeTitleArray", 5);
		// the challenge top's mission title and its two ways of paying stay hidden until the code shows the one that applies
		Resources.RegisterPrefabInit(typeof(Screen_BurstChallenge_Top), c =>
		{
			var top = (Screen_BurstChallenge_Top)c;
			top.GoChallengeTitleMission.SetActive(false);
			top.UseYCButton.SetActive(false);
			top.UseYCOrTicketButton.SetActive(false);
		});
	}
}
