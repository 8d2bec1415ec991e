// Stand-in for NGUI's inventory example UIItemStorage: a fixed number of item places.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    List<InvGameItem> mItems = new List<InvGameItem>();

    public List<InvGameItem> items
    {
        get { while (mItems.Count < maxItemCount) mItems.Add(null); return mItems; }
    }

    public InvGameItem GetItem(int slot) => slot >= 0 && slot < items.Count ? mItems[slot] : null;

    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= items.Count) return item;
        InvGameItem prev = mItems[slot];
        mItems[slot] = item;
        return prev;
    }
}
