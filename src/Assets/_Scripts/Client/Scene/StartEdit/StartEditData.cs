/// <summary>
/// Holds the start edit form values; ids default to INVALID_ID, names to empty strings.
/// </summary>
public class StartEditData
{
    public const int INVALID_ID = -1;

    public int HometownId = INVALID_ID;
    public string TeamName = string.Empty;
    public string OwnerName = string.Empty;
    public int FanTeamId = INVALID_ID;
}
