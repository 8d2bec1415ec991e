// Stand-in for NGUI's inventory example UIItemSlot: shows the observed item; a click swaps it with the item in hand.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
    static InvGameItem mDraggedItem;

    public UISprite icon;
    public UILabel label;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick() => mDraggedItem = Replace(mDraggedItem);
    void OnDrop(GameObject go) => mDraggedItem = Replace(mDraggedItem);

    void Update()
    {
        InvBaseItem bi = observedItem?.baseItem;
        if (icon != null)
        {
            icon.enabled = bi != null;
            if (bi != null) { icon.atlas = bi.iconAtlas; icon.spriteName = bi.iconName; icon.color = bi.color; }
        }
        if (label != null) label.text = observedItem?.name ?? "";
    }
}
