/*
 * Shows a notice overlay. InitDisp builds the label lookup and then puts the given text into
 * PGM_TextNotes.
 */
using UnityEngine;

public class View_NotHeldMask : MCView
{
    void Awake()
    {
        
    }
    void Start()
    {
        
    }
    #region Unity Function
    override protected void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion
    public void InitDisp(string dispStr)
    {

        InitInternalLabel();

        Labels["PGM_TextNotes"].text = dispStr;
    
    }   
    
    
}
