/*
 * Unpacks one day's pairings into six two-slot rows. Rows 0 to 2 take the a_1 to a_3 pairs and
 * rows 3 to 5 the b_1 to b_3 pairs, with slot 0 from the _h field and slot 1 from the _v field.
 */
using PELDETRO.Net;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// 1日分の対戦組み合わせ
    /// </summary>
    public class PennantCombinationData
    {
        public PennantCombinationData(ITeamCombination data)
        {
            CombArr = new int[6][];
            for (int i = 0; i < CombArr.Length; i++)
            {
                CombArr[i] = new int[2];
            }

            CombArr[0][0] = data.Vs_a_1_h;
            CombArr[0][1] = data.Vs_a_1_v;
            CombArr[1][0] = data.Vs_a_2_h;
            CombArr[1][1] = data.Vs_a_2_v;
            CombArr[2][0] = data.Vs_a_3_h;
            CombArr[2][1] = data.Vs_a_3_v;
            CombArr[3][0] = data.Vs_b_1_h;
            CombArr[3][1] = data.Vs_b_1_v;
            CombArr[4][0] = data.Vs_b_2_h;
            CombArr[4][1] = data.Vs_b_2_v;
            CombArr[5][0] = data.Vs_b_3_h;
            CombArr[5][1] = data.Vs_b_3_v;
        }

        /// <summary>
        /// Always six rows of two ints; callers pick a row directly and compare both slots.
        /// </summary>
        public int[][] CombArr { get; private set; }
    }
}
