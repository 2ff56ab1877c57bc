// Stand-in for the native idle-timer (auto sleep) plug-in (IdleTimerPlugin): written from the calls in src/ (BootLoad);
// not the plug-in's code. A device part: it only keeps whether sleep is held off and whether the hold is suspended.
public class IdleTimerPlugin
{
	/// <summary>True between DisablingStartSleepMode and DisablingEndSleepMode.</summary>
	public bool IsSleepDisabled { get; private set; }
	/// <summary>True between Suspend and Resume (the app is in the background).</summary>
	public bool IsSuspended { get; private set; }
	/// <summary>Whether the device may sleep now.</summary>
	public bool CanSleep { get { return !IsSleepDisabled || IsSuspended; } }

	public void DisablingStartSleepMode() { IsSleepDisabled = true; }
	public void DisablingEndSleepMode() { IsSleepDisabled = false; }
	public void Suspend() { IsSuspended = true; }
	public void Resume() { IsSuspended = false; }
}
