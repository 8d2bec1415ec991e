/*
 * Builds the bunny colour picker: InitialiseColors fills the grid with six swatch buttons, each
 * tagged with a BunnyColor value, a Color and a boy or girl icon picked from the profile's gender.
 * Initialise builds them and then calls UpdateSelectedColor with the profile's saved colour, so
 * the checkmark and the bunny model match the profile on entry. A swatch click updates checkmarks
 * and model and saves the swatch colour to the profile; Back deletes the swatches and Next opens
 * the skin menu.
 */
using UnityEngine;

public class BunnyCreateColorMenu : IMenu
{
    //Reference to Color menu Title Label
    public UILabel colorTitleLabel;

    //Color prefab that will be filled with BunnyColors
	public GameObject colorPrefab;

    ///Reference to color grid object so we can instantiate prefabs underneath it
	public GameObject bunnyColorsGrid;

    #region IMenu implementations
	public override void Initialise()
    {
        GA.API.Design.NewEvent("EditBunny:Action:Colour");
        InitialiseColors();
        colorTitleLabel.text = Framework.Localizer.Localize("TITLE_EDIT_BUNNY");

        // Has to follow InitialiseColors, since it searches the swatches that call creates.
        UpdateSelectedColor(Framework.SaveDataManager.CurrentProfile.BunnyColor);
    }

    public override void OnBackButtonClicked()
    {
        DeleteColorButtons();
        base.OnBackButtonClicked();
    }
    #endregion

    //When Next Button is clicked on color menu
    public void OnNextButtonClicked()
    {
        Framework.SoundManager.Play("MenuClick");
        Framework.MenuManager.ActivateMenu("BunnyCreateSkinMenu", false);
    }
    
    //when a specific color button (color swatch) is clicked on overall color menu
    public void OnColorButtonClicked(GameObject sender)
    {        
        Framework.SoundManager.Play("AccessoryChange");
        // sender is the ColorButton child, which holds the BunnyColorData and sends its messages
        // to this menu.
        Color _selectedColor = sender.GetComponent<BunnyColorData>().bunnyColor;
        UpdateSelectedColor(_selectedColor);
        // The profile stores the Color, not the BunnyColor ID, so reselection on entry depends on
        // colours matching.
        Framework.SaveDataManager.CurrentProfile.BunnyColor = sender.GetComponent<BunnyColorData>().bunnyColor;
    }

    //Called when Bunny Color Menu is entered. Instantiates the number of BunnyColors with UISprite and UIButton to be used
    public void InitialiseColors()
    {
        // Old swatches are removed so reopening the menu does not add a second set.
        foreach (Transform it in bunnyColorsGrid.transform)
        {
            Destroy(it.gameObject);
        }

        int maxColors = 6;
        // Indexes 0 to 5 are cast to BunnyColor; an index that matches no case keeps the prefab's
        // sprite and colour.
        for (int i = 0; i < maxColors; i++)
        {            
            GameObject _prefab = NGUITools.AddChild(bunnyColorsGrid, colorPrefab);
            // The prefab must contain ColorButton with CheckMark and BunnyIcon children; LockIcon
            // is optional and hidden when present.
            Transform _prefabTransform = _prefab.transform.FindChild("ColorButton");
            // Pointing the button's messages at this menu is what routes clicks to
            // OnColorButtonClicked.
            _prefabTransform.gameObject.GetComponent<UIButtonMessage>().target = gameObject;

            //Set enum data
            _prefabTransform.GetComponent<BunnyColorData>().bunnyColorID = (BunnyColor)i;

            //Disable lock icon
            if (_prefabTransform.FindChild("LockIcon"))
            {
                NGUITools.SetActive(_prefabTransform.FindChild("LockIcon").gameObject, false);
            }

            //Disable CheckMark Icon
            NGUITools.SetActive(_prefabTransform.FindChild("CheckMark").gameObject, false);

            //Set Bunny Icon Color in color menu
            Transform _swatchChild = _prefabTransform.transform.FindChild("BunnyIcon");

            switch ((BunnyColor)i)
            {               
                case BunnyColor.White:
                    // Only BoyBunny gets the boy icon; any other gender gets the girl icon, in
                    // every case below too.
                    if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.BoyBunny)
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyWhite";
                    else
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyWhiteGirl";

                    _prefabTransform.gameObject.GetComponent<BunnyColorData>().bunnyColor = Color.white;
                    break;
                case BunnyColor.Yellow:
                    if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.BoyBunny)
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyYellow";
                    else
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyYellowGirl";

                    _prefabTransform.gameObject.GetComponent<BunnyColorData>().bunnyColor = new Color(1f, 0.8f, 0f);
                    break;
                case BunnyColor.Blue:
                    if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.BoyBunny)
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyBlue";
                    else
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyBlueGirl";

                    _prefabTransform.gameObject.GetComponent<BunnyColorData>().bunnyColor = new Color(0.33f, 0.866f, 0.996f);
                    break;
                case BunnyColor.Pink:
                    if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.BoyBunny)
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyPink";
                    else
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyPinkGirl";

                    _prefabTransform.gameObject.GetComponent<BunnyColorData>().bunnyColor = new Color(1f, 0.4f, 0.6f);
                    break;
                case BunnyColor.Green:
                    if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.BoyBunny)
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyGreen";
                    else
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyGreenGirl";

                    _prefabTransform.gameObject.GetComponent<BunnyColorData>().bunnyColor = new Color(0.521f, 0.854f, 0.00117f);
                    break;
                case BunnyColor.Black:
                    if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.BoyBunny)
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyBlack";
                    else
                        _swatchChild.gameObject.GetComponent<UISprite>().spriteName = "iconColorChoosingBunnyBlackGirl";

                    _prefabTransform.gameObject.GetComponent<BunnyColorData>().bunnyColor = new Color(0.2f, 0.2f, 0.2f);
                    break;
            }            
        }
        
        // Asks the UIGrid to lay out the new children.
        bunnyColorsGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    //Turn On and Off Sprites when color button is pressed
    void UpdateSelectedColor(Color p_SelectedColor)
    {
        // Covers every BunnyColorData under the grid. Unity's Color equality is approximate, so a
        // saved colour close to a swatch's still matches. If none matches, every checkmark goes
        // off and the bunny is left unchanged.
        BunnyColorData[] _ColorOptions = bunnyColorsGrid.GetComponentsInChildren<BunnyColorData>();
        foreach (BunnyColorData colorItem in _ColorOptions)
        {        
            //Turn on color menu item that has same color being selected
            if (colorItem.bunnyColor == p_SelectedColor)
            {
                NGUITools.SetActive(EngineExtensions.FindChildRecursive(colorItem.transform, "CheckMark").gameObject, true);

                Color _storedColor = colorItem.gameObject.GetComponent<BunnyColorData>().bunnyColor;

                // The model is recoloured and refreshed for each swatch that matches.
                BunnyModification.Instance.ChangeMainColor(_storedColor);
                BunnyModification.Instance.SetBunnyAppearence();
            }
            else //Turn Off Checkmark on all color wells that are not selected
            {
                NGUITools.SetActive(EngineExtensions.FindChildRecursive(colorItem.transform, "CheckMark").gameObject, false);
            }
        }       
    }

    //Delete bunny color buttons to prep for bunny customization menu
    public void DeleteColorButtons()
    {
        foreach (Transform it in bunnyColorsGrid.transform)
        {
            Destroy(it.gameObject);
        }
    }
}
