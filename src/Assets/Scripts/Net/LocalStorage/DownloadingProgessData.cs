/*
 * Counts planned and finished downloads and raises DidChangeEvent after every change, so a
 * progress display updates only when the numbers move.
 */
using System;

namespace PELDETRO.Net
{
/// <summary>
/// ダウンロードに関する情報
/// ダウンロードの必要性が出る度に情報クラス作るのは不毛
/// 表示を客に任せると更新が無駄なのでイベントで
/// </summary>
public class DownloadingProgessData
{
    private int m_downloadEndNum;
    private int m_needDownloadNum;
    public event Action<DownloadingProgessData> DidChangeEvent;
    
    public DownloadingProgessData(){}


    public float ProgressValue
    {
        get {
			// Finished divided by needed, so 3 of 4 gives 0.75; with no downloads planned this is
			// 0/0, which yields NaN.
			return (float)m_downloadEndNum / (float)m_needDownloadNum;
		}
    }

    public bool IsNeedDownlaoding
    {
        get {return m_needDownloadNum > 0;}
    }
	
	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		m_needDownloadNum = m_downloadEndNum = 0;
		if (DidChangeEvent != null)
		{
			DidChangeEvent(this);
		}
	}
    
    /// <summary>
    /// ダウンロード予定数
    /// </summary>
    public void AddNeedDownlaodNum(int num)
    {
        m_needDownloadNum += num;
        if (DidChangeEvent != null)
        {
            DidChangeEvent(this);
        }
    }

    /// <summary>
    /// 終了した数
    /// </summary>
    public void AddDownloadEndNum(int num)
    {
        // Once the finished count reaches the needed count, further calls change nothing and raise
        // no event.
        if (m_downloadEndNum >= m_needDownloadNum)
        {
            return;
        }
        m_downloadEndNum += num;
        if (DidChangeEvent != null)
        {
            DidChangeEvent(this);
        }
    }
}
}
