/// <summary>
/// Twelve named colours, numbered zero to eleven in declaration order.
/// </summary>
public enum ThemeColor {
    Red,
    Green,
    Blue,
    Yellow,
    Orange,
    White,
    LightGray,
    DarkGray,
    Black,
    ButtonWhite,
    GreyA,
    DarkGreyA
}
