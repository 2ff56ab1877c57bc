/*
 * Keeps one unsigned time value per SNS type, of which only the Twitter and Facebook slots are
 * read and written, and stores the array as one MessagePack element.
 */
using System;

namespace PELDETRO
{
	public class SNSData : IMsgPackSerializable
	{
		private readonly ulong[] m_enableTweetTimes;

		public SNSData()
		{
			// Sized by Type.Max so every Type value below it has its own slot.
			m_enableTweetTimes = new ulong[(int)YTSSNSResult.Type.Max];
		}
		public ulong EnableTweetTimeOfTwitter
		{
			get{ return m_enableTweetTimes[(int)YTSSNSResult.Type.Twitter]; }
		}
		public ulong EnableTweetTimeOfFacebook
		{
			get{ return m_enableTweetTimes[(int)YTSSNSResult.Type.Facebook]; }
		}
		public void Set(YTSTwitter tw, YTSFacebook fb)
		{
			m_enableTweetTimes[(int)YTSSNSResult.Type.Twitter] = 0;
			m_enableTweetTimes[(int)YTSSNSResult.Type.Facebook] = 0;
		}

		public object[] Pack()
		{
			return new object[]
			{
				m_enableTweetTimes,
			};
		}
		public void Unpack(object[] list)
		{
			// Expects the packed array back as object[]; only the Twitter and Facebook entries are
			// converted to ulong and restored.
			var a = (object[])list[0];
			m_enableTweetTimes[(int)YTSSNSResult.Type.Twitter] = Convert.ToUInt64(a[(int)YTSSNSResult.Type.Twitter]);
			m_enableTweetTimes[(int)YTSSNSResult.Type.Facebook] = Convert.ToUInt64(a[(int)YTSSNSResult.Type.Facebook]);
		}
	}
}
