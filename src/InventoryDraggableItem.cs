/*
 * Fills the floating copy shown while dragging with the holder's localized name, amount and icon,
 * sizing the icon from its own current height.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI;
using UnityEngine;

public class InventoryDraggableItem : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel ItemNameLabel;
    public UILabel ItemAmountLabel;

    public void Init(ItemHolder itemHolder)
    {
        ItemNameLabel.text = Localization.Get(itemHolder.Item.LocalizedName);
        ItemAmountLabel.text = itemHolder.Amount.ToString();
        IconSprite.spriteName = itemHolder.Item.IconSprite;
        GameHelper.SetSpriteSizeByHeight(IconSprite, IconSprite.height);
    }
}
