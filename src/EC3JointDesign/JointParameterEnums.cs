namespace EC3JointDesign
{
    // Choices of the joint parameters that the clip angle, flange haunch and apex haunch modules read; the values are
    // those the parameters hold

    public enum eJustification
    {
        eJustificationLeft = 0,
        eJustificationCenter = 1,
        eJustificationFace = 2
    }

    public enum eSetCopeDepth
    {
        AlongBeamCenter = 0,
        AtSecondaryBeam = 1,
        AlongFollowingFlange = 2
    }

    public enum eSetCopeLength
    {
        AlongBoltedGaugeCenter = 0,
        AlongMainWeb = 1
    }

    public enum eSetBoltOut
    {
        BySpecifiedDistance = 0,
        AutomaticOverTop = 1,
        AutomaticBetweenFlanges = 2
    }

    /// <summary>
    /// How the bolts of the two legs stand to each other (0: at the same heights; as ClipAngleSkewedDesign reads the
    /// values: 1, 2 staggered by half a pitch, 3 one row fewer on the main member, 4 one row fewer on the secondary)
    /// </summary>
    public enum eBoltsStaggerType
    {
        StaggerTopRow = 1,
        StaggerBottomRow = 2,
        NoStagger = 3,
        NoStaggerSecondary = 4
    }

    /// <summary>
    /// Where the angles are welded instead of bolted (0: bolted on both beams)
    /// </summary>
    public enum eWeldedAt
    {
        MainBeam = 1,
        SecBeam = 2,
        BothBeams = 3
    }

    /// <summary>
    /// Zones of bolt rows of a haunched joint (index of the outer bolts)
    /// </summary>
    public enum eBoltManagerZone
    {
        ROW1 = 0,
        ROW2 = 1,
        ROW3 = 2
    }

    public enum eStiffenerMember
    {
        STIFFENER_MEMBER_PRIMARY = 0,
        STIFFENER_MEMBER_SECONDARY = 1,
        STIFFENER_MEMBER_BOTH = 2
    }

    public enum eStiffenerSide
    {
        STIFFENER_SIDE_NO_SIDE = 0
    }

    public enum eReinforcementChoice
    {
        S_REINFORCEMENT = 1
    }

    public enum eDimensionDistance
    {
        BOLTS_DIST_FROM_PREVIOUS_CENTRE = 1
    }

    public enum eSlottedDirection
    {
        NoSlotted = 0
    }

    public enum PlateWidthChoice
    {
        PLATE_WIDTH_STANDARD = 0,
        PLATE_WIDTH_FIXED = 1,
        PLATE_WIDTH_AT_COLUMN_LEFT = 2
    }

    /// <summary>
    /// Weld preparation: the double fillet weld type
    /// </summary>
    public enum eBevelFillet
    {
        kDoubleFillet = 1010
    }

    public enum eSheetStiffenerType
    {
        eSheetStiffenerTypeHalfStiffener = 1,
        eSheetStiffenerTypeCutOut = 2
    }

    public enum eNStiffDirections
    {
        eNStiffDirecLeft = 0
    }

    public enum eMSFChoice
    {
        eFromBolt = 0
    }

    public enum eStiffSlopeTypes
    {
        eNotSloped = 0
    }

    public enum SlopedStiffLengthType
    {
        eSlopeLineLength = 0
    }

    public enum eBoltsOrLinesOnGaugeLineChoice
    {
        eOnGauge3 = 3
    }

    public enum eHaunchHeightSettings
    {
        eHaunchHMax2 = 0
    }

    public enum eKindaAdditionalPlateUnderFlanges
    {
        eSelectionNo = 0
    }

    public enum eCapPlateType
    {
        eCapPlateBoth = 2
    }

    public enum eCapPlateOrientationHor
    {
        eCapPlateLeft = 0
    }

    public enum eContinuousColumn
    {
        eSelectionNo = 0
    }

    public enum eOutsideStiff
    {
        eOutsideStiffLeft = 0
    }

    /// <summary>
    /// Column stiffening: 0 transverse stiffeners, 1 Morris stiffeners, 2 web plates, 3 diagonal stiffeners
    /// </summary>
    public enum eStiffeningType
    {
        eSelectionAuto2 = 0
    }

    public enum eS1TypeSelection
    {
        eS1Undefined = 0
    }

    public enum eS2TypeSelection
    {
        eS2Undefined = 0
    }

    public enum eS3TypeSelection
    {
        eS3Undefined = 0
    }

    public enum eS4TypeSelection
    {
        eS4Undefined = 0
    }

    public enum eCreateRib
    {
        eNotCreate = 0
    }

    public enum eRibNumber
    {
        eThree = 3
    }

    public enum eWebDoublerWidthSetting
    {
        eWebDoublerFlanginsFlanginsHD = 0
    }

    public enum eWebDoublerHeightSetting
    {
        eWebDoublerfromPath = 0
    }

    public enum eSlopedStiffDirection
    {
        eInside = 0
    }

    public enum eCornerFinishType
    {
        eChamfer = 3
    }

    public enum eColumnStiffCornerFinishType
    {
        eChamfer = 3
    }
}
