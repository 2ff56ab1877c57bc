// Stand-in for the native plug-in that tells whether another app plays audio (PlayAudioCheckerPlugin): written from the
// calls in src/ (YTSSoundControl); not the plug-in's code. A device part: no other app plays unless a test says so.
public static class PlayAudioCheckerPlugin
{
	/// <summary>Whether another app is playing audio on the device (false on this machine).</summary>
	public static bool OtherAppPlaying { get; set; }

	public static bool IsPlay() { return OtherAppPlaying; }
}
