/*
 * Models digest scenes of a pennant game: RocPennantDigestScene wraps a class code and a
 * DigestScene array decoded from MessagePack, and DigestScene holds one scene's inning, count,
 * runners, both sides' cards, conditions, skills, score and play IDs. A DigestScene can be filled
 * two ways: Parse reads a fourteen-element array, while the Update methods and
 * UpdateFromTutorialTemplate overwrite fields from local values, so the type can be built without
 * a server response. UpdatePbp, UpdateScore and the two card updates allocate new arrays instead
 * of writing into existing ones, so arrays read out earlier keep their old contents.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// /// シーン取得のリザルト型
    /// /// </summary>
    public class RocPennantDigestScene : IMsgPack
    {
        //コンストラクタ
        public RocPennantDigestScene()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// シーンリスト
        /// </summary>
        public DigestScene[] DigestScene { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ClassCode = Convert.ToInt32(obj[0]);
            DigestScene = MsgPackHelper.ParseArrayList<DigestScene>(obj[1] as object[]);
        }
    }


    /// <summary>
    /// [シーンリスト]の部分型
    /// </summary>
    public class DigestScene : IMsgPack
    {
        //コンストラクタ
        public DigestScene()
        {
        }

        /// <summary>
        /// イニング
        /// </summary>
        public int Inning { get; protected set; }

        /// <summary>
        /// ストライク-ボール-アウトカウント
        /// </summary>
        public int Bso { get; protected set; }

        /// <summary>
        /// 走者の状態
        /// </summary>
        public int Runner { get; protected set; }

        /// <summary>
        /// 攻撃側の選手ID
        /// </summary>
        public ulong FastCardId { get; protected set; }

        /// <summary>
        /// 攻撃側の選手の調子
        /// </summary>
        public int FastCondition { get; protected set; }

        /// <summary>
        /// 攻撃側の選手のスキル
        /// </summary>
        public int[] FastSkill { get; protected set; }

        /// <summary>
        /// 守備側の選手ID
        /// </summary>
        public ulong LastCardId { get; protected set; }

        /// <summary>
        /// 守備側の選手の調子
        /// </summary>
        public int LastCondition { get; protected set; }

        /// <summary>
        /// 守備側の選手のスキル
        /// </summary>
        public int[] LastSkill { get; protected set; }

        /// <summary>
        /// スコア
        /// </summary>
        public int[] Score { get; protected set; }

        /// <summary>
        /// 1打席分のPBPのID
        /// </summary>        
        public int[] Pbp { get; protected set; }

        /// <summary>
        /// 評価用守備位置バッティング順
        /// </summary>
        public int[] Fielder { get; protected set; }

        /// <summary>
        /// スペシャル調子チャンスフラグ　攻撃側
        /// </summary>
        public int FastCondition100 { get; protected set; }

        /// <summary>
        /// スペシャル調子チャンスフラグ　守備側
        /// </summary>
        public int LastCondition100 { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // Scalars at 0 to 2, 4, 7, 12 and 13 go through Convert.ToInt32, which turns a nil
            // element into 0; elements 3 and 6 are card IDs read as unsigned 64-bit values, so a
            // negative number there throws OverflowException.
            Inning = Convert.ToInt32(obj[0]);
            Bso = Convert.ToInt32(obj[1]);
            Runner = Convert.ToInt32(obj[2]);
            FastCardId = Convert.ToUInt64(obj[3]);
            FastCondition = Convert.ToInt32(obj[4]);
            // Elements 5, 8, 9, 10 and 11 are nested arrays; when one is not an object[] the as
            // cast hands the helper null rather than throwing here.
            FastSkill = MsgPackHelper.ParseToPrimitiveArray<int>(obj[5] as object[]);
            LastCardId = Convert.ToUInt64(obj[6]);
            LastCondition = Convert.ToInt32(obj[7]);
            LastSkill = MsgPackHelper.ParseToPrimitiveArray<int>(obj[8] as object[]);
            Score = MsgPackHelper.ParseToPrimitiveArray<int>(obj[9] as object[]);
            Pbp = MsgPackHelper.ParseToPrimitiveArray<int>(obj[10] as object[]);
            Fielder = MsgPackHelper.ParseToPrimitiveArray<int>(obj[11] as object[]);
            FastCondition100 = Convert.ToInt32(obj[12]);
            LastCondition100 = Convert.ToInt32(obj[13]);
        }

        /// <summary>
        /// 各チーム、スペシャル調子になる最後の場面か
        /// </summary>
        public bool IsSpecialEffectConditionFast
        {
            // Any nonzero flag counts as set, so 1 and -1 both return true and only 0 returns
            // false.
            get { return (FastCondition100 != 0) ? true : false; }
        }

        /// <summary>
        /// Same rule as the Fast property, applied to LastCondition100.
        /// </summary>
        public bool IsSpecialEffectConditionLast
        {
            get { return (LastCondition100 != 0) ? true : false; }
        }

        public void UpdateInning(int _Inning)
        {
            this.Inning = _Inning;
        }

        public void UpdateBso(int _Bso)
        {
            this.Bso = _Bso;
        }

        public void UpdateRunner(int _Runner)
        {
            this.Runner = _Runner;
        }

        /// <summary>
        /// Replaces the play list with a one-element array, so a scene updated here carries exactly
        /// one PBP ID whatever length Parse produced.
        /// </summary>
        public void UpdatePbp(int _Pbp)
        {
            this.Pbp = new int[1];
            this.Pbp[0] = _Pbp;
        }

        /// <summary>
        /// Allocates exactly four score slots filled in argument order, so Score has length 4 after
        /// this call.
        /// </summary>
        public void UpdateScore(int _Score0, int _Score1, int _Score2, int _Score3)
        {
            this.Score = new int[4];
            this.Score[0] = _Score0;
            this.Score[1] = _Score1;
            this.Score[2] = _Score2;
            this.Score[3] = _Score3;
        }

        /// <summary>
        /// Overwrites the Fast side's card, condition and a new three-slot skill array; the Last
        /// side is untouched, so both card methods are needed to reset a whole matchup.
        /// </summary>
        public void UpdateFastCard(ulong _CardId, int _Condition, int _Skill0, int _Skill1, int _Skill2)
        {
            this.FastCardId = _CardId;
            this.FastCondition = _Condition;
            this.FastSkill = new int[3];
            this.FastSkill[0] = _Skill0;
            this.FastSkill[1] = _Skill1;
            this.FastSkill[2] = _Skill2;
        }

        public void UpdateLastCard(ulong _CardId, int _Condition, int _Skill0, int _Skill1, int _Skill2)
        {
            this.LastCardId = _CardId;
            this.LastCondition = _Condition;
            this.LastSkill = new int[3];
            this.LastSkill[0] = _Skill0;
            this.LastSkill[1] = _Skill1;
            this.LastSkill[2] = _Skill2;
        }

        /// <summary>
        /// チュートリアルテンプレートから、試合情報を更新する
        /// </summary>		
        /// <param name="digestInfo">ダイジェスト情報</param>		
        /// <param name="isFast">自チームが先攻の場合はtrueを、後攻の場合はfalse</param>	
        public void UpdateFromTutorialTemplate(Tm_digest_control_list digestInfo, bool isFast)
        {
            // The template row's inning, ball count and runner state are copied across unchanged
            // before the side-dependent fields are chosen.
            Inning = digestInfo.ining_number;
            Bso = digestInfo.GetBallCount();
            Runner = digestInfo.GetRunnerCount();

            ulong _fastId;
            ulong _lastId;

            // isFast decides which side gets the player's own card: when true the player's card
            // goes to FastCardId and the secretary card to LastCardId, when false the two swap,
            // and the conditions and skills below follow the same swap.
            if (isFast)
            {
                _fastId = digestInfo.GetMyTeamPlayerID();
                _lastId = digestInfo.secretary_card_id;
            }
            else
            {
                _fastId = digestInfo.secretary_card_id;
                _lastId = digestInfo.GetMyTeamPlayerID();
            }
            FastCardId = _fastId;
            LastCardId = _lastId;

            // 先攻若しくは後攻から調子取得
            FastCondition = (isFast) ? digestInfo.my_condition : digestInfo.secretary_condition;
            LastCondition = (isFast) ? digestInfo.secretary_condition : digestInfo.my_condition;

            // 先攻若しくは後攻で、自チームを決定
            FastSkill = (isFast) ? digestInfo.GetMyPlayerSkill() : digestInfo.GetSecretaryPlayerSkill();
            LastSkill = (isFast) ? digestInfo.GetSecretaryPlayerSkill() : digestInfo.GetMyPlayerSkill();

            // Score and Pbp take whatever arrays the template returns, so their lengths come from
            // the template rather than the fixed sizes used by UpdateScore and UpdatePbp.
            Score = digestInfo.GetScore();
            Pbp = digestInfo.GetPbp();

            // Template scenes are built with both flags cleared, so the two
            // IsSpecialEffectCondition properties return false for them.
            FastCondition100 = 0;
            LastCondition100 = 0;
        }
    }
}
