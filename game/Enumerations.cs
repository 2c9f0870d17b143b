/// <summary>
/// Option sets for image effects: antialiasing method, bloom blend mode, bokeh target, colour
/// correction mode, depth-of-field quality and blur strength, each with explicit int values.
/// </summary>
public enum AAMode : int {
    FXAA2               = 0,
    FXAA3Console        = 1,
    FXAA1PresetA        = 2,
    FXAA1PresetB        = 3,
    NFAA                = 4,
    SSAA                = 5,
    DLAA                = 6,
}

public enum BloomScreenBlendMode : int {
    Screen              = 0,
    Add                 = 1,
}

public enum BokehDestination : int {
    /// <summary>
    /// These are bit flags, so BackgroundAndForeground combines both and equals 3.
    /// </summary>
    Background          = 1<<0,
    Foreground          = 1<<1,
    BackgroundAndForeground= (Background | Foreground),
}

public enum ColorCorrectionMode : int {
    Simple              = 0,
    Advanced            = 1,
}

public enum Dof34QualitySetting : int {
    OnlyBackground      = 1,
    BackgroundAndForeground = 2,
}

public enum DofBlurriness : int {
    /// <summary>
    /// The values run 1, 2, 4 rather than one after another.
    /// </summary>
    Low                 = 1,
    High                = 2,
    VeryHigh            = 4,
}
