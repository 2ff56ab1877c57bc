/// <summary>
/// サーバーから受け取る MsgPack データ(RO)
/// 
/// 受信した配列をメンバー順に読み込む
/// </summary>
public interface IMsgPack
{
	void Parse(object[] obj);
}

/// <summary>
/// MsgPack でローカル保存できるデータ
/// </summary>
public interface IMsgPackSerializable
{
	object[] Pack();
	void Unpack(object[] list);
}
