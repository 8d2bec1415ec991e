using UnityEngine;

/// <summary>
/// A class representing the Credits menu
/// </summary>
public class CreditsMenu : IMenu
{
    #region Variables

    /// <summary>
    /// Title label
    /// </summary>
    public UILabel TitleLabel;

    /// <summary>
    /// Credits label
    /// </summary>
    public UILabel CreditsLabel;

    #endregion

    #region Interface

    #region IMenu

    /// <summary>
    /// Initialises this menu and fills in the credits text
    /// </summary>
    public override void Initialise()
    {
        TitleLabel.text = Framework.Localizer.Localize("LABEL_CREDITS_TITLE");

        // The credits file is chosen per game ID. If it is missing, the label is left as it was,
        // but the scroll view is still reset.
        TextAsset textAsset = Resources.Load(Framework.GameManager.GetGameID() + "/Credits") as TextAsset;

        if (textAsset != null)
        {
            // Lines end in "\r\n" or "\n", whatever the platform.
            string[] lines = textAsset.text.Split(new string[] { "\r\n", "\n" },
                                                  System.StringSplitOptions.RemoveEmptyEntries);
            string creditText = string.Empty;

            foreach (string line in lines)
            {
                // A line with no indent starts a new block, adding a blank line before it.
                // Indented lines continue the block above.
                if (!line.StartsWith("\t") && !line.StartsWith(" "))
                {
                    creditText += System.Environment.NewLine;
                }

                // If the line contains a literal, use that instead of the localize
                if (line.Contains("\""))
                {
                    creditText += line.Trim().Trim(new char[] { '"' }) + System.Environment.NewLine;
                }
                else
                {
                    creditText += Framework.Localizer.Localize(line.Trim()) + System.Environment.NewLine;
                }
            }

            // A literal backslash-n in the text becomes a real line break.
            CreditsLabel.text = creditText.Trim().Replace("\\n", "\n");
        }

        transform.GetComponentInChildren<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Handles the back button
    /// </summary>
    public override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
    }

    #endregion

    #endregion
}
