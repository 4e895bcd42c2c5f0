/*
 * Holds one theme's palette as colors set in the inspector. ThemeManager.GetColor maps each
 * ThemeColor value to one of these fields on the active theme instance.
 */
using UnityEngine;

public class ThemeDefinition : MonoBehaviour {

    #region Block Colours

    public Color colourRed;
    public Color colourGreen;
    public Color colourBlue;
    public Color colourYellow;
    public Color colourOrange;

    #endregion

    #region General Colours

    public Color colourWhite;
    public Color colourLightGray;
    public Color colourDarkGray;
    public Color colourBlack;
    public Color colourButtonWhite;
    public Color colourGreyA;
    public Color colourDarkGreyA;

    #endregion
}
