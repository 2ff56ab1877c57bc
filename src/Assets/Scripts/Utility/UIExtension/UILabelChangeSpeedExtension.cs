/*
 * Types text into a UILabel or UISysFontLabel one step at a time and splits it into pages. Start
 * finds the label, applies a default delay, and either auto-plays the label's own text or clears
 * it, then sets m_bStarted. Play waits for that flag, wraps the text to MaxLineTextLength, splits
 * it into lines, counts pages and takes the first page. UpdateLabelText then reveals the page by
 * rescheduling itself every DelaySeconds. GoNextPage first completes a page still being typed,
 * then pulls the next MaxLineCount lines through the shared m_nowMsgLineNum cursor. At the end it
 * either loops or sends DidEndFunctionName.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// UILabelChangeSpeed extension.
/// </summary>
public class UILabelChangeSpeedExtension : MonoBehaviour {
	/// <summary>
	/// Forms the page-break tag "[P]"; WrapText also accepts lowercase p.
	/// </summary>
	private const char		REPAGING_TAG_KEY	= 'P';

	public float		DelaySeconds;
	public bool			PlayAutomatically;
	public float		PlayAutomaticallyDelaySeconds;
	public GameObject	DidEndFunctionTarget;
	public string		DidEndFunctionName;

	public int			MaxLineTextLength;	// 行の最大文字数
	public int			MaxLineCount;		// ページに書き出せる最大行数

	private int			m_nowLength;
	private bool		m_bEnded = true;
	private string		m_nowPageText;
	private int			m_nowPageIndex;
	private int			m_pageLength;
	private bool		m_bStarted;

	private int			m_nowMsgLineNum;
	private string[]	m_msgLines;


	/// 
	/// テキストの送信が始まっているかどうか
	/// 
	public bool	IsBeganPlay { get; private set; }

	/// 
	/// 最後のページの文字がすべて表示されたかどうか
	/// この値は、ページが進むごとにリセットされないことに注意してください
	/// 
	public bool	IsDispLastPageLastChar { get; private set; }


	private IUILabel	m_targetLabel;

	/// <summary>
	/// Start this instance.
	/// </summary>
	IEnumerator Start() {
		// A zero delay becomes 0.04 seconds here. If DelaySeconds is set to zero after Start,
		// UpdateLabelText shows each page at once.
		if( DelaySeconds == 0.0f ) {
			DelaySeconds = 0.04f;
		}
		IsBeganPlay = false;
		IsDispLastPageLastChar = false;

		// With a UILocalize attached, waits one frame before the label text is read.
		if( this.GetComponent<UILocalize>() != null ) {
			yield return null;
		}
		m_targetLabel = this.GetComponent<UILabel>();
		if( m_targetLabel == null ) {
			m_targetLabel = this.GetComponent<UISysFontLabel>();
			if( m_targetLabel == null ) {
				// Without a supported label, m_bStarted stays false, so PlayInternal keeps
				// waiting.
				yield break;
			}
		}

		if( PlayAutomatically ) {
			var			text = m_targetLabel.Text;
			// The label's own text is kept for Play and cleared, so it does not show before typing
			// starts.
			m_targetLabel.Text = "";
			yield return new WaitForSeconds( PlayAutomaticallyDelaySeconds );
			Play( text );
		}
		else {
			m_targetLabel.Text = "";
		}

		m_bStarted = true;
	}

	/// <summary>
	/// メッセージを送信する
	/// </summary>
	public void Play( string text ){
		StartCoroutine( PlayInternal( text ) );
	}

	private IEnumerator PlayInternal( string text ){
		while( !m_bStarted ) yield return null;

		m_nowLength = 0;
		m_nowMsgLineNum = 0;
		m_bEnded = false;
		IsBeganPlay = true;
		IsDispLastPageLastChar = false;

		InitMessageLines( text );
		InitPage();

		m_targetLabel.Text = string.Empty;
		// Cancels any reveal still scheduled from an earlier Play before starting a new one.
		CancelInvoke( "UpdateLabelText" );
		UpdateLabelText();
	}

	/// <summary>
	/// Uls the label change text.
	/// </summary>
	void UpdateLabelText() {
		if( m_bEnded ) {
			return;
		}

		if( DelaySeconds == 0.0f ) {
			SkipText();
			return;
		}

		AddLengthCount();

		// サイズを越えないように補正
		m_nowLength = Mathf.Min( m_nowLength, m_nowPageText.Length );

		m_targetLabel.Text = m_nowPageText.Substring( 0, m_nowLength );

		// The page is complete; no further Invoke is scheduled until GoNextPage.
		if( m_nowPageText.Length == m_nowLength ) {
			m_bEnded = true;
			if( IsLastPage ) {
				IsDispLastPageLastChar = true;
			}

			return;
		}

		Invoke( "UpdateLabelText", DelaySeconds );
	}

	/// <summary>
	/// 文字数をインクリメントする
	/// その際、カラー指定などはインクリメントしない（２回送りしないと処理が行われないようにする）
	/// </summary>
	private void AddLengthCount(){
		// Visible characters advance by 1. "[-]" advances by 4 and "[" + 6 chars + "]" advances by
		// 9, so a tag appears together with the character after it. Any other "[" advances by 1.
		if( m_nowPageText.Length <= m_nowLength )	return;

		string	txt = m_nowPageText;
		int		i = m_nowLength;
		char	c = m_nowPageText[i];

		if( c != '[' ){
			m_nowLength++;
			return;
		}

		// カラーリセット
		if( i + 2 < txt.Length && txt[i + 1] == '-' && txt[i + 2] == ']' ){
			m_nowLength += 4;
			return;
		}

		// カラー指定
		if( i + 7 < txt.Length && txt[i + 7] == ']' ){
			m_nowLength += 9;
			return;
		}

		m_nowLength++;
	}

	/// 
	/// メッセージラインのメッセージ送信用テキスト初期化
	/// 
	private void InitMessageLines( string message ){
		// 文字列を一文字ずつ確認して折り返しを入れる位置を記憶する。
		string	messageWrap = this.WrapText(message, MaxLineTextLength);

		// 記憶した折り返し位置でテキストを分割する。
		m_msgLines = messageWrap.Split( '\n' );
	}

	/// 
	/// 指定したメッセージのリセット	(EscapeSTRを拡張し、すでに展開したテキストをここで展開する)
	/// 
	private void InitPage(){
		// Play always sets m_msgLines first; this guards calls made before any text exists.
		if( m_msgLines == null )	return;

		m_pageLength = CalcuPageLength();
		m_nowPageIndex = 0;
		m_nowPageText = this.GetNowPageText();
	}

	/// 
	/// メッセージページを何ページ作るか計算
	/// 
	private int CalcuPageLength(){
		// 行のオーバーをさせないためにページを呼ぶ為の計算
		int		nowLineLength = 0;
		// Starts at one page and adds a page at each [P] line, or when MaxLineCount lines fill up
		// and more follow. With MaxLineCount 3, 7 lines gives 3 pages and 6 lines gives 2.
		int		pageLength = 1;
		for( int i=0; i<m_msgLines.Length; i++ ) {
			string	txt = m_msgLines[i];
			if( txt.Contains( RepagingTag ) ) {
				// Pタグが見つかったので強制的に改ページさせる
				pageLength++;
				nowLineLength = 0;
			}else{
				nowLineLength++;
				if( nowLineLength >= MaxLineCount && i+1 < m_msgLines.Length ) {
					// MaxLineCount行に達してしまうので改ページさせる
					pageLength++;
					nowLineLength = 0;
				}
			}
		}
		return pageLength;
	}

	/// <summary>
	/// メッセージ送信完了を通知
	/// </summary>
	private void SendDidEndMessage(){
		if( string.IsNullOrEmpty( DidEndFunctionName ) ) return;

		// With no target set, the message goes to this object.
		if( DidEndFunctionTarget == null ) DidEndFunctionTarget = gameObject;
		DidEndFunctionTarget.SendMessage( DidEndFunctionName, this.gameObject, SendMessageOptions.DontRequireReceiver );
	}

	/// 
	/// 次のページへ
	/// 最終ページへ到達し、文字列を表示しきると１つのメソッドになる
	/// 送信中、文字列が表示しきれていない場合はスキップされ、次のページへ行かないことに注意
	/// ページ送信終了後、OnPageEndXXXXXが送信される
	/// 
	public bool	GoNextPage() {
		if( !IsBeganPlay )	return false;
		if( m_msgLines == null )	return false;
		if( IsPageEnd )		return false;


		// テキスト送信中ならスキップ
		if( !m_bEnded ) {
			// The first call while typing only completes the page; a later call advances.
			SkipText();
			return false;
		}

		
		// ページングをインクリメントし、すでにページを越えているなら
		// 再生を終了させ、イベントを送信する。
		m_nowPageIndex++;
		if( IsPageEnd ) {
			// Looping needs at least two pages; the line cursor and last-page flag reset so the
			// first page is pulled again.
			if( m_bMessageLoop && m_pageLength > 1 ) {
				// 繰り返し再生かつページ数が2ページ以上
				m_nowPageIndex = 0;
				m_nowMsgLineNum = 0;
				IsDispLastPageLastChar = false;
			}else{
				// 再生終了
				SendDidEndMessage();
				return false;
			}
		}

		m_nowPageText = GetNowPageText();
		m_bEnded = false;
		m_nowLength = 0;

		// ラベルの更新を行う
		UpdateLabelText();
		return true;
	}

	/// 
	/// メッセージラインから指定ページの1ページ分のテキストを取り出す
	/// 
	/// <returns>The now page text.</returns>
	private string GetNowPageText(){
		if( m_msgLines == null )	return string.Empty;


		string	textEw = string.Empty;
		// Takes up to MaxLineCount lines from the shared cursor, joining them with newlines except
		// after the page's last line or the final line. It advances m_nowMsgLineNum per line and
		// stops early at a line with "[P]", removing the tag.
		for( int n=m_nowMsgLineNum, i=0; i<MaxLineCount && n+i < m_msgLines.Length; i++ ) {
			textEw += m_msgLines[n + i];
			if( i != MaxLineCount - 1 && n+i != m_msgLines.Length - 1 )	textEw += "\n";

			m_nowMsgLineNum++;
			if( textEw.Contains( RepagingTag ) ) {
				textEw = textEw.Replace("[P]","");
				break;
			}
		}

		return textEw;
	}

	/// 
	/// ページ数を返す
	///
	public int PageLength {
		get{ return m_pageLength; }
	}

	/// 
	/// 現在表示しているページが最終ページかどうか
	/// 
	public bool IsLastPage { get{ return m_nowPageIndex >= m_pageLength-1; } }

	/// 
	/// IndexがPageLengthと等しい場合、false
	/// (次のページを進めるAを押した際、最終ページであることを検出するため)
	///
	public bool IsPageEnd { get{ return m_nowPageIndex >= m_pageLength; } }

	/// 
	/// ページ送りが終わった際、最初のページに戻すかどうか
	/// 
	public bool IsEnableMessageLoop {
		get { return m_bMessageLoop; }
		set { m_bMessageLoop = value; }
	}
	private bool	m_bMessageLoop;

	/// 
	/// テキストを直接表示
	/// 
	public void SkipText(){
		// Shows the rest of the page immediately; pending Invokes stop because m_bEnded is now
		// true.
		if( m_bEnded )	return;
			
		m_bEnded = true;
		m_targetLabel.Text = m_nowPageText;
		if( IsLastPage ) {
			IsDispLastPageLastChar = true;
		}
	}

	/// <summary>
	/// テキストを指定文字数で折り返す。
	/// 
	/// </summary>
	/// <returns>折り返し済みテキスト。</returns>
	/// <param name="text">折り返し前テキスト</param>
	private string	WrapText( string text, int maxLineTextLength ) {
		// 変更点 エスケープシーケンスとして使われている\\nを改行制御文字列\nへ正規化する
		// 改行は特殊でMaxLineTextLengthから+1の文字列は改行するのをやめるように
		text = text.Replace( "\\n", "\n" );

		// Walks the text counting down visible characters per line; "[-]" and valid color tags do
		// not count. At "[P]" it emits the pending text, then "[P]" and a newline. When the count
		// hits zero it ends the line, reusing a following newline if there is one. With max 4,
		// "abcdefgh" becomes "abcd\nefgh".
		var	textEw = new System.Text.StringBuilder();
		int	messageLen = text.Length;
		int	length = maxLineTextLength;
		int	current_position = 0;
		int	i;
		for( i = 0; i < messageLen; ++i ) {
			if( text[ i ] == '\n' ) {
				// 改行位置が見つかった場合、現在行を折り返す。
				// 文字カウンターをリセット
				length = maxLineTextLength;
				// 行頭から現在位置の文字列をセット
				textEw.Append( text.Substring( current_position, i - current_position + 1 ) );
				// 行送り
				current_position = i + 1;
			}
			else {
				// 次の改行位置がここで、maxLineTextLengthと同じならここでブレイクする
				if( text[ i ] == '[' && i + 2 < messageLen ) {
					if( text[ i + 1 ] == '-' && text[ i + 2 ] == ']' ) {
						// i++された分を戻す
						i += 2;
						continue;
					}
					// [i]のiがhex文字列か調べる
					else if( i + 7 < messageLen && text[ i + 7 ] == ']' ) {
						// Labelコンポネネントでは色指定の大文字小文字は識別しない。
						// そのため、比較には必ず大文字にして比較する
						if( NGUITools.EncodeColor( NGUITools.ParseColor( text, i + 1 ) ) == text.Substring( i + 1 , 6 ).ToUpper() ) {
							// OK!!
							// i++された分を戻す
							i += 7;
							continue;
						}
					}else if( text[i+1] == char.ToLower( REPAGING_TAG_KEY ) || text[i+1] == char.ToUpper( REPAGING_TAG_KEY ) ){
						if( text[i+2] == ']' ) {
							// 強制改ページ(Pタグだ)
							length = maxLineTextLength;
							textEw.Append( text.Substring(current_position, i - current_position) );
							textEw.Append( RepagingTag );
							textEw.Append( "\n" );
							i += 2;
							current_position = i + 1;
							continue;
						}
					}
				}

				--length;
				if( 0 >= length ) {
					// 区切り時は改行位置よりも末側にあるので、length 0 で折り返す。
					length = maxLineTextLength;
					if( i + 1 >= text.Length ) {
						// 終端に当たった場合は末尾まで切る
						textEw.Append( text.Substring( current_position, i - current_position + 1 ) );
						// Setting current_position to i and breaking makes the tail check below
						// fail, so the end is not appended twice.
						current_position = i;
						break;
					}
					else {
						// 折り返し文字列判定
						// これが真なら\nは不要
						if( text[ i + 1 ] == '\n' ) {
							// 改行が必要な場合
							textEw.Append( text.Substring( current_position, i - current_position + 2 ) );
							// 改行をスキップ
							++i;
						}
						else {
							// 改行不要
							textEw.Append( text.Substring( current_position, i - current_position + 1 ) );
							textEw.Append( "\n" );
						}
						// 行送り
						current_position = i + 1;
					}
				}
			}
		}
		// 未出力の文字列を出力する。
		if( current_position < i ) {
			textEw.Append( text.Substring( current_position, i - current_position ) );
		}

		return textEw.ToString();
	}

	/// <summary>
	/// Always the uppercase form "[P]", which CalcuPageLength and GetNowPageText search for.
	/// </summary>
	private string RepagingTag { get { return "[" + REPAGING_TAG_KEY + "]"; } }
}
