public enum InputSliderDirection { Vertical, Horizontal }

/// <summary>
/// A Bouncing slider springs back to the centre when released; a Static one stays where it is left.
/// </summary>
public enum InputSliderType { Bouncing, Static }
