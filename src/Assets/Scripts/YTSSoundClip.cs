/// <summary>
/// サウンドの種類.
/// 並びは YTSSoundControl.SOUND_CLIP_FILE_NAME(ファイル名の表)の並びと一致させること.
/// </summary>
public enum YTSSoundClip
{
	None,						// (なし)
	BGM_Dorbetor,				// SE_Dorbetor ロゴ
	BGM_Title,					// YTO01_title
	BGM_Main,					// YTO02_main
	SE_OK,						// SE_OK
	SE_Cancel,					// SE_Cancel
	SE_Cheer,					// SE_Cheer
	SE_HitStrong,				// SE_HitStrong
	SE_LevelUp,					// SE_LevelUp
	SE_LevelDown,				// SE_LevelDown
	Check_On,					// SE_OK
	Check_Off,					// SE_OK
	SE_Stamp,					// SE_OK
	SE_Throw,					// SE_Throw01
	SE_Unknown,					// SE_OK
	SE_EffectStart,				// SE_EffectStart
	SE_Dijest_CatchFielder,		// SE_Dijest_CatchFielder
	SE_Dijest_CatchPass,		// SE_Dijest_CatchPass
	SE_Dijest_CatchStraight,	// SE_Dijest_CatchStraight
	SE_Dijest_Hitnice,			// SE_Dijest_Hitnice
	SE_Dijest_Pitch,			// SE_Digest_Pitch
	SE_Pinpon,					// SE_Pinpon
	SE_Beep,					// SE_Beep
	SE_Success,					// SE_Success
	SE_RouletteGet,				// SE_RouletteGet
	SE_SEOn,					// SE_SEOn
	SE_PlayBall,				// SE_PlayBall
	SE_GameSet,					// SE_GameSet
	SE_HitBote,					// SE_HitBote
	SE_ZoomIn,					// SE_ZoomIn
	SE_RareUp,					// SE_RareUp
	SE_StepUp,					// SE_StepUp
	SE_GlassBreaks,				// SE_GlassBreaks
	BGM_Main_Premiere,			// YTO03_main
}
