/*
 * Keeps one loading screen reachable through the static SharedInstance, which is set in Awake and
 * cleared in OnDestroy. The object starts hidden, and its active state then follows a lock object
 * whose callback passes the lock state to SetActive. Callers show or hide the screen through
 * IsVisibleLock, and ForceVisibleOff resets the lock.
 */
using UnityEngine;
using MeldavelMC.Unity;

/// <summary>
/// 画面遷移の間の待ち受けローディング画面
/// </summary>
public class View_NowLoading : MonoBehaviour
{
    // ################################ >> Public Fields
    
    // ################################ >> Private Fields

    private MCCountingLock		m_bVisibleLock;
    
    // ################################ >> Protected Fields
    
    // ################################ >> Public Consts
    
    // ################################ >> Private Consts
    
    // ################################ >> Protected Consts
    
    // ################################ >> Constructor / Destructor / etc...
    
    // ################################ >> MonoBehaviour methods
    
    // ################################ >> Public methods
    public static GameObject Create()
    {
        // Instantiate returns an Object, so the as cast yields null if the loaded prefab is not a
        // GameObject.
        return Instantiate(Resources.Load("_Common/Screen_Loading")) as GameObject;
    }
    
    public static View_NowLoading SharedInstance { get; private set; }
    
    public bool IsVisibleLock {
        get { return m_bVisibleLock.IsLock; }
        set { m_bVisibleLock.IsLock = value; }
    }

    public void ForceVisibleOff()
    {
        m_bVisibleLock.Reset();
    }
    
    // ################################ >> Protected methods
    
    // ################################ >> Private methods
    
    void Awake()
    {
        SharedInstance = this;
        // The screen is hidden before the lock is built, so it stays off until the lock's callback
        // first turns it on.
        gameObject.SetActive(false);
        m_bVisibleLock = new MCCountingLock((bool bLock) =>
         {
            gameObject.SetActive(bLock);
        });
    }

    void OnDestroy()
    {
        // Clearing the static reference keeps later callers from reaching a destroyed screen
        // through SharedInstance.
        SharedInstance = null;
    }
}
