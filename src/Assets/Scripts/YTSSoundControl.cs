/*
 * Persistent sound manager built on MC2DSoundControl: Awake registers the shared instance and
 * keeps it across scene loads. Clips are loaded from Resources/__Sound by a file name looked up
 * from YTSSoundClip; the BGM clip lives in one field and sound effects in a four-entry LRU cache.
 * Only the BGM and SE mute flags go into the MessagePack payload.
 */
using UnityEngine;
using System.Collections;
using MeldavelMC.Unity;

public class YTSSoundControl : MC2DSoundControl, IMsgPackSerializable
{
	public static YTSSoundControl SharedInstance;
	private AudioClip m_clipBGM;
	private MCLRUCache<string ,AudioClip> m_clipSEList;
	private float m_originVolumeBGM;
	private float m_originVolumeSE;
	/// <summary>
	/// Indexed by the integer value of YTSSoundClip, so entries must follow the enum's order;
	/// several clips share one file.
	/// </summary>
	private readonly static string[] SOUND_CLIP_FILE_NAME = 
	{
		string.Empty,
		"SE_Dorbetor",
		"YTO01_title",
		"YTO02_main",
		"SE_OK",
		"SE_Cancel",
		"SE_Cheer",
		"SE_HitStrong",
		"SE_LevelUp",
		"SE_LevelDown",
		"SE_OK",
		"SE_OK",
		"SE_OK",
		"SE_Throw01",
		"SE_OK",
		"SE_EffectStart",
		"SE_Dijest_CatchFielder",
		"SE_Dijest_CatchPass",
		"SE_Dijest_CatchStraight",
		"SE_Dijest_Hitnice",
		"SE_Digest_Pitch",
		"SE_Pinpon",
		"SE_Beep",
		"SE_Success",
		"SE_RouletteGet",
		"SE_SEOn",
		"SE_PlayBall",
		"SE_GameSet",
		"SE_HitBote",
		"SE_ZoomIn",
		"SE_RareUp",
		"SE_StepUp",
		"SE_GlassBreaks",
		"YTO03_main",
	};

	// BGMのデフォルトの大きさ
	private float DefaultVolume = 0.7f;
	
	//  デフォルトサウンドキャッシュのクリア
	public void ClearCache()
	{
		m_clipBGM = null;
		m_clipSEList.Clear();
		
		System.GC.Collect();
	}
	
	public void PlayBGM(YTSSoundClip clip, bool bLoop = true)
	{
		if(clip == YTSSoundClip.None) {return;}
		
		PELDETRO.Net.RocPlayerSync ro = YTSApp.SharedInstance.MyUser.Info.Static;
		// Players whose synced info has IsPremiere hear the premiere variant of the main BGM
		// instead.
		if(clip == YTSSoundClip.BGM_Main && ro != null && ro.IsPremiere)
		{
			clip = YTSSoundClip.BGM_Main_Premiere;
		}
		
		string fileName = GetFileName(clip);
		// The clip is reloaded only when the file name changes; asking for the clip already
		// playing does nothing, while a loaded but stopped clip is played again.
		if(m_clipBGM == null || m_clipBGM.name != fileName)
		{
			m_clipBGM = Resources.Load("__Sound/" + fileName , typeof(AudioClip)) as AudioClip;
		}
		else if (IsPlayBGM)
		{
			return;
		}
		
		base.PlayBGM(m_clipBGM, bLoop);
	}
	
	public AudioSource PlaySE(YTSSoundClip clip, bool bLoop = false)
	{
		if(clip == YTSSoundClip.None) {return null;}
		
		// Keyed by enum name; with capacity 4, a fifth distinct clip evicts the least recently
		// used one, which is loaded again when next requested.
		if(!m_clipSEList.Exist(clip.ToString()))
		{
			m_clipSEList.Add(clip.ToString(), (Resources.Load("__Sound/" + GetFileName(clip) , typeof(AudioClip))) as AudioClip);
		}
		
		return base.PlaySE(m_clipSEList[clip.ToString()], bLoop);
	}
		
	public void BGMVolumeFade(float volume, float duration)
	{
		// No fade is started while PlayAudioCheckerPlugin.IsPlay() is true.
		if(PlayAudioCheckerPlugin.IsPlay())
		{
			return;
		}

		StartCoroutine(BGMVolumeFadeEX(base.VolumeBGM, volume, duration));
	}
	
	// 一定時間でボリュームを動かす
	private IEnumerator BGMVolumeFadeEX(float volumeStart, float volumeEnd, float duration) 
	{
		float currentTime = 0.0f;
		
		while( duration > currentTime )
		{
			currentTime += Time.fixedDeltaTime;
			
			// Target volumes are scaled by DefaultVolume: fading from 0 to 1 over 1 s gives 0.35
			// halfway and 0.7 at the end. Each step adds fixedDeltaTime but waits 0.02 s, so real
			// duration depends on both.
			base.VolumeBGM = DefaultVolume * (volumeStart + (volumeEnd - volumeStart) * currentTime / duration);
			
			yield return new WaitForSeconds(0.02f);
		}
		// Sets the exact end value, since the last step can stop short of or past duration.
		base.VolumeBGM = DefaultVolume * volumeEnd;
	}

	protected override void Awake()
	{
		base.Awake();

		SharedInstance = this;
		DontDestroyOnLoad(this.gameObject);

		m_clipSEList = new MCLRUCache<string, AudioClip>(4u);
		
		base.VolumeBGM = DefaultVolume;

		// The originals are saved before Vanish can silence both channels, so RestoreVolume can
		// bring them back.
		StoreVolume();

		if(PlayAudioCheckerPlugin.IsPlay())
		{
			Vanish();
		}
	}

	protected override void OnDestroy()
	{
		SharedInstance = null;
		base.OnDestroy();
	}

	private void OnApplicationPause(bool bPause)
	{
	}

	// ボリュームを元に戻すべきかどうかを判定する処理
	private void CheckPlayAudioAtResume()
	{
		if(! PlayAudioCheckerPlugin.IsPlay())    // IsPlay() は iOS上でだけ意味があり、Android, Editor上では常にfalse
		{
			RestoreVolume();
		}
	}
	
	private void Vanish()
	{
		base.VolumeBGM = 0;
		base.VolumeSE = 0;
	}
	
	private void StoreVolume()
	{
		m_originVolumeBGM = base.VolumeBGM;
		m_originVolumeSE = base.VolumeSE;
	}
	
	private void RestoreVolume()
	{
		base.VolumeBGM = m_originVolumeBGM;
		base.VolumeSE = m_originVolumeSE;
	}

	private static string GetFileName(YTSSoundClip clip)
	{
		return SOUND_CLIP_FILE_NAME[(int)clip];
	}

	public object[] Pack()
	{
		return new object[]
		{
			base.IsMuteBGM ? 1 : 0,
			base.IsMuteSE ? 1 : 0,
		};
	}

	public void Unpack(object[] list)
	{
		// Stored as 1 or 0; any value above 0 reads back as muted.
		base.IsMuteBGM = System.Convert.ToInt32(list[0]) > 0;
		base.IsMuteSE = System.Convert.ToInt32(list[1]) > 0;
	}
}
