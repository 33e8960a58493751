namespace EC3JointDesign
{
    /// <summary>
    /// Eurocode 3 joint types: one value per design module, and the kinds of joint the check classes also tell apart
    /// </summary>
    public enum EC3Joints
    {
        Unknown = 0,
        ShearPlate,
        ClipAngle,
        ClipAngleSkewed,
        DoubleSideClipAngle,
        SingleSideEndPlate,
        SingleGusset,
        DoubleGusset,
        TripleGusset,
        HSSBracingComplex,
        BasePlate,
        BasePlateCut,
        TubeBasePlate,
        CornerBasePlate,
        MomentEndPlate,
        FlangeHaunch,
        ApexSingleHaunch,
        SpliceJoint,
        CrossBeam,
        CornerQuadWB,
        CornerQuadWBWeld
    }

    /// <summary>
    /// Whether the shear plane passes through the threaded portion of the bolts (module setting "BoltThreadCondition")
    /// </summary>
    public enum eBoltThreadCondition
    {
        Threaded = 0,
        Unthreaded = 1
    }

    /// <summary>
    /// Steel exposed or not to the weather or other corrosive influences (EN 1993-1-8, Table 3.3; setting "Exposed")
    /// </summary>
    public enum eSteel
    {
        kExposed = 0,
        kNotExposed = 1
    }

    /// <summary>
    /// European standard of the steel (setting "StandardEN")
    /// </summary>
    public enum eStandardEN
    {
        EN_10025 = 0,
        EN_10210 = 1,
        EN_10025_5 = 2
    }

    /// <summary>
    /// Limit state of a slip-resistant connection (setting "SlipResistant"); used as array index
    /// </summary>
    public enum eSlipResistant
    {
        ServiceabilityLimitState = 0,
        UltimateLimitState = 1
    }

    /// <summary>
    /// Bearing type or preloaded bolts (setting "BoltsOption")
    /// </summary>
    public enum eBoltsOption
    {
        Normal = 0,
        Preloaded = 1
    }

    /// <summary>
    /// Direction of the horizontal load on a column base (setting "LoadDirection")
    /// </summary>
    public enum eLoadDirection
    {
        kParallelWithWeb = 0,
        kParallelWithFlange = 1,
        kPerpendicularToFlange = 2
    }

    /// <summary>
    /// Which part a gusset check is made on
    /// </summary>
    public enum eCheckType
    {
        kOnGusset = 0,
        kOnSandwich = 1,
        kOnTabPlate = 2
    }

    /// <summary>
    /// T-stub verification of a moment joint
    /// </summary>
    public enum eVerification
    {
        kColumnBending = 0,
        kEndPlateBending = 1
    }

    /// <summary>
    /// Member (term) of a joint with several members whose load cases a page edits
    /// </summary>
    public enum eDimension
    {
        kTerm1 = 1,
        kTerm2 = 2,
        kTerm3 = 3
    }

    public enum eSortType
    {
        eAscending = 0,
        eDescending = 1
    }

    /// <summary>
    /// Categories of the host's defaults table (ASDefaultsProvider) that the Eurocode 3 modules read
    /// </summary>
    public enum eEC3DefaultCategory
    {
        kModulesDefaults = 0,
        kRectPatternDefault = 0,
        kPlatesDefault = 300,
        kBoltsDefault = 401,
        kWeldsDefault = 800
    }
}
