using System.Collections;

/// <summary>
/// ミッション中に順に再生する演出(レベルアップ・レイド出現など).
/// 再生側は eventCoroutine を最後まで回してから次の演出へ進む.
/// </summary>
public interface IMissionEvent
{
	/// <summary>
	/// Must finish, since the player waits for it before starting the next event.
	/// </summary>
	IEnumerator eventCoroutine();
}
