using UnityEngine;
using MeldavelMC;

/// <summary>
/// メモリ占有量を非常に小さく表示する.
/// </summary>
public class DispMemorySize : MonoBehaviour
{
    /// <summary>
    /// 内部ラベル.
    /// </summary>
    UILabel m_label;

    /// <summary>
    /// 生成時に呼ばれる.
    /// </summary>
    void Awake()
    {
        // リリース時は破棄する.
        Destroy(gameObject);
    }

    /// <summary>
    /// Raises the first frame update event.
    /// </summary>
    void Start()
    {
        m_label = GetComponent<UILabel>();

        // The first refresh comes after 0.1 s and then once a second. The method is looked up by
        // name, so renaming UpdateDisp silently stops the refresh.
        InvokeRepeating("UpdateDisp", 0.1f, 1.0f);
    }

    /// <summary>
    /// 表示を更新する.
    /// </summary>
    void UpdateDisp()
    {
        uint a = Profiler.usedHeapSize / 1024;
        // Heap bytes divided by 1024 give kB. systemMemorySize is in MB, so times 1024 also gives
        // kB: 2048 MB shows as 2097152 kB.
        m_label.text = string.Format("Memory: {0}[kB] / {1}[kB]", a, SystemInfo.systemMemorySize * 1024);
    }
}
