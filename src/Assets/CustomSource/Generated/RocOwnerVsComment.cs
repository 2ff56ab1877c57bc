using System;
using System.Text;


namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerVsCommentRegister
    /// </summary>
    public class RocOwnerVsComment : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Comment information
		/// </summary>
		public string UpdatedComment { get; protected set; }


		/// <summary>
		/// Slot 1 arrives as bytes and is decoded as UTF-8. A slot that is not a byte array becomes
		/// null and makes GetString throw.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.UpdatedComment = Encoding.UTF8.GetString(obj[1] as byte[]);
		}

    }
}
