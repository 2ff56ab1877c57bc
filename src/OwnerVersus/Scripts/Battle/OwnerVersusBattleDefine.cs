/*
 * Point costs of a normal attack and a full-power attack.
 */
namespace PELDETRO.OwnerVersus
{
	public static class OwnerVersusBattleDefine
	{
		public static readonly int NormalAttackPoint	= 1;
		public static readonly int FullPowerAttackPoint = 3;
	}
}
