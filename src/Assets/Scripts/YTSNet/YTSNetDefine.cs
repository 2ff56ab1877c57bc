// クエリ用列挙子
namespace PELDETRO.Net{
	/// <summary>
	/// Members count up from None = 0, so inserting one shifts later values.
	/// </summary>
	public enum TemplateIDType{
		None = 0,
		PlayerCard,
		Item,
		Gacha,
		SecretScout,
	}
}
