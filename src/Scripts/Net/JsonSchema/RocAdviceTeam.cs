/*
 * Reads one suggested team: scalar scores, two colour integer lists, then fielder and pitcher
 * lists whose entries are filled by their own Parse methods through MsgPackHelper.
 */
using System;

namespace PELDETRO.Net
{
    public class RocAdviceTeam : IMsgPack
    {
        public int ClassCode { get; protected set; }
        public int Score { get; protected set; }						// おすすめ度
        public int FielderPower { get; protected set; }				// プレイヤー戦闘力の合計
        public int PitcherPower { get; protected set; }				// 投手戦闘力
        public int[] TeamColor1 { get; protected set; }				// チームカラー1
        public int[] TeamColor2 { get; protected set; }				// チームカラー2
        public RocAdviceFielder[] FielderList { get; protected set; }	// フィールダー編成リスト
        public RocAdvicePitcher[] PitcherList { get; protected set; }	// ピッチャー編成リスト

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            ClassCode = Convert.ToInt32(obj[0]);
            Score = Convert.ToInt32(obj[1]);
            FielderPower = Convert.ToInt32(obj[2]);
            PitcherPower = Convert.ToInt32(obj[3]);
            // MsgPackHelper converts colour slots 4 and 5 to int arrays; each must be an object[]
            // or the as cast passes null.
            TeamColor1 = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
            TeamColor2 = MsgPackHelper.ParseToPrimitiveArray<int>(obj[5] as object[]);
            // Fielders come from slot 6 and pitchers from slot 7; swapping them would feed
            // nine-slot pitcher arrays into the fourteen-slot fielder reader, which then indexes
            // past their end.
            FielderList = MsgPackHelper.ParseArrayList<RocAdviceFielder>(obj[6] as object[]);
            PitcherList = MsgPackHelper.ParseArrayList<RocAdvicePitcher>(obj[7] as object[]);
        }
    }
}
