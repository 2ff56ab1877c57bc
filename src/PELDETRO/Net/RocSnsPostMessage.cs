/*
 * Parses a three-element array into a class code and two post messages by decoding elements 1 and
 * 2 as UTF-8 byte arrays; an element that is not a byte[] becomes null, and GetString then throws
 * ArgumentNullException.
 */
namespace PELDETRO.Net
{
	public class RocSnsPostMessage : IMsgPack
	{
		public int ClassCode { get; protected set; }  // 10038		SNS_POST_MESSAGE_RETURN	各リターンの共通フィールド
		public string TwitterPostMessage { get; protected set; }
		public string FacebookPostMessage { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			TwitterPostMessage = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			FacebookPostMessage = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
		}
	}
}
