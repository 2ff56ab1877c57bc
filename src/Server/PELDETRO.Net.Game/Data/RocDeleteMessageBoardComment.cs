/*
 * Decodes the reply to deleting one message board comment: Parse reads the class code, the target
 * player id and the message index from slots 0 to 2.
 */
using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 72 - 伝言板のコメント（書き込み）を 1 件削除.
    /// </summary>
    public class RocDeleteMessageBoardComment : IMsgPack
    {
        public RocDeleteMessageBoardComment()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>削除したメッセージの伝言先プレイヤー識別コード.</summary>
        public int TargetPlayerId { get; protected set; } // 伝言先プレイヤーの識別番号
        /// <summary>削除したメッセージの伝言先フォルダ内番号.</summary>
        public int MessageIndex { get; protected set; } // 伝言のフォルダ内番号
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                // A shorter array fails with IndexOutOfRangeException once a missing slot is read,
                // and Convert.ToInt32 gives 0 for a null slot.
                throw new System.ArgumentNullException();
            }
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.TargetPlayerId = System.Convert.ToInt32(obj[1]);
            this.MessageIndex = System.Convert.ToInt32(obj[2]);
        }
    } // クラス：RocDeleteMessageBoardComment [終了]
} // 名前空間：YTS.Net [終了]
