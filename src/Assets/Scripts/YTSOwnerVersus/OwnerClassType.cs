using UnityEngine;

namespace PELDETRO.OwnerVersus
{
    /// <summary>オーナーの評価クラスの種別</summary>
    public enum OwnerClassType
    {
        None = 0,   // 不明

        /// <summary>
        /// The numeric order runs A &lt; AA &lt; AAA &lt; MAJOR, with None (0) below all of them.
        /// </summary>
        A = 1,      // A
        AA = 2,     // AA
        AAA = 3,    // AAA
        MAJOR = 4,  // Major
    }
}
