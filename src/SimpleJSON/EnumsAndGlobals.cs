/*
 * Declares shared enums and one static holder for app-wide state. LocalizationSections has one
 * member per panel, and each name matches a separate entry enum, such as SettingsPanel with
 * SettingsPanelSection; its Other member matches the enum named Other. Most enums use implicit
 * values, so a member's number is its position counting from zero. Inserting or reordering members
 * therefore changes every later value. KnownFolder and JSONBinaryTag set explicit values instead.
 * LORBETRAGlobal holds mutable static fields that any caller can read or overwrite, with no
 * locking.
 */
using FFMPEG;
using SimpleJSON;
using System;
using UnityEngine;

/// <summary>
/// The values are explicit and not contiguous, so a cast to int gives 0, 5, 13 or 39, not 0 to 3;
/// default(KnownFolder) is Desktop.
/// </summary>
public enum KnownFolder
{
    Desktop = 0,
    Documents = 5,
    Music = 13,
    Pictures = 39
}

//ФАЙЛ ДЛЯ ВСЯКИХ ТИПОВ И ВСЕГО ПОДОБНОГО


public static class LORBETRAGlobal
{
    /// <summary>
    /// Static fields start at their type defaults until some caller assigns them: this Quaternion
    /// starts as (0,0,0,0), not Quaternion.identity, mainCube starts as null and timeScale starts
    /// as 0.
    /// </summary>
    public static Quaternion sphereOfCubesRotation;
    public static LORBETRAMainCube mainCube;
    public static float timeScale;
}

/// <summary>
/// Static is 0, so a field of this type that is never set reads as Static.
/// </summary>
public enum StaticOrAnimated
{
    Static,
    Animated
}

/// <summary>
/// None is 0 and the default; the other ten members run from 1 to 10 in the order shown, so
/// BugReporter is 10.
/// </summary>
public enum LocalizationSections
{
    None,
    SettingsPanel,
    AnimationSettingsPanel,
    EffectsSettingsPanel,
    LightSettingsPanel,
    TopAppBar,
    EditLogoPanel,
    TagsPanel,
    CategoriesPanel,
    Other,
    BugReporter
}

/// <summary>
/// None takes 0, so the real entries start at 1: SettingsBarButton is 1 and ClearAllEffect, the
/// last member, is 46.
/// </summary>
public enum SettingsPanelSection
{
	None,
	SettingsBarButton,
	LogoTextCaption,
	FontStyleCaption,
	TextInputPlaceholder,
	FontSizeCaption,
	ColorCaption,
	EditModeButton,
	RestoreSettingsButton,
	RotationCaption,
	PositionCaption,
	ScaleCaption,
	RestoreScaleButton,
	ChooseAudioCaption,
	ClearAudioButton,
	SelectAudioButton,
	ChooseBackgroundCaption,
	ClearBackgroundButton,
	ImageButton,
	VideoButton,
	VideoPlaneWidthCaption,
	VideoPlaneHeightCaption,
	VideoPlaneOffsetXCaption,
	VideoPlaneOffsetYCaption,
	ChooseFTBackgroundCaption,
	ClearFTBackgroundButton,
	ImageFTButton,
	VideoFTButton,
	VideoFTPlaneWidthCaption,
	VideoFTPlaneHeightCaption,
	VideoFTPlaneOffsetXCaption,
	VideoFTPlaneOffsetYCaption,
	ImageFTPlaneWidthCaption,
	ImageFTPlaneHeightCaption,
	ImageFTPlaneOffsetXCaption,
	ImageFTPlaneOffsetYCaption,
	AnimationsSpeedCaption,
	CameraRotationCaption,
	CameraZoomCaption,
	Logo3DEffectCaption,
	Logo3DColorCaption,
	ImageOverlayColorCaption,
	BackgroundColorCaption,
	AnimationRangeCaption,
	DelayBeforeCaption,
	DelayAfterCaption,
	ClearAllEffect
}

/// <summary>
/// Holds the single member AnimationBarButton, which is 0 and therefore also the default.
/// </summary>
public enum AnimationSettingsSection
{
    AnimationBarButton
}

