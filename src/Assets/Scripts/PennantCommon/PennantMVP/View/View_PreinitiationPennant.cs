/// <summary>
/// Shows a pre-start notice: it fills the first text label and, only when the prefab has one, a
/// second label that defaults to empty.
/// </summary>
public class View_PreinitiationPennant : MCView {
	public void InitDisp( string msg_1, string msg_2 = "" ) {
		InitInternalLabel();
        Labels["PGM_PreinitiationText_1"].text = msg_1;
		if( Labels.ContainsKey( "PGM_PreinitiationText_2" ) ) {
			Labels["PGM_PreinitiationText_2"].text = msg_2;
		}
	}
	
	protected override void OnDestroy() {
        base.OnDestroy();
    }
}
