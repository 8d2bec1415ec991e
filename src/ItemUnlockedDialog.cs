/*
 * Shows which vehicle was unlocked. Activate maps unlockedVehicle by its position in a fixed list
 * to a sprite and a two-digit name key, sizes the sprite to its aspect ratio and fills the labels.
 * Use stores the vehicle in the current profile and saves; Next and Later only close.
 */
using UnityEngine;

public class ItemUnlockedDialog : Dialog
{
    public CharacterModels unlockedVehicle
    {
        get; set;
    }

    public override void Activate()
    {
        base.Activate();
        // This array and the sprite names below are parallel, so one index selects both the sprite
        // and the name key.
        CharacterModels[] vehicleIDArray = new[]
        {
            CharacterModels.Bunny, CharacterModels.BunnyWings, CharacterModels.BunnyBook, CharacterModels.BunnyCarpet,
            CharacterModels.BunnyHelicopter, CharacterModels.BroomBunny, CharacterModels.BunnyHoverboard,
            CharacterModels.RocketBunny, CharacterModels.DragonBunny, CharacterModels.ATV, CharacterModels.JetPack, CharacterModels.TimeMachine
        };
        string[] vehicleSpriteNames = new[]
        {
            "basicBunny", "wingsBunny", "bookBunny", "carpetBunny", "helicopterBunny", "broomBunny", "hoverBunny",
            "rocketBunny", "dragonBunny", "atvBunny", "jetpackBunny", "timemachineBunny"
        };
        //manually set the sprite's size, otherwise it will scale up to 2048 x 2048 atlas size
        UISprite vehicleSprite = gameObject.FindChildRecursive("Sprite").GetComponent<UISprite>();
        // A vehicle missing from the list gives -1, and the next line would then index out of
        // range.
        int index = System.Array.FindIndex(vehicleIDArray, item => item == unlockedVehicle);
        vehicleSprite.spriteName = vehicleSpriteNames[index];

        var spriteData = vehicleSprite.atlas.GetSprite(vehicleSprite.spriteName);
        // Keeps the padded sprite's aspect ratio at the current height: height 100 with a 200x100
        // frame and no padding gives width 200.
        vehicleSprite.width = vehicleSprite.height * (spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) / (spriteData.height + spriteData.paddingTop + spriteData.paddingBottom);

        //set the item name, make sure it is two chars long (for localized name)
        string vehicleNumber = index < 10 ? "0" + index.ToString() : index.ToString();

        //set the localized names
        SetLabelText("Title", "DIALOG_ITEM_UNLOCKED_TITLE");
        // Index 3 gives "03" and the key LABEL_SHOP_FREE_VEHICLE_TITLE_03. Line breaks are
        // stripped so the name stays on one line.
        SetLabelText("ItemName", "LABEL_SHOP_FREE_VEHICLE_TITLE_" + vehicleNumber, true);
        SetLabelText("HelpText", "DIALOG_ITEM_UNLOCKED_HELP", false, Framework.Localizer.Localize("BUTTON_SHOP"));
        SetLabelText("UseText", "DIALOG_ITEM_UNLOCKED_USE");
        SetLabelText("LaterText", "DIALOG_ITEM_UNLOCKED_LATER");
    }

    public void OnNextClicked()
    {
        Close();
    }

    public void OnUseClicked()
    {
        //save bunny and color
        Framework.SoundManager.Play("MenuClick");

        Framework.SaveDataManager.CurrentProfile.BunnyVehicleID = unlockedVehicle;
        ShopMenu.UserHasChangedBunnyOutlook = true;

        Framework.SaveDataManager.SaveAll();

        //closes the dialog
        Framework.MenuManager.CloseDialog();
    }

    public void OnLaterClicked()
    {
        Close();

        //don't do anything
    }

    private void SetLabelText(string p_Name, string p_Id, bool removeNewLines = false, string p_Param = "")
    {
        // The replacement order matters because "\-\n" contains "-\n". "A\-\nB" becomes "A-B",
        // "A-\nB" becomes "AB" and "A\nB" becomes "A B".
        string text = removeNewLines ? 
            Framework.Localizer.Localize(p_Id).Replace("\\-\\n", "-").Replace("-\\n", string.Empty).Replace("\\n", " ") : 
            Framework.Localizer.Localize(p_Id).Replace("\\n", "\n");

        // The text is used as a format string with p_Param as {0}, so stray braces in it make
        // string.Format throw.
        gameObject.FindChildRecursive(p_Name).GetComponent<UILabel>().text = string.Format(text, p_Param);
    }
}
