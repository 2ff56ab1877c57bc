/*
 * Counts nested lock requests. didChange fires only when the count goes from 0 to 1 and from 1
 * back to 0.
 */
using System;

namespace MeldavelMC.Unity
{
	/// <summary>
	/// 数を数えるロック. IsLock = true で1つ掛け、false で1つ外す. 掛かり始めと外れ切りを通知する.
	/// </summary>
	public class MCCountingLock
	{
		int m_count;
		readonly Action<bool> m_didChange;

		public MCCountingLock(Action<bool> didChange = null)
		{
			m_didChange = didChange;
		}

		public bool IsLock
		{
			get { return m_count > 0; }
			set
			{
				if (value)
				{
					if (++m_count == 1) Notify(true);
				}
				else if (m_count > 0)
				{
					// Unlocking at zero is ignored and notifies nothing. Example: setting true,
					// true, false, false gives one Notify(true) and one Notify(false).
					if (--m_count == 0) Notify(false);
				}
			}
		}

		/// <summary>
		/// すべて外す.
		/// </summary>
		public void Reset()
		{
			bool bWasLock = m_count > 0;
			m_count = 0;
			// Notifies only if the lock was held, so Reset on an unlocked lock stays silent.
			if (bWasLock) Notify(false);
		}

		void Notify(bool bLock)
		{
			if (m_didChange != null) m_didChange(bLock);
		}
	}
}
