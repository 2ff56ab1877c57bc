/*
 * Shows a dialog with the total, paid and free YC counts; Open loads its prefab once and reuses it
 * on later calls.
 */
using UnityEngine;

public class View_Dialog_YC_Check : MCView
{
    private static GameObject s_myPrefab = null;

    //==============================================================
    public static View_Dialog_YC_Check Open( int paidYC, int freeYC )
    {
        // Loaded from Resources on the first call and kept in the static field afterwards.
        if( null == s_myPrefab ) 
        { 
            s_myPrefab = Resources.Load( "_OptionConfig/Dialog_YC_Check" ) as GameObject;
        }

        View_Dialog_YC_Check view = ((GameObject)GameObject.Instantiate(s_myPrefab)).GetComponent<View_Dialog_YC_Check>();
        view.InitInternal( paidYC, freeYC );

        return view;
    }

    //==============================================================
    private void InitInternal(int paidYC, int freeYC)
    {
        // Label lookups must exist before the texts are set; "#,0" groups thousands, e.g. 1234
        // paid and 56 free show a total of 1,290.
        this.InitInternalLabel();

        // PGM_YCNum
        this.Labels["PGM_YCNum"].text = (paidYC+freeYC).ToString("#,0");

        // PGM_MoneyYC
        this.Labels["PGM_MoneyYC"].text = paidYC.ToString("#,0");

        // PGM_FreeYC
        this.Labels["PGM_FreeYC"].text = freeYC.ToString("#,0");
    }

    /// <summary>
    /// Closing destroys the dialog's own GameObject.
    /// </summary>
    private void DidTapClose()
    {
        Destroy( this.gameObject ); 
    }
}
