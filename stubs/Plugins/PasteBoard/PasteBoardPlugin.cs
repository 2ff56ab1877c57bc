// Stand-in for the native clipboard plug-in (PasteBoardPlugin): written from the calls in src/ (ListItem_InviteMenu1,
// UserPageProfile, Screen_Option); not the plug-in's code. A device part: the clipboard is a static string.
public static class PasteBoardPlugin
{
	/// <summary>What was last put on the clipboard.</summary>
	public static string Text { get; private set; }

	public static void Set(string text) { Text = text; }
}