/// <summary>
/// The trailing numbers repeat each member's implicit value. Adding a member anywhere but the end
/// shifts every later value and leaves those numbers stale. With no None member, EffectsBarButton
/// (0) is the default.
/// </summary>
public enum EffectsSettingsSection
{
	EffectsBarButton,						//0
	BloomEffectCaption,						//1
	BloomIntencityCaption,					//2
	BlurCaption,							//3
	BlurIterationsCaption,					//4
	BlurSpreadCaption,						//5
	ColorCorrectionCaption,					//6
	ColorSaturationCaption,					//7
	ContrastEnhanceCaption,					//8
	ContrastIntencityCaption,				//9
	ContrastThresholdCaption,				//10
	ContrastBlurSpreadCaption,				//11
	ContrastStretchCaption,					//12
	ContrastAdaptationSpeedCaption,			//13
	ContrastLimitMaximumCaption,			//14
	ContrastLimitMinimumCaption,			//15
	CreaseShadingCaption,					//16
	CreaseIntencityCaption,					//17
	CreaseSoftnessCaption,					//18
	CreaseSpreadCaption,					//19
	EdgeDetectionCaption,					//20
	EdgeExponentCaption,					//21
	EdgeSampleDistanceCaption,				//22
	EdgeEdgesOnlyCaption,					//23
	GlobalFogCaption,						//24
	FogHeightCaption,						//25
	FogDensityCaption,						//26
	GrayscaleCaption,						//27
	GrayscaleRampOffsetCaption,				//28
	MotionBlurCaption,						//29
	MotionBlurAmountCaption,				//30
	MotionExtraBlurCaption,					//31
	NoiseAndGrainCaption,					//32
	GrainIntencityCaption,					//33
	GrainGeneralCaption,					//34
	GrainBlackCaption,						//35
	GrainWhiteCaption,						//36
	GrainGreyCaption,						//37
	NoiseAndScratchesCaption,				//38
	ScratchesMonochromeCaption,				//39
	ScratchesGrainIntencityMinCaption,		//40
	ScratchesGrainIntencityMaxCaption,		//41
	ScratchesGrainSizeCaption,				//42
	ScratchesIntencityMinCaption,			//43
	ScratchesIntencityMaxCaption,			//44
	ScratchesFPSCaption,					//45
	ScratchesJitterCaption,					//46
	ScreenSpaceAmbientCaption,				//47
	SSAIntencityCaption,					//48
	SSARadiusCaption,						//49
	SSABlurIterationsCaption,				//50
	SSABlurFilterDistanceCaption,			//51
	SSADownsampleCaption,					//52
	SepiaToneCaption,						//53
	TiltShiftCaption,						//54
	TSBlurAreaCaption,						//55
	TSMaxBlurSizeCaption,					//56
	TSDownsampleCaption,					//57
	VignetteAndChromaticCaption,			//58
	VACVignettingCaption,					//59
	VACBlurredCornersCaption,				//60
	VACBlurDistanceCaption,					//61
	VACChromaticAberationCaption,			//62
	
	VortexCaption,                          //63
	VRadiusXCaption,                        //64
	VRadiusYCaption,                        //65
	VRadiusAngleCaption,                    //66
	VCenterXCaption,                        //67
	VCenterYCaption,                        //68
    
    FrostCaption,                           //69
    FAmountCaption,                         //70
    FEdgeSharpnessCaption,                  //71
    FMinFrostCaption,                       //72
    FMaxFrostCaption,                       //73
    FSeethroughnessCaption,                 //74
    FDistortionCaption                      //75
}

/// <summary>
/// Unknown is 0, so an unset field of this type reads as Unknown rather than as a real kind such as
/// Float.
/// </summary>
public enum FilterFieldType
{
    Unknown,
    Float,
    Vector2,
    Vector3,
    Color,
    Int,
    Enum,
    Boolean,
    Texture2D,
    LutTexture
}

/// <summary>
/// Like AnimationSettingsSection, it holds only one member, LightBarButton, with value 0.
/// </summary>
public enum LightSettingsSection
{
    LightBarButton
}

