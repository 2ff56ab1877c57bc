/// <summary>
/// Title-and-text row of the raid top list. Its prefab is loaded lazily from Resources into a
/// static field that the destruction of any instance clears.
/// </summary>
public class ListItem_RaidTop_Notes : MCView
{
    private static UnityEngine.GameObject s_prefab = null;

    public static UnityEngine.GameObject Prefab
    {
        get
        {
            if (s_prefab == null)
            {
                s_prefab = UnityEngine.Resources.Load("_Raid/_Top/ListItem_RaidTop_Notes") as UnityEngine.GameObject;
            }
            return s_prefab;
        }
    }

    protected override void OnDestroy()
    {
        s_prefab = null;
        base.OnDestroy();
    }

    public void Init(string title, string text)
    {
        // Runs before the two label lookups.
        InitInternalLabel();

        Labels["PGM_Title"].text = title;
        Labels["PGM_Text"].text = text;
    }
}
