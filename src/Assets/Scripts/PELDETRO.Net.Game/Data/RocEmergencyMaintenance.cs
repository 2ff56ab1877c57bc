/*
 * Decodes an emergency maintenance notice from a seven-slot positional array. Times, id and
 * redisplay interval are read as ints, and the title and message are UTF-8 byte arrays turned into
 * strings.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 13 - 緊急メンテナンス情報のレスポンス.
    /// </summary>
    public class RocEmergencyMaintenance : IMsgPack
    {
        public RocEmergencyMaintenance()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>メンテナンス開始時間（unixタイムスタンプ).</summary>
        public int StartTime { get; protected set; }
        /// <summary>メンテナンス終了時間（unixタイムスタンプ）.</summary>
        public int EndTime { get; protected set; }
        /// <summary>お知らせのタイトル.</summary>
        public string Title { get; protected set; }
        /// <summary>お知らせの内容.</summary>
        public string Message { get; protected set; }
        /// <summary>お知らせのid.</summary>
        public int Id { get; protected set; }
        /// <summary>リクエスト間隔（クライアント側でリクエストを発生させるインターバ ル time 分ごと）.</summary>
        public int RedisplayTime { get; protected set; }
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            // The times go through Convert.ToInt32, so a value above int.MaxValue throws
            // OverflowException.
            this.StartTime = System.Convert.ToInt32(obj[1]);
            this.EndTime = System.Convert.ToInt32(obj[2]);
            // Slots 3 and 4 must be byte[]. Anything else becomes null through the as cast,
            // Encoding.UTF8.GetString then throws ArgumentNullException, and Id and RedisplayTime
            // are left unset.
            this.Title = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
            this.Message = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
            this.Id = System.Convert.ToInt32(obj[5]);
            this.RedisplayTime = System.Convert.ToInt32(obj[6]);
        }
    } // クラス：RocEmergencyMaintenance [終了]
} // 名前空間：YTS.Net [終了]
