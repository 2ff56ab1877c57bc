/*
 * A secretary character window with paged message text, created from one of two prefab sizes. Type
 * picks the character's pose sprite, and Text starts playback on the label's speed extension,
 * which Awake looks up once. PageLength, IsPageEnd and GoNextPage pass through to that extension
 * and return 0 or false when the label has none.
 */
using UnityEngine;
using PELDETRO;

namespace PELDETRO
{
    public static class SecretaryLookTypeExtension
    {
        public static string ToSpriteName(this SecretaryLookType type)
        {
            // Sprite names start at 1: enum value 0 gives "Pose1" and value 2 gives "Pose3".
            return string.Concat("Pose", ((int)type + 1).ToString());
        }
    }
}

public class View_SecretaryMessageWindow : MCView
{
    private PELDETRO.SecretaryLookType m_type;
    private UILabelChangeSpeedExtension m_extensionLabel;
    private string m_msg;

    public static View_SecretaryMessageWindow CreateS()
    {
        return Create(string.Empty);
    }

    public static View_SecretaryMessageWindow CreateM()
    {
        return Create("M");
    }

    private static View_SecretaryMessageWindow Create(string size)
    {
        // CreateS loads the prefab with no suffix and CreateM the one ending in M; the component
        // may sit on a child of the loaded root.
        var obj = Object.Instantiate(Resources.Load("_Common/_Secretary/View_SecretaryMessageWindow" + size, typeof(GameObject))) as GameObject;
        return obj.GetComponentInChildren<View_SecretaryMessageWindow>();
    }

    public PELDETRO.SecretaryLookType Type
    {
        get
        {
            return m_type;
        }
        set
        {
            // Setting the current value changes nothing, which is why Awake sets the sprite for
            // the starting type itself.
            if (m_type == value) return;
            m_type = value;
            Sprites["Secretary"].spriteName = m_type.ToSpriteName();
        }
    }

    public string Text
    {
        get
        {
            return m_msg;
        }
        set
        {
            // Null or empty text, or a missing extension, is ignored, and the previous message is
            // kept.
            if (string.IsNullOrEmpty(value) || m_extensionLabel == null)
            {
                return;
            }

            m_msg = value;

            m_extensionLabel.Play(m_msg);
        }
    }

    public int PageLength
    {
        get
        {
            return m_extensionLabel != null ? m_extensionLabel.PageLength : 0;
        }
    }
    
    public bool IsPageEnd
    {
        get
        {
            return m_extensionLabel != null ? m_extensionLabel.IsPageEnd : false;
        }
    }

    private void Awake()
    {
        InitInternalLabel();
        InitInternalSprite();
        // Labels and Sprites can be used only after the two Init calls above.
        m_extensionLabel = Labels["PGM_Text"].GetComponent<UILabelChangeSpeedExtension>();
        Sprites["Secretary"].spriteName = m_type.ToSpriteName();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public bool GoNextPage()
    {
        if (m_extensionLabel == null)
        {
            return false;
        }

        return m_extensionLabel.GoNextPage();
    }

    public void MoveWindowToBottom()
    {
        Vector3 d = Labels["PGM_Text"].transform.localPosition;
        // Each call lowers the text and the window sprite by another 176 units, so two calls move
        // them 352.
        d.y -= 176.0f;
        Labels["PGM_Text"].transform.localPosition = d;

        d = Sprites["wind_msg"].transform.localPosition;
        d.y -= 176.0f;
        Sprites["wind_msg"].transform.localPosition = d;
    }

    public void EnableMessageLoop()
    {
        // Does not check for a missing extension, so the label must carry one when this is called.
        m_extensionLabel.IsEnableMessageLoop = true;
    }
}
