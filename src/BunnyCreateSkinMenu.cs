/*
 * Lists the bunny body skins as buttons and applies the one picked. Initialise rebuilds the grid
 * from the prefab, then marks the profile's current skin. Each button's UIButtonMessage targets
 * this menu, so a click reaches OnSkinClicked, which updates the check marks, the shown bunny and
 * the profile. Next moves on to nextMenu.
 */
using UnityEngine;
using System.Collections.Generic;

public class BunnyCreateSkinMenu : IMenu
{
    public UILabel skintTitleLabel;
    public GameObject skinPrefab;
    public GameObject bunnySkinsGrid;

    public string nextMenu = "BunnyCreateNameMenu";
    public string previousMenu = "BunnyCreateColorMenu";

    //***************************************************************************
    // IMenu
    //***************************************************************************
    public override void Initialise()
    {
        GA.API.Design.NewEvent("EditBunny:Action:Skin");

        // The grid must be rebuilt first, because UpdateSelectedSkin finds its check marks among
        // the grid's children.
        InitialiseSkins();

        skintTitleLabel.text = Framework.Localizer.Localize("TITLE_EDIT_BUNNY");
        UpdateSelectedSkin(Framework.SaveDataManager.CurrentProfile.BunnySkinID);
    }

    public override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
    }

    public void OnNextButtonClicked()
    {
        Framework.SoundManager.Play("MenuClick");

        Framework.MenuManager.ActivateMenu(nextMenu, false);
    }

    public virtual void OnSkinClicked(GameObject sender)
    {
        Framework.SoundManager.Play("AccessoryChange");

        BunnyBodyDecals skinID = sender.GetComponent<BunnySkinID>().skinID;
        UpdateSelectedSkin(skinID);

        // Every clicked skin is applied and stored on the current profile; no lock or purchase
        // check runs here.
        Framework.SaveDataManager.CurrentProfile.BunnySkinID = skinID;
    }

    //***************************************************************************
    // Back-end
    //***************************************************************************
    public void InitialiseSkins()
    {
        // With sorting off, the grid keeps insertion order, and the loop below sets that order.
        bunnySkinsGrid.GetComponent<UIGrid>().sorted = false;
        // Children are copied to a list first, so the transform is not enumerated while its
        // children are destroyed. DestroyImmediate removes them at once, so only the new buttons
        // are laid out.
        List<GameObject> childGameObjects = new List<GameObject>();
        foreach (Transform child in bunnySkinsGrid.transform)
        {
            childGameObjects.Add(child.gameObject);
        }
        foreach (GameObject child in childGameObjects)
        {
            GameObject.DestroyImmediate(child);
        }

        // A skin's position in this array gives its sprite number; the second array gives the
        // display order.
        BunnyBodyDecals[] unsortedSkinsItems =
			new BunnyBodyDecals[12] { BunnyBodyDecals.Blank, BunnyBodyDecals.Giraffe, 
            BunnyBodyDecals.Square, BunnyBodyDecals.Stripe, BunnyBodyDecals.Spots, 
            BunnyBodyDecals.WindSuit, BunnyBodyDecals.Star, BunnyBodyDecals.Flames, 
            BunnyBodyDecals.Heart, BunnyBodyDecals.Flower, BunnyBodyDecals.Pirate, 
            BunnyBodyDecals.VillainMask };

		BunnyBodyDecals[] finalSortedSkinsItems =
			new BunnyBodyDecals[12] { BunnyBodyDecals.Blank, BunnyBodyDecals.Star, BunnyBodyDecals.Flower, 
			BunnyBodyDecals.Square, BunnyBodyDecals.Giraffe, BunnyBodyDecals.Stripe,
			BunnyBodyDecals.Spots, BunnyBodyDecals.WindSuit, BunnyBodyDecals.Flames, 
			BunnyBodyDecals.Heart, BunnyBodyDecals.Pirate, BunnyBodyDecals.VillainMask
        };
        
		for (int j=0; j<finalSortedSkinsItems.Length; j++)
        {
            // i is the skin's index in the unsorted array and is used for its sprite name. Star is
            // at index 6, so its button, placed second, shows sprite "06skin". Every entry of the
            // sorted array must also appear here, or FindIndex returns -1.
            int i = System.Array.FindIndex(unsortedSkinsItems, item => item == finalSortedSkinsItems[j]);
            BunnyBodyDecals skin = unsortedSkinsItems[i];
            GameObject skinHolder = NGUITools.AddChild(bunnySkinsGrid, skinPrefab);
            // Price and carrot markers stay visible only when the game ID is KNOWLEDGE.
            if (Framework.GameManager.GetGameID() != "KNOWLEDGE")
            {
                skinHolder.FindChildRecursive("PriceLabel").SetActive(false);
                skinHolder.FindChildRecursive("CarrotSmall").SetActive(false);
            }
            Transform skinButton = skinHolder.transform.FindChild("SkinButton");
            // Clicks are messaged to this menu, where OnSkinClicked reads the BunnySkinID set on
            // this same button.
            skinButton.gameObject.GetComponent<UIButtonMessage>().target = base.gameObject;

            skinButton.GetComponent<BunnySkinID>().skinID = skin;
            skinButton.GetComponent<BunnySkinID>().IAPID = SkinIAPItems.GetCharacterSkinIAPIItem(skin);

            // The lock and check mark start hidden; UpdateSelectedSkin then shows the selected
            // skin's check mark.
            NGUITools.SetActive(skinButton.FindChild("LockIcon").gameObject, false);
            NGUITools.SetActive(skinButton.FindChild("CheckMark").gameObject, false);
            Transform skinIcon = skinButton.transform.FindChild("SkinIcon");

            //Update icon
            string skinIndex = (i < 10) ? "0" + i.ToString() : i.ToString();
            UISprite skinSprite = skinIcon.gameObject.GetComponent<UISprite>();
            skinSprite.spriteName = skinIndex + "skin";
            UISpriteData spriteData = skinSprite.atlas.GetSprite(skinSprite.spriteName);
            // Keeps the sprite's height and sets its width to the padded sprite's aspect ratio,
            // using integer maths. A height of 100 with a 120x80 padded sprite gives a width of
            // 150.
            skinSprite.width = skinSprite.height * (spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) / (spriteData.height + spriteData.paddingTop + spriteData.paddingBottom);
        }
        bunnySkinsGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void UpdateSelectedSkin(BunnyBodyDecals p_SelectedSkin)
    {
        // Only buttons whose skinID equals the selection get a check mark, so a skin with no
        // button leaves every mark off.
        BunnySkinID[] skinButtons = bunnySkinsGrid.GetComponentsInChildren<BunnySkinID>();

        foreach (BunnySkinID skinButton in skinButtons)
        {
            // Add check mark if skin is selected, remove otherwise
            if (skinButton.skinID == p_SelectedSkin)
            {
                NGUITools.SetActive(skinButton.transform.FindChild("CheckMark").gameObject, true);
            }
            else
            {
                NGUITools.SetActive(skinButton.transform.FindChild("CheckMark").gameObject, false);
            }
        }

        // Applies the skin to the displayed bunny model as well as to the buttons.
        BunnyModification.Instance.ChangeBodyDecal(p_SelectedSkin);
        BunnyModification.Instance.SetBunnyAppearence();
    }
}
