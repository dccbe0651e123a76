/// <summary>
/// Nine screen regions; Top is 0 and later members count up.
/// </summary>
public enum TouchPosition { Top = 0, Middle, Bottom, TopLeft, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomRight }
