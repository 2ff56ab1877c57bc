namespace PELDETRO.OwnerVersus
{
    /// <summary>攻撃タイプ</summary>
    public enum OwnerVersusAttackType
    {
        /// <summary>通常攻撃</summary>
        NormalPower = 0,
        /// <summary>渾身の一撃</summary>
        FullPower = 1,
    }
}
