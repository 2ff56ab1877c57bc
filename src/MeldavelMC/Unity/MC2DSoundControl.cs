/*
 * Awake adds one AudioSource for BGM. SE sources are added on demand and reused once silent, so
 * the number of SE sources grows to the largest number of sounds that overlapped. A volume is
 * clamped to 0..1, and muting sets a source's volume to 0 while keeping the stored volume, so
 * unmuting restores it. OnDestroy stops every sound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MeldavelMC.Unity
{
	/// <summary>
	/// BGM 1本と SE(複数同時)の再生. 音量とミュートを持ち、鳴っている音に反映する.
	/// </summary>
	public class MC2DSoundControl : MonoBehaviour
	{
		AudioSource m_bgmSource;
		readonly List<AudioSource> m_seSources = new List<AudioSource>();
		float m_volumeBGM = 1f;
		float m_volumeSE = 1f;
		bool m_bMuteBGM;
		bool m_bMuteSE;

		protected virtual void Awake()
		{
			m_bgmSource = gameObject.AddComponent<AudioSource>();
			ApplyBGM();
		}

		protected virtual void OnDestroy()
		{
			Stop();
		}

		#region 音量・ミュート

		public float VolumeBGM
		{
			get { return m_volumeBGM; }
			// Example: setting 1.5 stores 1, and setting -0.2 stores 0.
			set { m_volumeBGM = Mathf.Clamp01(value); ApplyBGM(); }
		}

		public float VolumeSE
		{
			get { return m_volumeSE; }
			set { m_volumeSE = Mathf.Clamp01(value); ApplySE(); }
		}

		public bool IsMuteBGM
		{
			get { return m_bMuteBGM; }
			set { m_bMuteBGM = value; ApplyBGM(); }
		}

		public bool IsMuteSE
		{
			get { return m_bMuteSE; }
			set { m_bMuteSE = value; ApplySE(); }
		}

		void ApplyBGM()
		{
			if (m_bgmSource != null)
			{
				m_bgmSource.volume = m_bMuteBGM ? 0f : m_volumeBGM;
			}
		}

		void ApplySE()
		{
			foreach (AudioSource source in m_seSources)
			{
				source.volume = m_bMuteSE ? 0f : m_volumeSE;
			}
		}

		#endregion

		#region 再生

		public bool IsPlayBGM
		{
			get { return m_bgmSource != null && m_bgmSource.isPlaying; }
		}

		public void PlayBGM(AudioClip clip, bool bLoop)
		{
			// m_bgmSource is used without a null check here, so this must not be called before
			// Awake has run.
			m_bgmSource.Stop();
			m_bgmSource.clip = clip;
			m_bgmSource.loop = bLoop;
			ApplyBGM();
			m_bgmSource.Play();
		}

		public void StopBGM()
		{
			if (m_bgmSource != null)
			{
				m_bgmSource.Stop();
			}
		}

		/// <summary>
		/// SE を鳴らす. 鳴り終わった AudioSource を使い回す.
		/// </summary>
		public AudioSource PlaySE(AudioClip clip, bool bLoop)
		{
			// A looping SE keeps isPlaying true until it is stopped, so its source is not reused
			// until then. Destroyed sources compare equal to null and are skipped.
			AudioSource source = m_seSources.Find(s => s != null && !s.isPlaying);
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
				m_seSources.Add(source);
			}
			source.clip = clip;
			source.loop = bLoop;
			source.volume = m_bMuteSE ? 0f : m_volumeSE;
			source.Play();
			// The caller gets the source so it can stop a looping SE. Once that source is silent,
			// a later PlaySE may reuse it for another clip.
			return source;
		}

		/// <summary>
		/// BGM も SE もすべて止める.
		/// </summary>
		public void Stop()
		{
			StopBGM();
			// SE sources are stopped but stay in the list for reuse.
			foreach (AudioSource source in m_seSources)
			{
				if (source != null)
				{
					source.Stop();
				}
			}
		}

		#endregion
	}
}
