using UnityEngine;

/// <summary>
/// Swatch payload read when a colour button is clicked.
/// </summary>
public class BunnyColorData : MonoBehaviour
{
    //Holds enum data for color
    public BunnyColor bunnyColorID;

    //Holds Color data for swatch color;
    public Color bunnyColor;
}
