/*
 * Holds a bonus icon's sprites and animation; Init sets the icon sprite from an item id.
 */
using UnityEngine;

public class View_RaidScore_BonusIcon : MonoBehaviour
{
    public UISprite Icon;
    public UISprite Text;
    public Animation BonusAnimation;

    public void Init(int id)
    {
        Icon.spriteName = PELDETRO.Item.GetSpriteName(id);
    }
}
