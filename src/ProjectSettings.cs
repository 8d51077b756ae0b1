/*
 * Holds the settings of one project as a serializable bag of values: a logo's size, file and
 * transform, background texture, video and colour, slider values for animation and camera, and
 * on/off flags with numeric parameters named after image effects such as bloom, blur, fog and
 * vignette. Most values sit in private fields reached through public properties that only pass the
 * value through. Fourteen float fields, fourteen Color fields and two lists are plain public
 * fields instead. No member checks, clamps or reacts to a change, so ranges, min/max order and
 * null handling are left to the code that reads and writes an instance. No call order is required,
 * and a fresh instance holds C# defaults until something sets each value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// System.Serializable opts the class into serialization, but which members get stored depends on
/// the serializer. Unity's own serializer keeps public fields and skips properties and private
/// fields without SerializeField. Field-based .NET serializers write the private backing fields
/// under their names, so renaming a backing field changes the stored form.
/// </summary>
[System.Serializable]
public class ProjectSettings  {



    /// <summary>
    /// Fourteen plain public floats, each paired by name suffix with a Color on the next
    /// declaration (FTop with CTop, FBackRightTop with CBackRightTop, and so on). They bypass the
    /// property pattern used everywhere else, so any code can write them directly. On a new
    /// instance every one is 0.
    /// </summary>
    public float FTop, FBottom, FRight, FLeft, FFront, FBack, FFrontLeftBot, FFrontRightBot, FFrontLeftTop, FFrontRightTop, FBackLeftBot, FBackRightBot, FBackLeftTop, FBackRightTop;
    /// <summary>
    /// These Colors match the floats above suffix for suffix. Color is a struct, so each one starts
    /// as (0,0,0,0): black with zero alpha. Anything drawn with an unset entry is fully
    /// transparent.
    /// </summary>
    public Color CTop, CBottom, CRight, CLeft, CFront, CBack, CFrontLeftBot, CFrontRightBot, CFrontLeftTop, CFrontRightTop, CBackLeftBot, CBackRightBot, CBackLeftTop, CBackRightTop;
    /// <summary>
    /// The field initializer creates this list, so right after construction it is non-null with
    /// Count 0, and nothing in this class adds, removes or replaces items. As a public field it is
    /// one list shared by every caller, and any caller may also assign a different list or null.
    /// </summary>
    public List<AColorProperty> AnimationColorProperties = new List<AColorProperty>();
    /// <summary>
    /// Follows the same rules as the colour list: it starts empty, only outside code fills and
    /// reads it, and it can be swapped out because it is a public field.
    /// </summary>
    public List<ATextProperty> AnimationTextProperties = new List<ATextProperty>();


    //Public parameters
    public string ProjectName
    {
        // Each property reads and writes exactly one private field, with no checks. A null or
        // empty project name is stored and returned as given.
        get { return ProjectName1; }
        set { ProjectName1 = value; }
    }

    /// <summary>
    /// Width and height are separate ints with no lower bound and both start at 0. A consumer that
    /// derives an aspect ratio from them must guard a zero height itself, since integer 0 / 0
    /// throws DivideByZeroException.
    /// </summary>
    public int LogoWidth
    {
        get { return LogoWidth1; }
        set { LogoWidth1 = value; }
    }
    public int LogoHeight
    {
        get { return LogoHeight1; }
        set { LogoHeight1 = value; }
    }

    /// <summary>
    /// Holds a string only, not any loaded asset. It starts null, and nothing here checks that it
    /// points at anything that exists.
    /// </summary>
    public string LogoFile
    {
        get { return LogoFile1; }
        set { LogoFile1 = value; }
    }

    /// <summary>
    /// Vector3 and Vector2 are structs, so the getter returns a copy. An assignment like
    /// settings.Position.x = 1 is rejected by the compiler; assign a whole new vector instead.
    /// Position and Rotation are Vector3 while Scale is a Vector2, so a caller applying Scale to a
    /// 3D transform has to supply the third component itself.
    /// </summary>
    public Vector3 Position
    {
        get { return Position1; }
        set { Position1 = value; }
    }
    public Vector3 Rotation
    {
        get { return Rotation1; }
        set { Rotation1 = value; }
    }
    public Vector2 Scale
    {
        get { return Scale1; }
        set { Scale1 = value; }
    }

    /// <summary>
    /// Texture and video are two independent strings, and nothing here makes them exclusive. Both,
    /// one or neither may be set, and the reading code decides which one wins.
    /// </summary>
    public string BackgroundTexture
    {
        get { return BackgroundTexture1; }
        set { BackgroundTexture1 = value; }
    }
    public string BackgroundVideo
    {
        get { return BackgroundVideo1; }
        set { BackgroundVideo1 = value; }
    }

    /// <summary>
    /// The getter returns whatever SliderInfo value was last stored and never creates one. A fresh
    /// instance therefore yields the type's default for AnimationSpeed, CameraRotation, CameraZoom
    /// and Logo3DEffect.
    /// </summary>
    public SliderInfo AnimationSpeed
    {
        get { return AnimationSpeed1; }
        set { AnimationSpeed1 = value; }
    }
    public SliderInfo CameraRotation
    {
        get { return CameraRotation1; }
        set { CameraRotation1 = value; }
    }
    public SliderInfo CameraZoom
    {
        get { return CameraZoom1; }
        set { CameraZoom1 = value; }
    }
    public SliderInfo Logo3DEffect
    {
        get { return Logo3DEffect1; }
        set { Logo3DEffect1 = value; }
    }

    /// <summary>
    /// Like the public Color fields, these three start as (0,0,0,0). A caller that wants a visible
    /// default such as Color.white has to set it after construction.
    /// </summary>
    public Color Logo3DColor
    {
        get { return Logo3DColor1; }
        set { Logo3DColor1 = value; }
    }
    public Color ImageBitmapColor
    {
        get { return ImageBitmapColor1; }
        set { ImageBitmapColor1 = value; }
    }
    public Color BackgroundColor
    {
        get { return BackgroundColor1; }
        set { BackgroundColor1 = value; }
    }

    /// <summary>
    /// IntervalBefore and IntervalAfter are stored separately from the other SliderInfo values, and
    /// the class relates neither one to the other.
    /// </summary>
    public SliderInfo IntervalBefore
    {
        get { return IntervalBefore1; }
        set { IntervalBefore1 = value; }
    }
    public SliderInfo IntervalAfter
    {
        get { return IntervalAfter1; }
        set { IntervalAfter1 = value; }
    }


    /// <summary>
    /// Each effect group starts with a bool followed by its parameters, but the flag does not gate
    /// the values. Setting BloomActive to false leaves BloomIntencity unchanged, so switching the
    /// flag back on restores the earlier value.
    /// </summary>
    public bool BloomActive
    {
        get { return BloomActive1; }
        set { BloomActive1 = value; }
    }

    public float BloomIntencity
    {
        get { return BloomIntencity1; }
        set { BloomIntencity1 = value; }
    }



    /// <summary>
    /// The blur iteration setting is stored as a float. A consumer needing a whole count must
    /// convert it: a plain (int) cast truncates 2.7 to 2, while Mathf.RoundToInt gives 3.
    /// </summary>
    public bool BlurActive
    {
        get { return BlurActive1; }
        set { BlurActive1 = value; }
    }

    public float BlurInterations
    {
        get { return BlurInterations1; }
        set { BlurInterations1 = value; }
    }

    public float BlurSpread
    {
        get { return BlurSpread1; }
        set { BlurSpread1 = value; }
    }



    /// <summary>
    /// Colour correction carries a single saturation value next to its flag. The float starts at 0,
    /// which the reading code receives unchanged if nothing sets it.
    /// </summary>
    public bool ColorCorectionActive
    {
        get { return ColorCorectionActive1; }
        set { ColorCorectionActive1 = value; }
    }

    public float ColorSaturation
    {
        get { return ColorSaturation1; }
        set { ColorSaturation1 = value; }
    }

    /// <summary>
    /// This flag and ContrastStretchActive further down are independent switches with separate
    /// parameter sets. Both may be true at once, and the class does not choose between them.
    /// </summary>
    public bool ContrastEnhaceActive
    {
        get { return ContrastEnhaceActive1; }
        set { ContrastEnhaceActive1 = value; }
    }

    public float ContrastIntencity
    {
        get { return ContrastIntencity1; }
        set { ContrastIntencity1 = value; }
    }

    public float ContrastThreshold
    {
        get { return ContrastThreshold1; }
        set { ContrastThreshold1 = value; }
    }

    public float ContrastSpread
    {
        get { return ContrastSpread1; }
        set { ContrastSpread1 = value; }
    }

    public bool ContrastStretchActive
    {
        get { return ContrastStretchActive1; }
        set { ContrastStretchActive1 = value; }
    }

    public float ContrastSpeed
    {
        get { return ContrastSpeed1; }
        set { ContrastSpeed1 = value; }
    }

    /// <summary>
    /// Nothing keeps ContrastMin at or below ContrastMax. A pair such as 0.8 and 0.2 is stored
    /// exactly as given, so any code that interpolates between them must order them first.
    /// </summary>
    public float ContrastMin
    {
        get { return ContrastMin1; }
        set { ContrastMin1 = value; }
    }

    public float ContrastMax
    {
        get { return ContrastMax1; }
        set { ContrastMax1 = value; }
    }

    /// <summary>
    /// The three crease floats are kept whether or not the flag is set, like every other group
    /// here.
    /// </summary>
    public bool CreaseShadingActive
    {
        get { return CreaseShadingActive1; }
        set { CreaseShadingActive1 = value; }
    }

    public float CreaseIntensity
    {
        get { return CreaseIntensity1; }
        set { CreaseIntensity1 = value; }
    }

    public float CreaseSoftness
    {
        get { return CreaseSoftness1; }
        set { CreaseSoftness1 = value; }
    }

    public float CreaseSpeed
    {
        get { return CreaseSpeed1; }
        set { CreaseSpeed1 = value; }
    }


    /// <summary>
    /// EdgeOnly is a float, not a bool, so it can hold in-between values such as 0.5. No range is
    /// set for it or for the exponent and distance.
    /// </summary>
    public bool EdgeDetectionActive
    {
        get { return EdgeDetectionActive1; }
        set { EdgeDetectionActive1 = value; }
    }

    public float EdgeExponent
    {
        get { return EdgeExponent1; }
        set { EdgeExponent1 = value; }
    }

    public float EdgeDistance
    {
        get { return EdgeDistance1; }
        set { EdgeDistance1 = value; }
    }

    public float EdgeOnly
    {
        get { return EdgeOnly1; }
        set { EdgeOnly1 = value; }
    }

    /// <summary>
    /// Fog height and density start at 0 and accept negative values unchanged.
    /// </summary>
    public bool GlobalFogActive
    {
        get { return GlobalFogActive1; }
        set { GlobalFogActive1 = value; }
    }

    public float FogHeight
    {
        get { return FogHeight1; }
        set { FogHeight1 = value; }
    }

    public float FogDesnity
    {
        get { return FogDesnity1; }
        set { FogDesnity1 = value; }
    }


    /// <summary>
    /// Grayscale has one parameter, RampOffset, stored as a free float.
    /// </summary>
    public bool GrayscaleActive
    {
        get { return GrayscaleActive1; }
        set { GrayscaleActive1 = value; }
    }

    public float RampOffset
    {
        get { return RampOffset1; }
        set { RampOffset1 = value; }
    }



    /// <summary>
    /// ExtraBlur is a second bool in this group with no link to MotionBlurActive. It can be true
    /// while the group's flag is false.
    /// </summary>
    public bool MotionBlurActive
    {
        get { return MotionBlurActive1; }
        set { MotionBlurActive1 = value; }
    }

    public float BlurAmount
    {
        get { return BlurAmount1; }
        set { BlurAmount1 = value; }
    }

    public bool ExtraBlur
    {
        get { return ExtraBlur1; }
        set { ExtraBlur1 = value; }
    }




    /// <summary>
    /// The grain flag and NoiseScratchesActive are separate switches. The grain values and the
    /// scratch values that follow are stored independently of each other.
    /// </summary>
    public bool NoiseGrainActive
    {
        get { return NoiseGrainActive1; }
        set { NoiseGrainActive1 = value; }
    }

    public float NoiseIntencity
    {
        get { return NoiseIntencity1; }
        set { NoiseIntencity1 = value; }
    }

    public float NoiseGeneral
    {
        get { return NoiseGeneral1; }
        set { NoiseGeneral1 = value; }
    }

    public float NoiseBlackBoost
    {
        get { return NoiseBlackBoost1; }
        set { NoiseBlackBoost1 = value; }
    }

    public float NoiseWhiteBoost
    {
        get { return NoiseWhiteBoost1; }
        set { NoiseWhiteBoost1 = value; }
    }

    public float NoiseMidGrey
    {
        get { return NoiseMidGrey1; }
        set { NoiseMidGrey1 = value; }
    }

    public bool NoiseScratchesActive
    {
        get { return NoiseScratchesActive1; }
        set { NoiseScratchesActive1 = value; }
    }

    public bool ScratchesMonochrome
    {
        get { return ScratchesMonochrome1; }
        set { ScratchesMonochrome1 = value; }
    }

    /// <summary>
    /// There are two separate min/max intensity pairs for scratches, numbered 1 and 2. Neither pair
    /// is checked for order, so a min above its max is kept as written.
    /// </summary>
    public float ScratchesIntecityMin1
    {
        get { return ScratchesIntecityMin11; }
        set { ScratchesIntecityMin11 = value; }
    }

    public float ScratchesIntecityMax1
    {
        get { return ScratchesIntecityMax11; }
        set { ScratchesIntecityMax11 = value; }
    }

    public float ScratchesSize
    {
        get { return ScratchesSize1; }
        set { ScratchesSize1 = value; }
    }

    public float ScratchesIntecityMin2
    {
        get { return ScratchesIntecityMin21; }
        set { ScratchesIntecityMin21 = value; }
    }

    public float ScratchesIntecityMax2
    {
        get { return ScratchesIntecityMax21; }
        set { ScratchesIntecityMax21 = value; }
    }

    /// <summary>
    /// The value is stored even when it is 0. A consumer computing a frame interval as 1f /
    /// ScratchesFPS would get float infinity rather than an exception.
    /// </summary>
    public float ScratchesFPS
    {
        get { return ScratchesFPS1; }
        set { ScratchesFPS1 = value; }
    }

    public float ScratchesJitter
    {
        get { return ScratchesJitter1; }
        set { ScratchesJitter1 = value; }
    }


    /// <summary>
    /// The ambient iteration and downsample values are floats like the blur iteration count, so the
    /// same truncation-versus-rounding choice applies when a consumer needs integers.
    /// </summary>
    public bool ScreenAmbientActive
    {
        get { return ScreenAmbientActive1; }
        set { ScreenAmbientActive1 = value; }
    }

    public float AmpbientIntecity
    {
        get { return AmpbientIntecity1; }
        set { AmpbientIntecity1 = value; }
    }

    public float AmbientRadius
    {
        get { return AmbientRadius1; }
        set { AmbientRadius1 = value; }
    }

    public float AmbientIterations
    {
        get { return AmbientIterations1; }
        set { AmbientIterations1 = value; }
    }

    public float AmbientDistance
    {
        get { return AmbientDistance1; }
        set { AmbientDistance1 = value; }
    }

    public float AmbientDownsample
    {
        get { return AmbientDownsample1; }
        set { AmbientDownsample1 = value; }
    }



    /// <summary>
    /// Sepia tone is only an on/off switch; the class stores no strength or colour value for it.
    /// </summary>
    public bool SepiaToneActive
    {
        get { return SepiaToneActive1; }
        set { SepiaToneActive1 = value; }
    }


    /// <summary>
    /// Unlike most group flags, this bool has no Active suffix, so a search for names ending in
    /// Active misses it. TiltBlur, TiltMaxSize and TiltDownsample follow it as plain floats.
    /// </summary>
    public bool TiltShift
    {
        get { return TiltShift1; }
        set { TiltShift1 = value; }
    }

    public float TiltBlur
    {
        get { return TiltBlur1; }
        set { TiltBlur1 = value; }
    }

    public float TiltMaxSize
    {
        get { return TiltMaxSize1; }
        set { TiltMaxSize1 = value; }
    }

    public float TiltDownsample
    {
        get { return TiltDownsample1; }
        set { TiltDownsample1 = value; }
    }



    /// <summary>
    /// The vignette group stores four floats besides the flag, with no ranges and no link between
    /// the corner blur and the general blur value.
    /// </summary>
    public bool VignetteChromaticActive
    {
        get { return VignetteChromaticActive1; }
        set { VignetteChromaticActive1 = value; }
    }

    public float VignetteEffect
    {
        get { return VignetteEffect1; }
        set { VignetteEffect1 = value; }
    }

    public float VignetteBluredCorners
    {
        get { return VignetteBluredCorners1; }
        set { VignetteBluredCorners1 = value; }
    }

    public float VignetteBlur
    {
        get { return VignetteBlur1; }
        set { VignetteBlur1 = value; }
    }

    public float VignetteAberration
    {
        get { return VignetteAberration1; }
        set { VignetteAberration1 = value; }
    }

    /// <summary>
    /// Radius and centre are split into separate X and Y floats rather than a Vector2, so callers
    /// build the vector themselves, e.g. new Vector2(VortexCenterX, VortexCenterY). All of them
    /// start at 0.
    /// </summary>
    public bool VortexActive
    {
        get { return VortexActive1; }
        set { VortexActive1 = value; }
    }

    public float VortexRadiusX
    {
        get { return VortexRadiusX1; }
        set { VortexRadiusX1 = value; }
    }

    public float VortexRadiusY
    {
        get { return VortexRadiusY1; }
        set { VortexRadiusY1 = value; }
    }

    public float VortexAngle
    {
        get { return VortexAngle1; }
        set { VortexAngle1 = value; }
    }

    public float VortexCenterX
    {
        get { return VortexCenterX1; }
        set { VortexCenterX1 = value; }
    }

    public float VortexCenterY
    {
        get { return VortexCenterY1; }
        set { VortexCenterY1 = value; }
    }



    public bool FrostActive
    {
        get { return FrostActive1; }
        set { FrostActive1 = value; }
    }

    public float FrostAmount
    {
        get { return FrostAmount1; }
        set { FrostAmount1 = value; }
    }

    public float FrostSharpness
    {
        get { return FrostSharpness1; }
        set { FrostSharpness1 = value; }
    }

    /// <summary>
    /// As with the contrast pair, FrostMin may be stored above FrostMax; the setter accepts any
    /// float.
    /// </summary>
    public float FrostMin
    {
        get { return FrostMin1; }
        set { FrostMin1 = value; }
    }

    public float FrostMax
    {
        get { return FrostMax1; }
        set { FrostMax1 = value; }
    }

    public float FrostSeethroughness
    {
        get { return FrostSeethroughness1; }
        set { FrostSeethroughness1 = value; }
    }

    public float FrostDistortion
    {
        get { return FrostDistortion1; }
        set { FrostDistortion1 = value; }
    }

    /// <summary>
    /// Nothing links this name to any entry in AnimationColorProperties or AnimationTextProperties.
    /// It starts null until a caller sets it.
    /// </summary>
    public string AnimationName
    {
        get { return AnimationName1; }
        set { AnimationName1 = value; }
    }

    //Private
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string ProjectName1;
    /// <summary>
    /// DebuggerBrowsable Never hides each backing field from debugger variable views, so only the
    /// matching property shows while stepping. It has no effect at run time.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int LogoWidth1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int LogoHeight1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string LogoFile1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Vector3 Position1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Vector3 Rotation1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Vector2 Scale1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string BackgroundTexture1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string BackgroundVideo1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SliderInfo AnimationSpeed1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SliderInfo CameraRotation1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SliderInfo CameraZoom1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SliderInfo Logo3DEffect1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Color Logo3DColor1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Color ImageBitmapColor1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Color BackgroundColor1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SliderInfo IntervalBefore1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SliderInfo IntervalAfter1;
    /// <summary>
    /// None of the backing fields has an initializer, so they start at C# defaults: false for every
    /// bool and 0 for every float. Every effect flag is therefore off on a new instance.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool BloomActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float BloomIntencity1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool BlurActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float BlurInterations1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float BlurSpread1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ColorCorectionActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ColorSaturation1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ContrastEnhaceActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ContrastIntencity1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ContrastThreshold1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ContrastSpread1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ContrastStretchActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ContrastSpeed1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ContrastMin1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ContrastMax1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool CreaseShadingActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float CreaseIntensity1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float CreaseSoftness1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float CreaseSpeed1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool EdgeDetectionActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float EdgeExponent1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float EdgeDistance1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float EdgeOnly1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool GlobalFogActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FogHeight1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FogDesnity1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool GrayscaleActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float RampOffset1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool MotionBlurActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float BlurAmount1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ExtraBlur1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool NoiseGrainActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float NoiseIntencity1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float NoiseGeneral1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float NoiseBlackBoost1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float NoiseWhiteBoost1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float NoiseMidGrey1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool NoiseScratchesActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ScratchesMonochrome1;
    /// <summary>
    /// Backing field names append 1 to the property name even when it already ends in a digit, so
    /// ScratchesIntecityMin1 lives here in ScratchesIntecityMin11. Keep this rule when adding or
    /// renaming members.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ScratchesIntecityMin11;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ScratchesIntecityMax11;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ScratchesSize1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ScratchesIntecityMin21;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ScratchesIntecityMax21;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ScratchesFPS1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float ScratchesJitter1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ScreenAmbientActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float AmpbientIntecity1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float AmbientRadius1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float AmbientIterations1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float AmbientDistance1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float AmbientDownsample1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool SepiaToneActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool TiltShift1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float TiltBlur1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float TiltMaxSize1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float TiltDownsample1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool VignetteChromaticActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VignetteEffect1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VignetteBluredCorners1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VignetteBlur1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VignetteAberration1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool VortexActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VortexRadiusX1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VortexRadiusY1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VortexAngle1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VortexCenterX1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float VortexCenterY1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool FrostActive1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FrostAmount1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FrostSharpness1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FrostMin1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FrostMax1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FrostSeethroughness1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float FrostDistortion1;
    /// <summary>
    /// This is the last backing field, read and written only through AnimationName.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string AnimationName1;
}
