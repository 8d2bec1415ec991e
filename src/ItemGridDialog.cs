/*
 * Shows items in a grid, each built from ItemElementPrefab with a sprite and a label. Closing runs
 * an optional callback and then closes the dialog.
 */
using System;
using UnityEngine;

public class ItemGridDialog : Dialog
{
    public GameObject ItemElementPrefab;
    public Action CloseButtonClickedAction;
    private UIGrid grid;

    public override void Activate()
    {
        SetGridReference();
        // Repositions the grid so that items added through AddElement before activation are laid
        // out.
        grid.Reposition();

        EventDelegate.Add(transform.FindChildRecursive("CloseButton").GetComponent<UIButton>().onClick, OnCloseButtonClicked);

        base.Activate();
    }

    public void AddElement(string p_spriteName, string p_labelText)
    {
        // AddElement can run before Activate, so the grid reference is looked up on demand.
        if (grid == null)
        {
            SetGridReference();
        }

        GameObject item = NGUITools.AddChild(grid.gameObject, ItemElementPrefab);
        item.FindChildRecursive("Sprite").GetComponent<UISprite>().spriteName = p_spriteName;
        item.FindChildRecursive("Label").GetComponent<UILabel>().text = p_labelText;
    }

    private void SetGridReference()
    {
        grid = transform.FindChildRecursive("ItemGrid").GetComponent<UIGrid>();
    }

    private void OnCloseButtonClicked()
    {
        if (CloseButtonClickedAction != null)
        {
            CloseButtonClickedAction();
        }

        Close();
    }
}