/// <summary>
/// With no None member, default(EditLogoPanelSection) is AdjustToleranceCaption (0), a real
/// caption; the same holds for TagsPanelSection, Other, BugReporterSection and
/// CategoriesPanelSection.
/// </summary>
public enum EditLogoPanelSection
{
    AdjustToleranceCaption,		//0
    SelectGlobalyCaption,		//1
    SaveAndCloseButton,			//2
    RestoreButton,				//3
    CloseButton					//4
}

/// <summary>
/// None is 0; DeactivateLicense, the last member, is 19.
/// </summary>
public enum TopAppBarSection
{
	None,
	TagSerachPlaceholder,
	SaveProjectTooltip,
	SaveProjectAsTooltip,
	OpenProjectTooltip,
	SettingsTooltip,
	ToggleNotificationsTooltip,
	TrainingTooltip,
	LoginTooltip,
	RecordVideoTooltip,
	PlayTooltip,
	PauseTooltip,
	StopTooltip,
	SnapshotTooltip,
    OpenImageButton,
    ChooseLogoImageTooltip,
    TextLogoTooltip,
    EditLogoTooptip,
    ImageLogoTiiltip,
    DeactivateLicense
}

public enum TagsPanelSection
{
    TagsCaption,			//0
    CurrentTagsCaption,		//1
    PossibleTagsCaption,	//2
    AddNewTagButton,		//3
    EnterTagNameCaption,	//4
    ExampleTagCaption,		//5
    OkButton,				//6
    CancelButton			//7
}

/// <summary>
/// Other.CancelButton (5) and TagsPanelSection.CancelButton (7) are members of different enum
/// types, so they do not compare equal to each other without a cast.
/// </summary>
public enum Other
{
    AuthentificationCaption,	//0
    UsernamePlaceholder,		//1
    PasswordPlaceholder,		//2
    AmemberUserCaption,			//3
    AuthenticateButton,			//4
    CancelButton,				//5
    EditorSettingsCaption,		//6
    EditorGraphicsPresetCaption,//7
    EditorPreviewSettingsCaption,//8
    AntialisaingCaption,		//9
    BllomAndThresholdCaption,	//10
    EditorLanguageCaption,		//11
    NotificationsCaption,		//12
    FileNameExistsPopup,		//13
    VideoSavedPopup,			//14
    ReportBugButton,			//15
    OpenFolderButton			//16
}

public enum BugReporterSection
{
    SendBugReportTitle,			//0
    ReportSubjectCaption,		//1
    EnterSubjectPlaceholder,	//2
    DescribeBugCaption,			//3
    ReportMessagePlaceholder,	//4
    SendDisplayScreenCaption,	//5
    SendCharacteristicsCaption,	//6
    SendBugReportButton			//7
}

public enum CategoriesPanelSection
{
    AnimationsCategoriesCaption,	//0
    CategoriesCaption,				//1
    CreateNewCategoryButton,		//2
    CloseButton,					//3
    CreateNewCategoryCaption,		//4
    CategoryNameCaption,			//5
    ShortDescriptionCaption,		//6
    ChooseBackgroundColorCaption,	//7
    ChooseBundlesCaption,			//8
    CreateCategory,					//9
    DeleteCategoryButton,			//10
    ReturnButton					//11
}

/// <summary>
/// Videos is 0 and the default; the members follow the order shown, up to Audio at 5.
/// </summary>
public enum FileType
{
    Videos,
    /// <summary>
    /// TransparentVideoMov (1) and TransparentVideoWebm (2) parallel VideoType.Mov and
    /// VideoType.Webm, the two cases for which VideoCreator.GetVideoName picks pixel formats with
    /// an alpha channel, bgra and yuva420p.
    /// </summary>
    TransparentVideoMov,    
    TransparentVideoWebm,
    Images,
    Project,
    Audio
}

namespace SimpleJSON
{
    /// <summary>
    /// Values start at 1, so default(JSONBinaryTag), which is 0, matches no named member; because
    /// the numbers are explicit, reordering the members keeps their values.
    /// </summary>
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
