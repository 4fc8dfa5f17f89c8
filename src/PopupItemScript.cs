using I2.Loc;
using UnityEngine;
using UnityEngine.UI;


public class PopupItemScript : PopupScript
{
    public Image itemPreview;

    /// <summary>
    /// Shows the congratulation texts and the unlocked item's shop sprite.
    /// </summary>
    public void Init(CustomizationItem item)
    {
        InitText(ScriptLocalization.Get("SHOP_UNLOCK_CONGRATS"),ScriptLocalization.Get("SHOP_UNLOCK_WIN"));
        itemPreview.sprite = item.shopSprite;
    }
}
