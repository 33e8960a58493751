/*
 * Checks a steel column base plate joint under Eurocode 3 rules and writes its reports, covering
 * anchors, plate-to-column welds, the column section with an optional cut and cap plate,
 * stiffeners, and leveling or shim plates. CheckJoint drives the work. setDefaultValues loads
 * settings, efforts, materials and geometry, and readFillerData reads the joint parameters. The
 * anchor pattern and plate offsets are then built once. Each load case runs the stiffener setup
 * and then the bolt, weld and column checks, ORing their statuses. The checks share fields: the
 * plate offsets, the anchor shear and tension results, and m_BeamData, whose section properties
 * ChangeProfileProperties overwrites for the cut.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using AstDocReport;
using DSCGEOMCOMLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// Exposed to COM under a fixed class GUID and implements INodeStressAppModule; the interface
    /// members are grouped in the region further down.
    /// </summary>
    [ComVisible(true)]
    [Guid("6C545F42-CD95-4E61-8BB0-9889F0DF70AC")]
    public class BasePlateCutDesign : INodeStressAppModule
    {
        #region Filler Data Type
        /// <summary>
        /// Snapshot of every joint parameter the checks use, filled by readFillerData and passed by
        /// value to each check, so no check can alter another's copy. The n-prefixed switches are
        /// tested against 0, while the layout fields choose between numbered cases.
        /// </summary>
        private struct JointFillerData
        {
            public double dBaseThickness;

            /// <summary>
            /// Mirrors the Direction parameter that computeBasePlaneAndNormals reads itself: 0
            /// takes the beam axis, 1 the user vector NormX/Y/Z, 2 the beam axis projected into the
            /// plane normal to that vector.
            /// </summary>
            public int nDirection;
            /// <summary>
            /// Plate sizing mode used by getPlateData, getPlateOffsets and getBoltPatternOnBeam.
            /// Layout 0 centres a BaseLength by BaseWidth plate plus the parallel offsets. Layout 1
            /// builds both sizes from the section plus four projections. Layouts 2 and 3 take the
            /// length from BaseLength and fix the bottom (BaseProj2) or top (BaseProj1) projection,
            /// giving the rest to the other side.
            /// </summary>
            public int nBaseLayout;
            public int nBaseProjEqual;
            /// <summary>
            /// Projections beyond the section: 1 at the top and 2 at the bottom along the height, 3
            /// on the left and 4 on the right along the width.
            /// </summary>
            public double dBaseProj1;
            public double dBaseProj2;
            public double dBaseProj3;
            public double dBaseProj4;
            public double dBaseLength;
            public double dBaseWidth;
            /// <summary>
            /// Used only by layout 0: the web offset moves length from the bottom offset to the top
            /// one, and the flange offset moves it from right to left.
            /// </summary>
            public double dOffsetParallelWeb;
            public double dOffsetParallelFlange;

            public double dAnchorDiameter;
            public string strAnchorType;
            public string strAnchorGrade;
            public string strAnchorAssembly;
            public int nHoleToleranceDefinition;
            public double dToleranceValue;

            /// <summary>
            /// The washer thickness becomes the second clamped thickness in checkBolts_BasePlateCut
            /// only when nCreateWasherPlate is nonzero; otherwise that entry is 0.
            /// </summary>
            public int nCreateWasherPlate;
            public double dWasherThickness;

            //Anchors and Welds
            public int nAnchorNumber;
            /// <summary>
            /// Anchor grid: nAnchorNumber anchors with spacing dAnchorInterDist run across the
            /// width (columns), and nAnchorNumber2 with dAnchorInterDist2 run along the height
            /// (rows). The offsets shift the whole group. Either count at 0 means no grid, and both
            /// bolt checks are skipped.
            /// </summary>
            public double dAnchorInterDist;
            public double dAnchorOffset;
            public int nAnchorNumber2;
            public double dAnchorInterDist2;
            public double dAnchorOffset2;
            /// <summary>
            /// When 1, each flange weld uses the web weld size over a length from EC3Utils.getFEWL.
            /// When 0, the flange welds use their own sizes, and the web weld length also loses the
            /// root radius except in layout 1.
            /// </summary>
            public int nAllAround;
            public double dWeldWebValue;
            public double dWeldFlangeTopValue;
            public double dWeldFlangeBottomValue;

            //Leveling Plate
            public int nCreateLevelingPlate;
            /// <summary>
            /// Leveling plate and shims thicken the clamped stack in checkBolts_BasePlateCut only
            /// when nCreateLevelingPlate is 1. checkColumn adds the leveling plate under that same
            /// condition but adds the shims always.
            /// </summary>
            public double dLevelingThickness;

            /// <summary>
            /// Four shim groups, each contributing count times thickness; a count of 0 drops that
            /// group from every sum.
            /// </summary>
            public int nShimNumber1;
            public double dShimThick1;
            public int nShimNumber2;
            public double dShimThick2;
            public int nShimNumber3;
            public double dShimThick3;
            public int nShimNumber4;
            public double dShimThick4;

            //Stiffeners
            public int nCreateSlopedStiff;
            /// <summary>
            /// The angle is in degrees; checkColumn halves it and converts it to radians when
            /// computing the stiffener centreline distance.
            /// </summary>
            public double dSlopedStiffThick;
            public double dSlopedStiffAngle;
            public double dSlopedStiffHeight;
            public double dSlopedStiffLength;
            public double dSlopedStiffWeldValue;

            /// <summary>
            /// Horizontal stiffeners reach the stiffener check only together with a column cut or
            /// sloped stiffeners; value 3 gives two web stiffeners, and any other nonzero value
            /// gives one.
            /// </summary>
            public int nCreateHorizStiff;
            public double dHorizStiffThick;
            /// <summary>
            /// 0 sizes the stiffener height as section height minus both flange gaps; any other
            /// value uses dHorizStiffLength.
            /// </summary>
            public int nHorizStiffLayout;
            public double dHorizStiffLength;
            public double dHorizStiffWebGap;
            public double dHorizStiffFlangeGap;
            public double dHorizOffsetFromSlope;

            public int nCreateVertStiff;
            public double dVertStiffThick;
            public double dVertStiffHeight;
            public double dVertStiffWidth;

            /// <summary>
            /// Nonzero cuts the column in ChangeProfileProperties, and only the value 1 lets the
            /// cap plate enter the plastic modulus. With nCutColumnWidthLayout 1, the kept depth is
            /// plate length plus two projections; otherwise dCutWidth is removed from each side.
            /// </summary>
            public int nCutColumnBeam;
            public int nCutColumnWidthLayout;
            public double dCutWidth;
            public double dCutHeight;
            public double dCutProjection;

            /// <summary>
            /// Cap plate dimensions are used only when the section is actually shortened and
            /// nCutColumnBeam is 1.
            /// </summary>
            public int nCreateCapPlate;
            public double dCapPlateThickness;
            public double dCapPlateWidth;

            //Orientation
            public double dOrigX;
            public double dOrigY;
            public double dOrigZ;
            public double dNormX;
            public double dNormY;
            public double dNormZ;
        }
        #endregion
        // create an instance of the UnitFormattableString class, which will be used to format values in imperial or metric units
		// hold a value that can be imperial or metric (and it will be formatted appropriately when calling ToString() method); used only for reporting purpose, initialized in CheckJoint(); should
		// never be modified elsewhere.
		private  UnitFormattableString m_UnitFormattableString;
		private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }
		
		
        //primitives
        AstSTEELAUTOMATIONLib.StressModuleJoint m_joint;
        /// <summary>
        /// Reset to SI and then overwritten from the joint in setDefaultValues; it is passed to
        /// every inspector.
        /// </summary>
        private DesignSystem m_DesignSystem = DesignSystem.DesignSystem_SI;

        private	TorsorsDlg  m_pTorsorsPage; //user specified torsors 
        private SimpleTorsorsDlg m_SimpleTorsorsPage; //simplified user specified torsors

        private SettingsDlg m_SettingsPage;

        private eBoltThreadCondition m_BoltThreadCondition = eBoltThreadCondition.Threaded;
        private eDetailedReportFormat m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
        private eTextReportFormat m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;

        private eStandardEN m_StandardEN = eStandardEN.EN_10025;
        private eSteel m_Steel = eSteel.kExposed;
        private eDisplayOptions m_DisplayOptions = (eDisplayOptions)4;

        private int m_nRecalculateSimpleMaxTorsor = 0; // 0 - if not needed; 1 - in case that one of torsor parameters has been changed; 


        // load cases and related efforts
        private string[] m_sCaseName  = new string[1]; // used for filling the LoadCaseName
        /// <summary>
        /// Indexed by load case in parallel with m_sCaseName. A negative moment marks hogging: it
        /// reverses the anchor row order and swaps which plate offsets the checks treat as bottom
        /// and top.
        /// </summary>
        private double[] m_dfM; // filled by computeTheEfforts; used for CheckJoint
        private double[] m_dfV; // filled by computeTheEfforts; used for CheckJoint
        private double[] m_dfN; // filled by computeTheEfforts; used for CheckJoint
        //materials
        private Material m_PlateMaterial;
        /// <summary>
        /// Shim and leveling materials stay null until a created object with the matching role
        /// prefix is found; checkColumn skips null ones when choosing the weakest plate material.
        /// </summary>
        private Material m_StiffenerMaterial;
        private Material m_ShimPlateMaterial;
        private Material m_LevelingPlateMaterial;

        /// <summary>
        /// Shear force computed by checkBolts and read by checkColumn in the same load case; it
        /// stays 1.0 until checkBolts has run, for example when the joint has no anchor grid.
        /// </summary>
        private double dF_vEd = 1.0;
        /// <summary>
        /// Design tension resistances from checkBolts_BasePlateCut, read by checkColumn;
        /// checkColumn replaces them with {0, 0} when there is no anchor grid.
        /// </summary>
        private double[] dF_tEpRd; 
        /// <summary>
        /// Tension forces per bolt row from checkBolts_BasePlateCut, handed on to the column base
        /// check.
        /// </summary>
        private double[] m_dFtrEd;

        /// <summary>
        /// Distances from the section edges to the plate edges (bottom and top along the height,
        /// left and right along the width). getPlateOffsets sets them once per check, and
        /// getNumberOfOuterBolts and every check read them.
        /// </summary>
        private double m_dSecBottomOffset = 0;
        private double m_dSecTopOffset = 0;
        private double m_dSecLeftOffset = 0;
        private double m_dSecRightOffset = 0;

        /// <summary>
        /// Replaced in setDefaultValues by the class name for the stored or detected concrete class
        /// index.
        /// </summary>
        private string m_sConcreteClass = "C30/37";
        /// <summary>
        /// Friction coefficient of the grout layer, chosen from a table in setDefaultValues and
        /// passed to the column base check.
        /// </summary>
        private double m_dGroutLayerValue = 0.0;
        /// <summary>
        /// Weld sizes for the summary table. They are added only during the first load case and
        /// cleared at the start of CheckJoint, so each weld appears once per report.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();

        /// <summary>
        /// Base plate coordinate system, with its origin on the base plane and Z along the base
        /// normal. computeCS rebuilds it, and its origin is the reference point for the profile
        /// data and the reduced plastic modulus.
        /// </summary>
        private AstSTEELAUTOMATIONLib.ICS3d m_JointCS = new DSCGEOMCOMLib.CS3dClass(); //JointCS
        /// <summary>
        /// Section data of the first input object, evaluated at the base plane origin;
        /// ChangeProfileProperties overwrites its shear area and plastic modulus for the cut
        /// section.
        /// </summary>
        private ProfileData m_BeamData;

        public BasePlateCutDesign()
        {
        }
        //destructor
        ~BasePlateCutDesign()
        {
        }

        /// <summary>
        /// Loads what the checks need: design system, report and code settings, concrete class,
        /// grout friction, load-case efforts, plate materials and the joint geometry.
        /// bUsedForChecking enables reading actual materials from the created objects.
        /// bShowLoadCaseName is cleared when the only case is the simplified maximum. It must run
        /// before readFillerData, which reads the m_BeamData set at its end.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "BoltThreadCondition", (object)0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            // With a concrete object attached, the material name of the last input object is
            // turned into a class index and stored. The stored ConcreteClass read below then
            // follows the concrete element. A name that gives -1 leaves the stored value as it
            // was.
            if ((int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0) != 0)
            {
                m_sConcreteClass = (((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count - 1] as AstSTEELAUTOMATIONLib.IEqualPartObject).Material.ToString();
                int nClass = Utils.getConcreteClass(m_sConcreteClass);
                if (nClass > -1)
                    m_joint.SetJointNSAModuleSpecificData((INodeStressAppModule)this, nClass, "ConcreteClass");
            }
            // The index read back is the one just stored, an earlier stored one, or
            // Utils.getDefaultConcreteClass when none exists, and it is converted back to a class
            // name.
            int nConcreteClass = (int)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "ConcreteClass", Utils.getDefaultConcreteClass()));
            m_sConcreteClass = Utils.getConcreteClass(nConcreteClass);

            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "StandardEN", 0);
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "Exposed", 0);

            // Grout friction table indexed by GroutLayerType: 0 gives 0.20 and 1 gives 0.30, so
            // the stored type has to be 0 or 1 to stay inside the array.
            double[] df = new double[] { 0.20, 0.30 };
            int nGroutLayerType = (int)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "GroutLayerType", 0));
            m_dGroutLayerValue = df[nGroutLayerType];

            // compute m_dfN, m_dfV, m_dfM
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases((INodeStressAppModule)this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 0);
            // A single case whose name starts with SimpleMax means the simplified torsor is used,
            // and its name is then kept out of the report.
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            // Plate and stiffener materials start from the default plate material, so both are set
            // even when no created object matches.
            string sMaterialName = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
            m_PlateMaterial = new Material(sMaterialName);
            m_StiffenerMaterial = new Material(sMaterialName);
            // Only the checking path reads materials from the created objects; otherwise the
            // defaults above stay.
            if (bUsedForChecking)
            {
                string sStiffMaterialName = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
                bool bFoundPlate, bFoundStiffer, bFoundShimPlate, bFoundLevelPlate;
                bFoundPlate = bFoundStiffer = bFoundShimPlate = bFoundLevelPlate = false;
                // Takes the material of the first created object for each role prefix and stops as
                // soon as all four are found. StartsWith is used, so any role name beginning with
                // the prefix matches.
                for (int i = 0; i < ((IAstObjectsArr)m_joint.CreatedObjects).Count; i++)
                {
                    string sRoleName = ((IAstObjectsArr)m_joint.CreatedObjects)[i].RoleObject.Name.ToString();

                    if (sRoleName.StartsWith("Baseplate") && !bFoundPlate)
                    {
                        m_PlateMaterial = new Material(((IAstObjectsArr)m_joint.CreatedObjects)[i].Material.ToString());
                        bFoundPlate = true;
                    }

                    if (sRoleName.StartsWith("Stiffener") && !bFoundStiffer)
                    {
                        m_StiffenerMaterial = new Material(((IAstObjectsArr)m_joint.CreatedObjects)[i].Material.ToString());
                        bFoundStiffer = true;
                    }

                    if (sRoleName.StartsWith("ShimPlate") && !bFoundShimPlate)
                    {
                        m_ShimPlateMaterial = new Material(((IAstObjectsArr)m_joint.CreatedObjects)[i].Material.ToString());
                        bFoundShimPlate = true;
                    }

                    if (sRoleName.StartsWith("LandingPlate") && !bFoundLevelPlate)
                    {
                        m_LevelingPlateMaterial = new Material(((IAstObjectsArr)m_joint.CreatedObjects)[i].Material.ToString());
                        bFoundLevelPlate = true;
                    }
                    if (bFoundPlate && bFoundStiffer && bFoundShimPlate && bFoundLevelPlate)
                        break;
                }
                if (m_StiffenerMaterial == null)
                    m_StiffenerMaterial = new Material(sStiffMaterialName);
            }
            // computeCS must run before the ProfileData below because the profile is evaluated at
            // m_JointCS.Origin.
            computeCS();


            IBeam linkedProfile = ((IAstObjectsArr)m_joint.InputObjects)[0] as IBeam;
            m_BeamData = new ProfileData(linkedProfile, m_JointCS.Origin);
        }
        /// <summary>
        /// Builds m_JointCS on the base plane. Y is the profile's Z axis plus the beam normal, and
        /// Z is the base normal. X starts as Y crossed with the beam normal and is then brought
        /// into the base plane, optionally rotated about the base normal.
        /// </summary>
        private void computeCS()
        {
            IVector3d tmpBaseNormal, tmpBeamNormal;
            IPlane tmpBasePlane;
            computeBasePlaneAndNormals(out tmpBeamNormal, out tmpBaseNormal, out tmpBasePlane);

            // Rotation and BaseLayout are read straight from the joint, not from fillerData.
            double dRotAngle = (double)Utils.getJointParameter(m_joint, "Rotation", 0.0);
            int nLayoutType = (int)Utils.getJointParameter(m_joint, "BaseLayout", 0);
            IBeam profile = ((IAstObjectsArr)m_joint.InputObjects)[0] as IBeam;

            // The profile CS at the base plane point supplies the origin and the section Z axis
            // used for Y.
            ICS3d tmpCS = profile.getCSAtPoint(tmpBasePlane.PointOnPlane);
            IVector3d tmpVectY = tmpCS.ZAxis; tmpVectY.Normalize();
            tmpVectY.Add(tmpBeamNormal);
            IVector3d tmpVectX = tmpVectY.CrossProduct(tmpBeamNormal);
            tmpVectX.Normalize();
            IPoint3d ptOrigin = tmpCS.Origin;
            // A second point 100 units along X. Projecting both points along the beam onto the
            // base plane and subtracting gives an X lying in that plane even when the plane is
            // tilted.
            IPoint3d ptX1 = new Point3dClass();
            ptX1.setFrom(ptOrigin); 
            IVector3d vectX1 = new Vector3dClass(); vectX1.setFrom(tmpVectX); vectX1.Multiply(100);
            ptX1.Add(vectX1);

            IPoint3d ptBase = tmpBasePlane.PointOnPlane;
            Utils.projectAlongBeam(profile, tmpBasePlane, ptBase, ref ptOrigin);
            Utils.projectAlongBeam(profile, tmpBasePlane, ptBase, ref ptX1);

            vectX1 = ptX1.Subtract(ptOrigin);
            vectX1.Normalize();

            // The rotation applies only for nonzero layouts and a nonzero angle; the angle is in
            // degrees, so 90 becomes π/2 radians about the base normal.
            if (nLayoutType != 0 && !Utils.Equals(dRotAngle, 0))
            {
                double dRotAngleRad = dRotAngle * Math.PI / 180;
                vectX1.RotateBy(tmpBaseNormal, dRotAngleRad);
                vectX1.Normalize();
            }
            tmpBaseNormal.CrossProduct(vectX1).Normalize();

            // A fresh CS replaces the previous one, so repeated checks start from new axes rather
            // than modified ones.
            m_JointCS = new DSCGEOMCOMLib.CS3dClass();
            m_JointCS.Origin = tmpBasePlane.PointOnPlane;
            m_JointCS.XAxis = vectX1;
            m_JointCS.YAxis = tmpVectY;
            m_JointCS.ZAxis = tmpBaseNormal;
        }
        /// <summary>
        /// Computes the beam normal at the column end, the base plate normal chosen by Direction,
        /// and the base plane. The base normal is reversed when needed so its part along the
        /// section axis points with the beam normal. The plane is then moved for column shortening.
        /// </summary>
        private void computeBasePlaneAndNormals(out IVector3d beamNormal, out IVector3d baseNormal, out IPlane basePlane)
        {
            IBeam linkedProfile = ((IAstObjectsArr)m_joint.InputObjects)[0] as IBeam;
            // consider always the top part, as in report
            double dBeamStVal = linkedProfile.PhysicalCSStart.Origin.z;
            double dBeamEndVal = linkedProfile.PhysicalCSEnd.Origin.z;

            IPoint3d ptProvidedOrigin = new Point3dClass();
            // Picks the end whose origin has the smaller z; when both z values are equal, the
            // start is used.
            if (dBeamStVal > dBeamEndVal)
                ptProvidedOrigin.setFrom(linkedProfile.PhysicalCSEnd.Origin);
            else
                ptProvidedOrigin.setFrom(linkedProfile.PhysicalCSStart.Origin);

            double dNormX = (double)Utils.getJointParameter(m_joint, "NormX", 0.0);
            double dNormY = (double)Utils.getJointParameter(m_joint, "NormY", 0.0);
            double dNormZ = (double)Utils.getJointParameter(m_joint, "NormZ", 0.0);
            
            // Which end this point is on decides whether the beam normal below is negated.
            eBeamEnd eBeamEnd = linkedProfile.get_EndAt(ptProvidedOrigin);
            double dBaseThickness = (double)Utils.getJointParameter(m_joint, "BaseThickness", 10);

            int nCutProfile = (int)Utils.getJointParameter(m_joint, "ColumnShortening", 0);
            double dMountingHt = (double)Utils.getJointParameter(m_joint, "ExtensionValue", 0.0);

            int nDirection = (int)Utils.getJointParameter(m_joint, "Direction", 0);

            ICS3d CS = linkedProfile.getSysCSAt(eBeamEnd);
            IPoint3d ptOrigin = CS.Origin;
            beamNormal = CS.XAxis; beamNormal.Normalize();
            if (eBeamEnd == eBeamEnd.kBeamEnd)
                beamNormal.Multiply(-1);

            IVector3d tmpVect = new Vector3dClass();
            baseNormal = new Vector3dClass();
            // Direction 0 takes the beam normal, 1 the normalized NormX/Y/Z vector, and 2 the beam
            // normal projected into the plane perpendicular to that vector and renormalized.
            if (nDirection == 0)
                baseNormal.setFrom(beamNormal);
            if (1 == nDirection)
            {
                tmpVect.Create(dNormX, dNormY, dNormZ); tmpVect.Normalize();
                baseNormal.setFrom(tmpVect);
            }
            if (2 == nDirection)
            {
                tmpVect.Create(dNormX, dNormY, dNormZ); tmpVect.Normalize();
                baseNormal.setFrom(beamNormal);

                IPlane zerostagePlane = new planeClass();
                zerostagePlane.CreateFromPointAndNormal(ptOrigin, tmpVect);
                baseNormal.Project(zerostagePlane);
                baseNormal.Normalize();
            }

            // This plane only finds the section CS where it cuts the beam; that CS origin becomes
            // the origin of the returned base plane.
            IPlane wrongBasePlane = new planeClass();
            wrongBasePlane.CreateFromPointAndNormal(ptOrigin, baseNormal);
            ICS3d CSAtPlane; Utils.getBeamCSAtPlane(linkedProfile, wrongBasePlane, out CSAtPlane);
            ptOrigin = CSAtPlane.Origin;
            IVector3d yAxis = CSAtPlane.YAxis; IVector3d zAxis = CSAtPlane.ZAxis;
            IPlane plane1 = new planeClass(); IPlane plane2 = new planeClass();
            plane1.CreateFromPointAndNormal(ptOrigin, yAxis); plane2.CreateFromPointAndNormal(ptOrigin, zAxis);
            // Projecting onto the planes normal to the section Y and Z axes leaves only the
            // normal's part along the section X axis. If that part is not codirectional with the
            // beam normal, the base normal is reversed, so the plate normal's sense does not
            // depend on the sign of the user vector.
            IVector3d wrongNormalYProj = new Vector3dClass(); wrongNormalYProj.setFrom(baseNormal);
            wrongNormalYProj.Project(plane1);
            wrongNormalYProj.Project(plane2);
            wrongNormalYProj.Normalize();
            if (!wrongNormalYProj.IsCodirectionalWith(beamNormal))
                baseNormal.Multiply(-1);

            basePlane = new planeClass();
            basePlane.CreateFromPointAndNormal(ptOrigin, baseNormal);
            // ColumnShortening 1 moves the plane by the absolute base thickness and 2 by
            // ExtensionValue; a zero value leaves it in place.
            if (1 == nCutProfile && !Utils.Equals(dBaseThickness, 0))
                basePlane.Translate(Math.Abs(dBaseThickness));
            if (2 == nCutProfile && !Utils.Equals(dMountingHt, 0))
                basePlane.Translate(dMountingHt);
        }

        /// <summary>
        /// Fills the four m_dSec offsets from the plate size and the section size and always
        /// returns eVerificationIsMet. Example for layout 0: length 300, section height 200 and web
        /// offset 10 give a bottom offset of 50 − 10 = 40 and a top offset of 50 + 10 = 60.
        /// </summary>
        private CheckState getPlateOffsets(JointFillerData fillerData)
        {
            CheckState res = CheckState.eVerificationIsMet;
            double dBeamHeight = m_BeamData.H;
            double dBeamWidth = m_BeamData.W;
            double dMinBaseLength = 0;
            double dMinBaseWidth = 0;
            // Plate length and width are computed the same way as in getPlateData.
            if (fillerData.nBaseLayout == 0)
            {
                dMinBaseLength = fillerData.dBaseLength;
                dMinBaseWidth = fillerData.dBaseWidth;
            }
            else if (1 == fillerData.nBaseLayout)
            {
                dMinBaseLength = dBeamHeight + fillerData.dBaseProj1 + fillerData.dBaseProj2;
                dMinBaseWidth = dBeamWidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }
            else
            {
                dMinBaseLength = fillerData.dBaseLength;
                dMinBaseWidth = dBeamWidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }
            if (fillerData.nBaseLayout == 0)
            {
                m_dSecBottomOffset = ((dMinBaseLength - dBeamHeight) / 2);
                m_dSecTopOffset = ((dMinBaseLength - dBeamHeight) / 2);
                m_dSecLeftOffset = ((dMinBaseWidth - dBeamWidth) / 2);
                m_dSecRightOffset = ((dMinBaseWidth - dBeamWidth) / 2);
                m_dSecBottomOffset -= fillerData.dOffsetParallelWeb;
                m_dSecTopOffset += fillerData.dOffsetParallelWeb;
                m_dSecLeftOffset += fillerData.dOffsetParallelFlange;
                m_dSecRightOffset -= fillerData.dOffsetParallelFlange;
                return res;
            }
            else if (1 == fillerData.nBaseLayout)
            {
                // Layout 1 uses the four projections directly as offsets.
                m_dSecBottomOffset = fillerData.dBaseProj2;
                m_dSecTopOffset = fillerData.dBaseProj1;
                m_dSecLeftOffset = fillerData.dBaseProj3;
                m_dSecRightOffset = fillerData.dBaseProj4;
                return res;
            }
            else if (2 == fillerData.nBaseLayout)// proj + weld flange
            {
                // Layout 2 fixes the bottom projection, and the top gets the rest of the length:
                // length 300, height 200 and BaseProj2 30 give a top offset of 70.
                m_dSecBottomOffset = fillerData.dBaseProj2;
                m_dSecTopOffset = dMinBaseLength - dBeamHeight - fillerData.dBaseProj2;
                m_dSecLeftOffset = fillerData.dBaseProj3;
                m_dSecRightOffset = fillerData.dBaseProj4;
                return res;
            }
            else if (3 == fillerData.nBaseLayout)
            {
                // Layout 3 mirrors layout 2 with BaseProj1 fixed at the top and the remainder at
                // the bottom.
                m_dSecBottomOffset = dMinBaseLength - dBeamHeight - fillerData.dBaseProj1;
                m_dSecTopOffset = fillerData.dBaseProj1;
                m_dSecLeftOffset = fillerData.dBaseProj3;
                m_dSecRightOffset = fillerData.dBaseProj4;
                return res;
            }
            // Layout values above 3 leave the four offsets as they were.
            return res;
        }
        /// <summary>
        /// Counts the bolt rows inside the plate projection on one side. It sums row distances from
        /// the top (bTop) or from the bottom and counts while the running sum stays below that
        /// side's offset. Example: rows {40, 100, 100, 40} with top offset 60 give 40 &lt; 60
        /// (count 1), then 140 stops the loop, so the result is 1. A row exactly at the offset is
        /// not counted.
        /// </summary>
        private int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop)
        {
            int count = 0;
            double allNextDistances = 0;
            if (bTop)
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    allNextDistances += BoltPattern.IntermedDistRows[i];
                    if (allNextDistances < m_dSecTopOffset)
                        count++;
                    else
                        break;
                }
            else
                for (int i = BoltPattern.IntermedDistRows.Length - 1; i >= 0; i--)
                {
                    allNextDistances += BoltPattern.IntermedDistRows[i];
                    if (allNextDistances < m_dSecBottomOffset)
                        count++;
                    else
                        break;
                }
            return count;
        }
        /// <summary>
        /// Builds the anchor grid as lists of edge and spacing distances across rows and columns;
        /// getNumberOfOuterBolts and the inspectors read these lists.
        /// </summary>
        private void getBoltPatternOnBeam(JointFillerData fillerData, out
            RectangularBoltPattern BoltPatternOnBeam)
        {
            double dBaseThick = fillerData.dBaseLength;
            double dBaseWidth = fillerData.dBaseWidth;

            double dBeamHeight = m_BeamData.H;
            double dBeamWidth = m_BeamData.W;

            // Rows come from nAnchorNumber2 and columns from nAnchorNumber. If either count is
            // zero, an empty pattern is returned with no distances filled.
            if (fillerData.nAnchorNumber != 0 && fillerData.nAnchorNumber2 != 0)
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem,
                    fillerData.nAnchorNumber2, fillerData.nAnchorNumber, fillerData.dAnchorDiameter, 2);
            else
            {
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem,
                    0, 0, fillerData.dAnchorDiameter, 2);
                return;
            }

            // Distances from the section centre to the plate's top and bottom edges: layout 0
            // centres the plate, and layouts 1 to 3 add projections. dBaseThick holds the plate
            // length here.
            double dTopIntMounting = dBaseThick / 2;
            double dBottomIntMounting = dBaseThick / 2;
            if (1 == fillerData.nBaseLayout)
            {
                dTopIntMounting = dBeamHeight / 2 + fillerData.dBaseProj1;
                dBottomIntMounting = dBeamHeight / 2 + fillerData.dBaseProj2;
            }
            else if (2 == fillerData.nBaseLayout)
            {
                // In layout 2 the top part gets whatever length is left after the section and the
                // bottom projection.
                double dExtraSpLen = dBaseThick - dBeamHeight - fillerData.dBaseProj2;
                dTopIntMounting = dBeamHeight / 2 + dExtraSpLen;
                dBottomIntMounting = dBeamHeight / 2 + fillerData.dBaseProj2;
            }
            else if (3 == fillerData.nBaseLayout)
            {
                double dExtraSpLen = dBaseThick - dBeamHeight - fillerData.dBaseProj1;
                dTopIntMounting = dBeamHeight / 2 + fillerData.dBaseProj1;
                dBottomIntMounting = dBeamHeight / 2 + dExtraSpLen;
            }

            // Entry 0 is the distance from the top edge to the first row, entries 1 to n−1 are
            // spacings, and entry n runs from the last row to the bottom edge. The arrays
            // therefore need nAnchorNumber2 + 1 entries. Example for layout 0: length 300, 2 rows,
            // spacing 100, no offsets gives 150 − 50 = 100, then 100, then 100, summing to 300.
            BoltPatternOnBeam.IntermedDistRows[0] = dTopIntMounting - (fillerData.nAnchorNumber2 - 1) * fillerData.dAnchorInterDist2 / 2 -
                fillerData.dAnchorOffset2 + (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelWeb : 0);
            for (int i = 1; i < fillerData.nAnchorNumber2; i++)
                BoltPatternOnBeam.IntermedDistRows[i] = fillerData.dAnchorInterDist2;
            BoltPatternOnBeam.IntermedDistRows[fillerData.nAnchorNumber2] = dBottomIntMounting -
                (fillerData.nAnchorNumber2 - 1) * fillerData.dAnchorInterDist2 / 2 + fillerData.dAnchorOffset2 -
                (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelWeb : 0);

            // The same scheme across the width uses the flange-direction values; layouts other
            // than 0 use the side projections.
            double dLeftIntMounting = dBaseWidth / 2;
            double dRightIntMounting = dBaseWidth / 2;
            if (fillerData.nBaseLayout != 0)
            {
                dLeftIntMounting = dBeamWidth / 2 + fillerData.dBaseProj3;
                dRightIntMounting = dBeamWidth / 2 + fillerData.dBaseProj4;
            }
            BoltPatternOnBeam.IntermedDistCols[0] = dLeftIntMounting - (fillerData.nAnchorNumber - 1) * fillerData.dAnchorInterDist / 2 -
                fillerData.dAnchorOffset + (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelFlange : 0);
            for (int i = 1; i < fillerData.nAnchorNumber; i++)
                BoltPatternOnBeam.IntermedDistCols[i] = fillerData.dAnchorInterDist;
            BoltPatternOnBeam.IntermedDistCols[fillerData.nAnchorNumber] = dRightIntMounting -
                (fillerData.nAnchorNumber - 1) * fillerData.dAnchorInterDist / 2 + fillerData.dAnchorOffset -
                (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelFlange : 0);

            // The single ToleranceValue is used for both the hole and the safety tolerance.
            BoltPatternOnBeam.Hole.HoleTolerance = fillerData.dToleranceValue;
            BoltPatternOnBeam.Hole.SafetyTolerance = fillerData.dToleranceValue;
        }

        /// <summary>
        /// Runs the general anchor strength checks for one load case and stores the shear force for
        /// checkColumn. The outer bolt count is taken from the bottom for a positive moment and
        /// from the top otherwise. For a negative moment the row distances are reversed for the
        /// inspector and reversed back before returning, so the pattern leaves in its original
        /// order.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkBolts(JointDesignReport Report, JointFillerData fillerData,RectangularBoltPattern BoltPattern,int nTorsorsIndex)
        {
            int nSeverityIndex = (int)eJointStatus.kJointStatusOK;

            bool bHogging = false;
            if (m_dfM[nTorsorsIndex] < 0)
                bHogging = true;

            // Both connected parts are given the base plate thickness, with the plate and column
            // materials as their ultimate strengths.
            double[] Ti = new double[2];
            Ti[0] = fillerData.dBaseThickness;
            Ti[1] = fillerData.dBaseThickness;
            double[] Fu = new double[2];
            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_BeamData.Material.Fu;
            int nNumberOfOuterBolts;
            if (m_dfM[nTorsorsIndex] > 0)
                nNumberOfOuterBolts = getNumberOfOuterBolts(BoltPattern, false);
            else
                nNumberOfOuterBolts = getNumberOfOuterBolts(BoltPattern, true);
            if (bHogging)
                Array.Reverse(BoltPattern.IntermedDistRows);

            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.BasePlateCut, 
                                                        new UnitsManager(m_joint.Units),
                                                        Report, 
                                                        m_DesignSystem,
                                                        BoltPattern, 
                                                        Ti,
                                                        Fu);

            BoltInspector.BoltMaterial = fillerData.strAnchorGrade;
            BoltInspector.BoltStandard = fillerData.strAnchorType;
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.NumberOfIdenticalConnObjs = 1;
            BoltInspector.NumberOfShearPlanes = 1;
            BoltInspector.SlottedHoles = 0;
            BoltInspector.BoltCheckingOnMain = true;
            // The clamped thickness on the plate includes the leveling plate only when
            // nCreateLevelingPlate is 1.
            BoltInspector.TiSum_OnPlate = fillerData.dBaseThickness + ((fillerData.nCreateLevelingPlate == 1) ? fillerData.dLevelingThickness : 0);
            BoltInspector.TiSum_OnBeam = m_BeamData.tw;
            BoltInspector.SecBeamFlange = m_BeamData.tf;
            BoltInspector.NumberOfOuterBolts[0] = nNumberOfOuterBolts;
            BoltInspector.NumberOfOuterBolts[1] = nNumberOfOuterBolts;

            // The flange bottom offset follows the moment sign: the bottom offset for a positive
            // moment and the top offset otherwise.
            BoltInspector.BoltVerticalBottomOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset; // flange BOTTOM
            BoltInspector.BoltVerticalTopOffset[2] = m_dSecTopOffset; // flange TOP
            BoltInspector.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset; // flange LEFT
            BoltInspector.BoltHorizontalRightOffset[2] = m_dSecRightOffset; // flange RIGHT

            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;

            // A check returning 0 keeps OK; any other result ORs in the warning flag, which then
            // stays set through CheckJoint's own OR.
            nSeverityIndex |= ((BoltInspector.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? (int)eJointStatus.kJointStatusOK : (int)eJointStatus.JS_warning);
            nSeverityIndex |= ((BoltInspector.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex],
                            m_dfV[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == 0) ? (int)eJointStatus.kJointStatusOK : (int)eJointStatus.JS_warning);

            dF_vEd = BoltInspector.ComputeShearForce();
            if (bHogging)
                Array.Reverse(BoltPattern.IntermedDistRows);

            return (eJointStatus)nSeverityIndex;
        }
        /// <summary>
        /// Moment resistance check of the anchors with end plate and stiffeners. It reduces the
        /// section for the column cut and reverses the row distances for a negative moment without
        /// restoring them. CheckJoint restores them after checkColumn, so checkColumn sees the
        /// reversed order. It stores the design tension resistance and FtrEd for checkColumn.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkBolts_BasePlateCut(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, StiffenersStrengthCheck stiffenerInspector,int nTorsorsIndex)
        {
            int nSeverityIndex = (int)eJointStatus.kJointStatusOK;

            double[] Ti = new double[3];
            double[] Fu = new double[3];
            double[] Fy = new double[3];
            double dLevelingPlateThickness = 0;
            // Stack under the base plate: the leveling plate plus all shims, counted only when the
            // leveling plate is created. Example: 10 plus 2 shims of 3 gives 16.
            if (1 == fillerData.nCreateLevelingPlate)
            {
                dLevelingPlateThickness += fillerData.dLevelingThickness;
                dLevelingPlateThickness += fillerData.nShimNumber1 * fillerData.dShimThick1;
                dLevelingPlateThickness += fillerData.nShimNumber2 * fillerData.dShimThick2;
                dLevelingPlateThickness += fillerData.nShimNumber3 * fillerData.dShimThick3;
                dLevelingPlateThickness += fillerData.nShimNumber4 * fillerData.dShimThick4;
            }
            Ti[0] = fillerData.dBaseThickness;
            Ti[1] = (fillerData.nCreateWasherPlate != 0) ? fillerData.dWasherThickness : 0;
            Ti[2] = dLevelingPlateThickness;

            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_BeamData.Material.Fu;
            Fu[2] = m_BeamData.Material.Fu;

            Fy[0] = m_PlateMaterial.Fy;
            Fy[1] = m_BeamData.Material.Fy;
            Fy[2] = m_BeamData.Material.Fy;

            // Outer rows are counted before the reversal below, so both counts use the original
            // top-to-bottom order.
            int nOuterBottom = getNumberOfOuterBolts(BoltPattern, false);
            int nOuterTop = getNumberOfOuterBolts(BoltPattern, true);

            double dBeamHeight;
            // Overwrites m_BeamData's shear area and plastic modulus for the cut section.
            // Repeating this per load case gives the same values, because it reads only fields it
            // does not change.
            ChangeProfileProperties(fillerData, ref m_BeamData, out dBeamHeight);

            bool bHogging = false;
            if (m_dfM[nTorsorsIndex] < 0)
                bHogging = true;
            if (bHogging)
                Array.Reverse(BoltPattern.IntermedDistRows);

            ArrayList nStiffeners = new ArrayList();
            nStiffeners.Add(0);
            ArrayList nEndPlates = new ArrayList();
            // The end plate list holds the top outer count for a positive moment and the bottom
            // count otherwise; the column list holds the single index 0.
            nEndPlates.Add(m_dfM[nTorsorsIndex] > 0 ? nOuterTop : nOuterBottom);

            // More than one outer row on either side raises a message in the host.
            if (nOuterBottom > 1 || nOuterTop > 1)
                m_joint.DisplayMessage(100934, true);


            BoltStrengthCheck_Moment BoltInspector = new BoltStrengthCheck_Moment(
                                    EC3Joints.BasePlateCut, 
                                    new UnitsManager(m_joint.Units),                                    
                                    Report, m_DesignSystem, 
                                    BoltPattern, Ti, Fu, Fy,
                                    m_BeamData, m_BeamData);
            BoltInspector.BoltMaterial = fillerData.strAnchorGrade;
            BoltInspector.BoltStandard = fillerData.strAnchorType;
            BoltInspector.BoltAssembly = fillerData.strAnchorAssembly;
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.SlottedHoles = 0;
            BoltInspector.StiffenerInspector = stiffenerInspector;
            BoltInspector.StiffenerIndexesOnColumn = nStiffeners;
            BoltInspector.StiffenerIndexesOnEndPlate = nEndPlates;
            BoltInspector.BeamFlangeThickness = m_BeamData.tf;
            BoltInspector.NumberOfOuterBolts[0] = m_dfM[nTorsorsIndex] > 0 ? nOuterTop : nOuterBottom;
            BoltInspector.NumberOfOuterBolts[1] = m_dfM[nTorsorsIndex] > 0 ? nOuterBottom : nOuterTop;
            BoltInspector.Welds.dWebWeldThickness = fillerData.dWeldWebValue;
            BoltInspector.Welds.dFlangeWeldThickness = fillerData.dWeldFlangeTopValue;
            // stiffeners (offset of holes from element (stiffener toe) edge to hole center)
            BoltInspector.BoltVerticalBottomOffset[0] = 0;
            // end plate
            BoltInspector.BoltVerticalBottomOffset[1] = m_dSecBottomOffset; // end plate on tension side or outer 
            //flange
            BoltInspector.BoltVerticalBottomOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
            BoltInspector.BoltVerticalTopOffset[0] = 0;
            BoltInspector.BoltVerticalTopOffset[1] = m_dSecTopOffset;
            BoltInspector.BoltVerticalTopOffset[2] = m_dSecTopOffset;
            BoltInspector.BoltHorizontalLeftOffset[0] = 0;
            BoltInspector.BoltHorizontalLeftOffset[1] = -m_dSecLeftOffset; //negative..!
            BoltInspector.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset;
            BoltInspector.BoltHorizontalRightOffset[0] = 0;
            BoltInspector.BoltHorizontalRightOffset[1] = -m_dSecRightOffset; //negative..!
            BoltInspector.BoltHorizontalRightOffset[2] = m_dSecRightOffset;

            PlateData plData = getPlateData(fillerData);
            // Layouts 2 and 3 always treat the plate as connected at the flange; layouts 0 and 1
            // do so only when the plate is at least as long as the section.
            if (fillerData.nBaseLayout == 2)
                BoltInspector.EndPlateFlangeConn = true;
            else if (fillerData.nBaseLayout == 3)
                BoltInspector.EndPlateFlangeConn = true;
            else if (plData.L < m_BeamData.H)
                BoltInspector.EndPlateFlangeConn = false;
            else
                BoltInspector.EndPlateFlangeConn = true;

            nSeverityIndex |= (((BoltInspector.Check(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == 0) ? (int)eJointStatus.kJointStatusOK : (int)eJointStatus.JS_warning));
            // Both results are kept in fields for checkColumn in the same load case.
            dF_tEpRd = BoltInspector.DesignTensionResistance;
            m_dFtrEd = BoltInspector.FtrEd;
            return (eJointStatus)nSeverityIndex;
        }
        /// <summary>
        /// Checks the bottom and top flange welds where the plate reaches them, then the web welds,
        /// for one load case. The flange welds take moment and axial force over lever arm dHNForce,
        /// and the web welds take shear. Weld sizes are recorded for the summary only during the
        /// first load case.
        /// </summary>
        private eJointStatus checkWelds(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus nSeverityIndex = eJointStatus.kJointStatusOK;
            
            // WELDS VERIFICATION
            double dBeamHeight = m_BeamData.H;
            double dFlangeThick = m_BeamData.tf;
            double dWebThick = m_BeamData.tw;
            PlateData pData = getPlateData(fillerData);
            // The lever arm is H − tf between flange centres. For layouts 2 and 3 it runs from the
            // projected plate edge: layout 2 with L 300, BaseProj2 20 and tf 10 gives 300 − 20 − 5
            // = 275.
            double dHNForce = dBeamHeight - dFlangeThick;
            if (fillerData.nBaseLayout == 2)
                dHNForce = pData.L - fillerData.dBaseProj2 - dFlangeThick / 2.0f;
            else if (fillerData.nBaseLayout == 3)
                dHNForce = pData.L - fillerData.dBaseProj1 - dFlangeThick / 2.0f;
            // The bottom flange weld is checked when the plate is at least as long as the section,
            // or in layout 2 when there is a bottom projection.
            if (pData.L > dBeamHeight || Utils.Equals(pData.L, dBeamHeight) ||
                (fillerData.nBaseLayout == 2 && (fillerData.dBaseProj2 > 0 || Utils.Equals(pData.L, dBeamHeight))))
            {
                // incase of Tension (positive)
                Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationFlangeLeft_Plate"]);
                WeldInfo InfoFlangeLeft = null;// at the compression side
                if (fillerData.nAllAround == 1)
                {
                    // The all-around seam length is the getFEWL result for the bottom side minus
                    // two web weld sizes, and the seam uses the web weld size.
                    double dFEWL = EC3Utils.getFEWL(m_dSecBottomOffset, m_dSecLeftOffset, m_dSecRightOffset, m_BeamData);
                    dFEWL -= 2 * fillerData.dWeldWebValue;
                    InfoFlangeLeft = new WeldInfo(1, fillerData.dWeldWebValue,
                        dFEWL, dFEWL, dFEWL,
                        new Material[] { m_BeamData.Material, m_PlateMaterial });
                }
                else
                {
                    InfoFlangeLeft = new WeldInfo(1, fillerData.dWeldFlangeBottomValue,
                        (((IAstObjectsArr)(m_joint.InputObjects)) as IAstObjectsArr)[0] as IBeam, new Material[] { m_BeamData.Material, m_PlateMaterial },
                        eBeamEffectiveLength.kFlange);
                }
                WeldStrengthCheckNew WeldFlangeLeftInspector = new WeldStrengthCheckNew(EC3Joints.BasePlateCut, 
                                                            new UnitsManager(m_joint.Units),
                                                            Report, 
                                                            m_DesignSystem,
                                                            InfoFlangeLeft);
                // check conditions
                Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
                WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldFlangeBottomValue, 
                    new double[] { fillerData.dBaseThickness, dFlangeThick });
                nSeverityIndex |= WeldFlangeLeftInspector.CheckConditions();
                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                nSeverityIndex |= WeldFlangeLeftInspector.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], dHNForce);
                if (nTorsorsIndex == 0)
                    m_WeldsThickness.Add(new WeldInfo()
                        {
                            Name = AstorJointsCalculation.Instance.getWeldName(3),
                            Thickness = fillerData.dWeldFlangeBottomValue
                        });
            }
            // The top flange weld mirrors the bottom one, using the top offset and, in layout 3,
            // BaseProj1.
            if (pData.L > dBeamHeight || Utils.Equals(pData.L, dBeamHeight) ||
                (fillerData.nBaseLayout == 3 && (fillerData.dBaseProj1 > 0 || Utils.Equals(pData.L, dBeamHeight))))
            {
                // incase of Compression (negative)
                Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationFlangeRight_Plate"]);
                WeldInfo InfoFlangeRight = null; // at the tension side
                if (fillerData.nAllAround == 1)
                {
                    double dFEWL = EC3Utils.getFEWL(m_dSecTopOffset, m_dSecLeftOffset, m_dSecRightOffset, m_BeamData);
                    dFEWL -= 2 * fillerData.dWeldWebValue;
                    InfoFlangeRight = new WeldInfo(1, fillerData.dWeldWebValue,
                        dFEWL, dFEWL, dFEWL,
                        new Material[] { m_BeamData.Material, m_PlateMaterial });
                }
                else
                {
                    InfoFlangeRight = new WeldInfo(1, fillerData.dWeldFlangeTopValue,
                        (((IAstObjectsArr)(m_joint.InputObjects)) as IAstObjectsArr)[0] as IBeam, new Material[] { m_BeamData.Material, m_PlateMaterial },
                        eBeamEffectiveLength.kFlange);
                }
                WeldStrengthCheckNew WeldFlangeRightInspector = new WeldStrengthCheckNew(EC3Joints.BasePlateCut, 
                                                            new UnitsManager(m_joint.Units),
                                                            Report, 
                                                            m_DesignSystem,
                                                            InfoFlangeRight);
                // check conditions
                Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
                WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldFlangeTopValue, new double[] { fillerData.dBaseThickness, dFlangeThick });
                nSeverityIndex |= WeldFlangeRightInspector.CheckConditions();
                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                nSeverityIndex |= WeldFlangeRightInspector.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], dHNForce);
                if (nTorsorsIndex == 0)
                    m_WeldsThickness.Add(new WeldInfo()
                    {
                        Name = AstorJointsCalculation.Instance.getWeldName(2),
                        Thickness = fillerData.dWeldFlangeTopValue
                    });
            }


            Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationWeb_Plate"]);
            // Web
            WeldInfo InfoWeb = new WeldInfo();
            InfoWeb.NoSeams = 2;
            InfoWeb.Thickness = fillerData.dWeldWebValue;
            InfoWeb.ConnObjMaterial = new Material[] { m_BeamData.Material, m_PlateMaterial };
            double dBaseProj = 0.0;
            double dExtraLength = 0.0;
            // Web weld length is the plate length minus the projection and one flange thickness
            // (layouts 2 and 3 only), minus two weld sizes, minus the root radius unless the weld
            // is all around or the layout is 1. Example for layout 0 with L 300, a 5 and R 15: 300
            // − 10 − 15 = 275.
            if (fillerData.nBaseLayout == 2)
                dBaseProj = fillerData.dBaseProj2;
            else if (fillerData.nBaseLayout == 3)
                dBaseProj = fillerData.dBaseProj1;
            else
                dFlangeThick = 0.0;
            if (fillerData.nAllAround == 0 && fillerData.nBaseLayout != 1)
                dExtraLength = m_BeamData.R;
            InfoWeb.EffectiveLength = pData.L - dBaseProj - dFlangeThick - 2.0 * fillerData.dWeldWebValue - dExtraLength;
            InfoWeb.MinimumLength = pData.L - dBaseProj - dFlangeThick - 2.0 * fillerData.dWeldWebValue - dExtraLength;
            InfoWeb.MaximumLength = pData.L - dBaseProj - dFlangeThick - 2.0 * fillerData.dWeldWebValue - dExtraLength;
            WeldStrengthCheckNew WeldWebInspector = new WeldStrengthCheckNew(EC3Joints.BasePlateCut, 
                                                    new UnitsManager(m_joint.Units),
                                                    Report, 
                                                    m_DesignSystem,
                                                    InfoWeb);
            // check conditions
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldWebValue, new double[] { fillerData.dBaseThickness, dWebThick });
            nSeverityIndex |= WeldWebInspector.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            nSeverityIndex |= WeldWebInspector.CheckWeldFormula4(Math.Abs(m_dfV[nTorsorsIndex]));
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = AstorJointsCalculation.Instance.getWeldName(1),
                    Thickness = fillerData.dWeldWebValue
                });

            return nSeverityIndex;
        }
        /// <summary>
        /// Checks the column base against the concrete and the column section for one load case,
        /// using the anchor shear and tension left by the bolt checks. The plate here is thickened
        /// by the leveling plate and shims and takes the lowest yield strength among base, leveling
        /// and shim materials.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkColumn(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern m_BoltPattern,StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            // COLUMN VERIFICATION
            int nSeverityIndex = (int)eJointStatus.kJointStatusOK;
            // Without a full anchor grid the plate gets no anchor tension resistance.
            if (fillerData.nAnchorNumber == 0 || fillerData.nAnchorNumber2 == 0)
                dF_tEpRd = new double[] { 0, 0 }; // base plate is not fixed by bolts
            double dBeamHeight;
            ChangeProfileProperties(fillerData, ref m_BeamData, out dBeamHeight);
                        
            // asign end plate properties
            PlateData pData = getPlateData(fillerData); // it is already with final plate properties
            if (fillerData.nCreateLevelingPlate == 1)
                pData.Thick += fillerData.dLevelingThickness;
            // Shims are added whether or not a leveling plate exists; zero counts add nothing.
            pData.Thick += fillerData.nShimNumber1 * fillerData.dShimThick1;
            pData.Thick += fillerData.nShimNumber2 * fillerData.dShimThick2;
            pData.Thick += fillerData.nShimNumber3 * fillerData.dShimThick3;
            pData.Thick += fillerData.nShimNumber4 * fillerData.dShimThick4;

            // The plate material with the lowest Fy governs; a null leveling or shim material is
            // skipped.
            Material EPMaterial = m_PlateMaterial;
            if (m_LevelingPlateMaterial != null && EPMaterial.Fy > m_LevelingPlateMaterial.Fy)
                EPMaterial = m_LevelingPlateMaterial;
            if (m_ShimPlateMaterial != null && EPMaterial.Fy > m_ShimPlateMaterial.Fy)
                EPMaterial = m_ShimPlateMaterial;
            pData.Material = EPMaterial;
            
            ColumnBasesDesignResistance ColumnBasesDesignCheck = new ColumnBasesDesignResistance(EC3Joints.BasePlateCut, 
                                                                        new UnitsManager(m_joint.Units),
                                                                        Report, 
                                                                        m_BeamData, 
                                                                        m_BoltPattern, pData);

            ColumnBasesDesignCheck.NumberOfBolts = fillerData.nAnchorNumber * fillerData.nAnchorNumber2;
            ColumnBasesDesignCheck.ShearForce = dF_vEd;
            // No flange weld is counted when the plate is shorter than the uncut section.
            ColumnBasesDesignCheck.FlangeWeldThickness  = pData.L < m_BeamData.H ? 0.0 : fillerData.dWeldFlangeTopValue;
            ColumnBasesDesignCheck.DesignTensionResistance = dF_tEpRd;
            ColumnBasesDesignCheck.ConcreteClass = m_sConcreteClass;
            // Column offsets are ordered by moment sign: top first for a positive moment, bottom
            // first otherwise.
            ColumnBasesDesignCheck.ColumnOffset[0] = m_dfM[nTorsorsIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
            ColumnBasesDesignCheck.ColumnOffset[1] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
            ColumnBasesDesignCheck.FtrEd = m_dFtrEd;
            ColumnBasesDesignCheck.FrictionCoefficientGLayer = m_dGroutLayerValue;
            // Layouts 2 and 3 with a plate shorter than the reduced section height count a single
            // flange.
            if (fillerData.nBaseLayout >= 2 && pData.L < dBeamHeight)
                ColumnBasesDesignCheck.NumberOfFlanges = 1;

            // A zero plastic modulus adds an error paragraph to the report, but the check still
            // runs.
            if (Utils.Equals(m_BeamData.SectionPlasticModulus, 0))
            {
                Report.AddParagraph(""); Report.AddParagraph("");
                Report.AddParagraph(Prompts.Instance["BasePlateCut_ErrorMessage"].ToUpperInvariant(),ParagraphStatus.Error);
            }
            nSeverityIndex |= ColumnBasesDesignCheck.CheckBeam(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0 ? (int)eJointStatus.kJointStatusOK : (int)eJointStatus.JS_warning;

            ColumnStrengthCheck_Moment ColumnInspector = new ColumnStrengthCheck_Moment(
                                            EC3Joints.BasePlateCut, 
                                            new UnitsManager(m_joint.Units),
                                            Report, 
                                            m_DesignSystem, 
                                            m_BeamData);

            ColumnInspector.StiffenerInspector = stiffenerInspector;
            ColumnInspector.PlateData = pData;
            ColumnInspector.MainCustumHeight = dBeamHeight;
            double dStiffenDist = 0;
            // With sloped and horizontal stiffeners the distance is slope height +
            // sin(angle/2)·slope thickness + offset + half the horizontal thickness, e.g. 300 +
            // sin 30°·10 + 0 + 5 = 310.
            if (fillerData.nCreateSlopedStiff != 0 && fillerData.nCreateHorizStiff != 0)
                dStiffenDist = fillerData.dSlopedStiffHeight + Math.Sin(fillerData.dSlopedStiffAngle * Math.PI / 180 / 2.0) * fillerData.dSlopedStiffThick +
                    fillerData.dHorizOffsetFromSlope + fillerData.dHorizStiffThick / 2;
            else if (fillerData.nCutColumnBeam != 0 && fillerData.nCreateHorizStiff != 0)
                dStiffenDist = fillerData.dCutHeight + fillerData.dHorizOffsetFromSlope + fillerData.dHorizStiffThick / 2;
            ColumnInspector.CenterlinesStiffenersDist = dStiffenDist;
            // With a cut and horizontal stiffeners, the cut-based distance is assigned last, so it
            // replaces the sloped value when both apply.
            if (fillerData.nCutColumnBeam != 0 && fillerData.nCreateHorizStiff != 0)
                ColumnInspector.CenterlinesStiffenersDist = fillerData.dCutHeight + fillerData.dHorizOffsetFromSlope + fillerData.dHorizStiffThick / 2;
            // The column check takes the absolute moment, since its sign was already used to order
            // the offsets.
            nSeverityIndex |= ((ColumnInspector.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? (int)eJointStatus.kJointStatusOK : (int)eJointStatus.JS_warning);

            return ((eJointStatus)nSeverityIndex);
        }

        /// <summary>
        /// Creates a new stiffener inspector for the load case and describes the sloped and
        /// horizontal web stiffeners on it. CheckJoint passes the same inspector to
        /// checkBolts_BasePlateCut and checkColumn. Haunches are always off.
        /// </summary>
        private void setValuesForStiffenersStrengthCheck(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, 
            ref StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.BasePlateCut, 
                                        new UnitsManager(m_joint.Units),
                                        Report, m_DesignSystem, 
                                        m_BeamData.Material);
            stiffenerInspector.Haunch.bTopHaunch = false;
            stiffenerInspector.Haunch.bBottomHaunch = false;

            double dBeamWidth = m_BeamData.W;
            double dBeamHeight = m_BeamData.H;
            double dWebThick = m_BeamData.tw;
            // Base stiffener width is the flange outstand on one side of the web, (W − tw) / 2,
            // adjusted by RecalculateStiffenerWidth; the web gap is subtracted from it below.
            double dStiffenWidth = (dBeamWidth - dWebThick) / 2; Utils.RecalculateStiffenerWidth(ref dStiffenWidth);
            int nNumberSeams = 1;
            
            stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
            stiffenerInspector.Stiffeners.nNoSeams = 1;

            // Only the first created weld is read, and an IsCombiWelding result other than −1
            // means two seams. When no weld object exists, the count stays 0, which also gives two
            // seams.
            int nNumberOfWelds = 0;
            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                if (((IAstObjectsArr)(m_joint.CreatedObjects))[i].RoleObject.Name.ToString() == "Weld")
                {
                    nNumberOfWelds = (((IAstObjectsArr)m_joint.CreatedObjects)[i] as IWeld).IsCombiWelding();
                    break;
                }
            if (nNumberOfWelds != -1)
            {
                nNumberSeams = 2;
                stiffenerInspector.Stiffeners.nNoSeams = 2;
            }

            stiffenerInspector.Stiffeners.bDiagStiffeners = 1 == fillerData.nCreateSlopedStiff;
            if (1 == fillerData.nCreateSlopedStiff)
            {
                stiffenerInspector.Stiffeners.dWeldThicknessDiag = fillerData.dSlopedStiffWeldValue;
                stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dSlopedStiffThick;
                stiffenerInspector.Stiffeners.dLengthDiag = fillerData.dSlopedStiffLength;
                stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;
                stiffenerInspector.Stiffeners.nNoSeamsDiag = nNumberSeams;
                stiffenerInspector.Stiffeners.dAlphaDiag = fillerData.dSlopedStiffAngle;
            }

            // Web stiffeners enter the check only when horizontal stiffeners exist together with a
            // column cut or sloped stiffeners.
            if (fillerData.nCreateHorizStiff != 0)
                if (fillerData.nCutColumnBeam != 0 || fillerData.nCreateSlopedStiff != 0)
                {
                    stiffenerInspector.Stiffeners.bWebStiff = true;
                    if (fillerData.nCreateHorizStiff == 3)
                        stiffenerInspector.Stiffeners.nNoWebStiff = 2;
                    else
                        stiffenerInspector.Stiffeners.nNoWebStiff = 1;
                    stiffenerInspector.Stiffeners.dThickWebStiff = fillerData.dHorizStiffThick;
                    stiffenerInspector.Stiffeners.dWidthWebStiff = dStiffenWidth - fillerData.dHorizStiffWebGap;
                    stiffenerInspector.Stiffeners.dWidthAtTopWebStiff = dStiffenWidth - fillerData.dHorizStiffWebGap;
                    stiffenerInspector.Stiffeners.nCornerFinishWebStiff = 3;
                    if (fillerData.nHorizStiffLayout == 0)
                        stiffenerInspector.Stiffeners.dHeightWebStiff = dBeamHeight - 2 * fillerData.dHorizStiffFlangeGap;
                    else
                        stiffenerInspector.Stiffeners.dHeightWebStiff = fillerData.dHorizStiffLength;
                }
        }
        /// <summary>
        /// Copies every joint parameter into fillerData, falling back to defaults from the defaults
        /// provider or fixed values. Several defaults depend on m_BeamData, so setDefaultValues
        /// must run first.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            fillerData.dBaseThickness = (double)Utils.getJointParameter(m_joint, "BaseThickness", (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.nDirection = (int)Utils.getJointParameter(m_joint, "Direction", 0);
            fillerData.nBaseLayout = (int)Utils.getJointParameter(m_joint, "BaseLayout", 0);
            fillerData.nBaseProjEqual = (int)Utils.getJointParameter(m_joint, "BaseProjEqual", 1);
            fillerData.dBaseProj1 = (double)Utils.getJointParameter(m_joint, "BaseProj1", 0.0);
            fillerData.dBaseProj2 = (double)Utils.getJointParameter(m_joint, "BaseProj2", 0.0);
            fillerData.dBaseProj3 = (double)Utils.getJointParameter(m_joint, "BaseProj3", 0.0);
            fillerData.dBaseProj4 = (double)Utils.getJointParameter(m_joint, "BaseProj4", 0.0);
            double dBeamHeight = m_BeamData.H;
            double dBeamWidth = m_BeamData.W;
            // The default plate length is the section height plus 20, capped at 300: height 200
            // gives 220, and height 400 gives 300.
            fillerData.dBaseLength = (double)Utils.getJointParameter(m_joint, "BaseLength", (double)(((dBeamHeight + 20) > 300) ? 300 : (dBeamHeight + 20)));
            fillerData.dBaseWidth = (double)Utils.getJointParameter(m_joint, "BaseWidth", (double)dBeamWidth);
            fillerData.dOffsetParallelWeb = (double)Utils.getJointParameter(m_joint, "OffsetParallelWeb", 0.0);
            fillerData.dOffsetParallelFlange = (double)Utils.getJointParameter(m_joint, "OffsetParallelFlange", 0.0);

            fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", (double)ASDefaultsProvider.Instance.GetDefaultDouble(402, "Diameter"));
            fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType", ASDefaultsProvider.Instance.GetDefaultString(402, "Standard"));
            fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade", ASDefaultsProvider.Instance.GetDefaultString(402, "Material"));
            fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", ASDefaultsProvider.Instance.GetDefaultString(402, "Set"));
            fillerData.nHoleToleranceDefinition = (int)Utils.getJointParameter(m_joint, "HoleToleranceDefinition", 0);
            fillerData.dToleranceValue = (double)Utils.getJointParameter(m_joint, "ToleranceValue", (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance"));

            fillerData.nCreateWasherPlate = (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
            fillerData.dWasherThickness = (double)Utils.getJointParameter(m_joint, "WasherThickness", (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.nAnchorNumber = (int)Utils.getJointParameter(m_joint, "Number", 2);
            fillerData.dAnchorInterDist = (double)Utils.getJointParameter(m_joint, "InterDist", 100.0);
            fillerData.dAnchorOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);
            fillerData.nAnchorNumber2 = (int)Utils.getJointParameter(m_joint, "Number2", 2);
            fillerData.dAnchorInterDist2 = (double)Utils.getJointParameter(m_joint, "InterDist2", 100.0);
            fillerData.dAnchorOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);

            fillerData.nAllAround = (int)Utils.getJointParameter(m_joint, "AllAround", 0);
            fillerData.dWeldWebValue = (double)Utils.getJointParameter(m_joint, "WeldWebValue", (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            fillerData.dWeldFlangeTopValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeTopValue", (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            fillerData.dWeldFlangeBottomValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeBottomValue", (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));

            fillerData.nCreateLevelingPlate = (int)Utils.getJointParameter(m_joint, "CreateLevelingPlate", 0);
            fillerData.dLevelingThickness = (double)Utils.getJointParameter(m_joint, "LevelingThickness", (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nShimNumber1 = (int)Utils.getJointParameter(m_joint, "ShimNumber1", 0);
            fillerData.dShimThick1 = (double)Utils.getJointParameter(m_joint, "ShimThick1", 3.0);
            fillerData.nShimNumber2 = (int)Utils.getJointParameter(m_joint, "ShimNumber2", 0);
            fillerData.dShimThick2 = (double)Utils.getJointParameter(m_joint, "ShimThick2", 3.0);
            fillerData.nShimNumber3 = (int)Utils.getJointParameter(m_joint, "ShimNumber3", 0);
            fillerData.dShimThick3 = (double)Utils.getJointParameter(m_joint, "ShimThick3", 3.0);
            fillerData.nShimNumber4 = (int)Utils.getJointParameter(m_joint, "ShimNumber4", 0);
            fillerData.dShimThick4 = (double)Utils.getJointParameter(m_joint, "ShimThick4", 3.0);

            fillerData.nCreateSlopedStiff = (int)Utils.getJointParameter(m_joint, "SlopeStiffener", 0);
            fillerData.dSlopedStiffThick = (double)Utils.getJointParameter(m_joint, "SlopedStiffThickness", (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.dSlopedStiffAngle = (double)Utils.getJointParameter(m_joint, "SlopedStiffAngle", 60.0);
            fillerData.dSlopedStiffHeight = (double)Utils.getJointParameter(m_joint, "SlopedStiffHeight", 300.0);
            fillerData.dSlopedStiffLength = (double)Utils.getJointParameter(m_joint, "SlopedStiffLength", 350.0);
            fillerData.dSlopedStiffWeldValue = (double)Utils.getJointParameter(m_joint, "SlopedStiffenerWeld", (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));

            fillerData.nCreateHorizStiff = (int)Utils.getJointParameter(m_joint, "HorizStiff", 0);
            fillerData.dHorizStiffThick = (double)Utils.getJointParameter(m_joint, "HorizStiffThick", (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nHorizStiffLayout = (int)Utils.getJointParameter(m_joint, "HorizStiffLayout", 0);
            fillerData.dHorizStiffLength = (double)Utils.getJointParameter(m_joint, "HorizStiffLength", 0.0);
            fillerData.dHorizStiffWebGap = (double)Utils.getJointParameter(m_joint, "HorizStiffWebGap", 0);
            fillerData.dHorizStiffFlangeGap = (double)Utils.getJointParameter(m_joint, "HorizStiffFlangeGap", 0);
            fillerData.dHorizOffsetFromSlope = (double)Utils.getJointParameter(m_joint, "HorizStiffOffset", 0);

            fillerData.nCreateVertStiff = (int)Utils.getJointParameter(m_joint, "VertStiff", 0);
            fillerData.dVertStiffThick = (double)Utils.getJointParameter(m_joint, "VertStiffThick", (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            // Vertical stiffener defaults follow the section: half its height, and half its width
            // less 20.
            fillerData.dVertStiffHeight = (double)Utils.getJointParameter(m_joint, "VertStiffHeight", dBeamHeight / 2);
            fillerData.dVertStiffWidth = (double)Utils.getJointParameter(m_joint, "VertStiffWidth", (double)(dBeamWidth / 2 - 20));

            fillerData.nCutColumnBeam = (int)Utils.getJointParameter(m_joint, "ColumnCut", 2);
            fillerData.nCutColumnWidthLayout = (int)Utils.getJointParameter(m_joint, "CutLayout", 1);
            fillerData.dCutWidth = (double)Utils.getJointParameter(m_joint, "ColumnCutWidth", 10);
            // The default cut height is 300 or twelve inches (304.8), as getUnitDependentValue
            // picks for the joint's units.
            fillerData.dCutHeight = (double)Utils.getJointParameter(m_joint, "CutHeight", (double)Utils.getUnitDependentValue(m_joint, (double)300.0, (double)12.0 * 25.4));
            fillerData.dCutProjection = (double)Utils.getJointParameter(m_joint, "ColumnCutProj", 10);

            fillerData.nCreateCapPlate = (int)Utils.getJointParameter(m_joint, "CapPlate", 1);
            fillerData.dCapPlateThickness = (double)Utils.getJointParameter(m_joint, "CapPlateThickness", 10);
            fillerData.dCapPlateWidth = (double)Utils.getJointParameter(m_joint, "CapPlateWid", (double)dBeamWidth);

            fillerData.dOrigX = (double)Utils.getJointParameter(m_joint, "OrigX", 0.0);
            fillerData.dOrigY = (double)Utils.getJointParameter(m_joint, "OrigY", 0.0);
            fillerData.dOrigZ = (double)Utils.getJointParameter(m_joint, "OrigZ", 0.0);
            fillerData.dNormX = (double)Utils.getJointParameter(m_joint, "NormX", 0.0);
            fillerData.dNormY = (double)Utils.getJointParameter(m_joint, "NormY", 0.0);
            fillerData.dNormZ = (double)Utils.getJointParameter(m_joint, "NormZ", 1.0);
        }

        /// <summary>
        /// Returns the plate size for the layout. Layout 0 uses BaseLength by BaseWidth, layout 1
        /// the section plus all four projections, and every other layout BaseLength by section
        /// width plus the side projections. Example for layout 1: 200 + 50 + 50 = 300. The
        /// thickness is the base plate alone; callers add leveling and shim plates.
        /// </summary>
        private PlateData getPlateData(JointFillerData fillerData)
        {
            PlateData pData = new PlateData();
            double dBeamHeight = m_BeamData.H;
            double dBeamWidth = m_BeamData.W;
            double dMinBaseLength = 0;
            double dMinBaseWidth = 0;
            if (fillerData.nBaseLayout == 0)
            {
                dMinBaseLength = fillerData.dBaseLength;
                dMinBaseWidth = fillerData.dBaseWidth;
            }
            else if (1 == fillerData.nBaseLayout)
            {
                dMinBaseLength = dBeamHeight + fillerData.dBaseProj1 + fillerData.dBaseProj2;
                dMinBaseWidth = dBeamWidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }
            else
            {
                dMinBaseLength = fillerData.dBaseLength;
                dMinBaseWidth = dBeamWidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }
            pData.W = dMinBaseWidth;
            pData.L = dMinBaseLength;
            pData.Thick = fillerData.dBaseThickness;
            return pData;
        }
        /// <summary>
        /// Adjusts the column section for a column cut. It returns the reduced height in
        /// dBeamHeight, sets the reduced web's shear area and recomputes the plastic modulus. With
        /// cut layout 1, the kept depth is plate length plus two projections: L 300, projection 10
        /// and H 400 give depth 320 and a shortening of 40 per side.
        /// </summary>
        private void ChangeProfileProperties(JointFillerData fillerData, ref ProfileData profData, out double dBeamHeight)
        {
            PlateData bpData = getPlateData(fillerData);

            double dShortening = 0.0;
            if (fillerData.nCutColumnBeam != 0)
            {
                if (fillerData.nCutColumnWidthLayout == 1)
                {
                    double dShortVal = bpData.L + 2 * fillerData.dCutProjection;
                    // A kept depth not smaller than the section means no shortening, and the full
                    // height stays.
                    if (dShortVal < profData.H)
                        dShortening = (profData.H - dShortVal) / 2;
                    else
                        dShortening = 0;
                }
                else
                    dShortening = fillerData.dCutWidth;
            }

            dBeamHeight = profData.H;
            if (fillerData.nCutColumnBeam != 0)
            {
                if (fillerData.nCutColumnWidthLayout == 1)
                {
                    double dNewDepth = bpData.L + 2 * fillerData.dCutProjection;
                    if (dNewDepth < profData.H)
                    {
                        // The shear area becomes the kept web depth times the web thickness.
                        profData.ShearArea = dNewDepth * profData.tw;
                        dBeamHeight = dNewDepth;
                    }
                }
                else
                {
                    // Other cut layouts remove dCutWidth from both sides: H 400 with a cut of 10
                    // gives 380, and the shortening is 10.
                    profData.ShearArea = (profData.H - 2 * fillerData.dCutWidth) * profData.tw;
                    dBeamHeight = profData.H - 2 * fillerData.dCutWidth;
                }
            }
            // With a cap plate on a type 1 cut, the modulus is that of a built-up section of cap
            // plates and web. The cap plate height is its thickness over the cosine of dAngle and
            // grows by the rest of the flange when the shortening is less than the flange
            // thickness. Without a cap plate, the modulus is computed from the beam with the
            // shortening on both sides.
            if (dShortening > 0)
            {
                if (fillerData.nCreateCapPlate != 0 && fillerData.nCutColumnBeam == 1)
                {
                    double dAngle = Math.Tan(dShortening / fillerData.dCutHeight);
                    double dCapPlateHeight = fillerData.dCapPlateThickness / Math.Cos(dAngle);
                    if (dShortening < profData.tf)
                    {
                        dCapPlateHeight += profData.tf - dShortening;
                        profData.SectionPlasticModulus = PlasticModulus.GetSectionPlasticModulus4Haunch(dCapPlateHeight,
                            profData.tw, profData.H - (profData.tf + profData.tfb) + 2 * dCapPlateHeight,
                            fillerData.dCapPlateWidth, 0.0, 0.0, 0.0, 0.0);
                    }
                    else
                    {
                        profData.SectionPlasticModulus = PlasticModulus.GetSectionPlasticModulus4Haunch(dCapPlateHeight,
                            profData.tw, dBeamHeight + 2 * dCapPlateHeight, fillerData.dCapPlateWidth,
                            0.0, 0.0, 0.0, 0.0);
                    }
                }
                else
                    profData.SectionPlasticModulus = PlasticModulus.GetPlasticModulus(((IAstObjectsArr)(m_joint.InputObjects))[0] as IBeam, dShortening, dShortening, m_JointCS.Origin);
            }
            else
            {
                // An uncut box section keeps its current modulus; other profiles get it from their
                // profile type.
                if (!(((IAstObjectsArr)(m_joint.InputObjects))[0] as IBeam).IsKindOf(eClassType.kBoxSect))
                {
                    profData.SectionPlasticModulus = PlasticModulus.GetPlasticCrossSectModulus(
                        (((IAstObjectsArr)(m_joint.InputObjects))[0] as IBeam).getProfType(), false);
                }
            }
        }
	    /// <summary>
	    /// Summarizes the anchors for the report as one entry with the total count Number × Number2
	    /// and the tensile stress area, or as an empty list when the total is zero.
	    /// </summary>
	    private List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            BoltInfo Info = new BoltInfo();

            Info.Name = AstorJointsCalculation.Instance.getBoltName(2);
            Info.BoltType = fillerData.strAnchorType;
            Info.Diameter = fillerData.dAnchorDiameter;
            Info.Number = fillerData.nAnchorNumber * fillerData.nAnchorNumber2;
            Info.Grade = fillerData.strAnchorGrade;
            Info.Assembly = fillerData.strAnchorAssembly;
            Info.HoleDiameter = fillerData.dToleranceValue;
            double dStressArea;
            Utils.getBoltTensileStressArea(Info.BoltType, Info.Diameter, out dStressArea);
            Info.Area = dStressArea;
            if (Info.Number != 0)
                return new List<BoltInfo> { Info };
            else
                return new List<BoltInfo> { };
        }
        #region INodeAppModule Implementation
        public StressModuleJoint Joint
        {
            get
            {
                return m_joint;
            }
            set
            {
                m_joint = (AstSTEELAUTOMATIONLib.StressModuleJoint)value;
            }
        }

        public string ModuleName
        {
            get
            {
                return "EC3 Design";
            }
        }

        /// <summary>
        /// Returns a fixed value, and the setter ignores assignments.
        /// </summary>
        public string Standard
        {
            get
            {
                return "Standard";
            }
            set
            {
            }
        }

		public bool DesignEngineAvailable()
		{
			return true;
		}

        /// <summary>
        /// GetProcessingModes disables export, import and presize, and these three entry points
        /// return the default status.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return default(eJointStatus);
        }

        /// <summary>
        /// Does nothing without a joint; otherwise it sets up the shared EC3 design data for this
        /// module.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
            {
                return;
            }
            Utils.InitializeEC3JointDesignData(m_joint, (INodeStressAppModule) this);
        }

		/// <summary>
		/// Disposes the torsors and settings pages created by GetUserPages and
		/// GetUserSettingsPages; nulling the fields lets a repeated call skip them.
		/// </summary>
		public void FreeUserPages()
		{
			if (m_pTorsorsPage != null)
			{
				m_pTorsorsPage.Dispose();
				m_pTorsorsPage = null;
			}
			if (m_SettingsPage != null)
			{
				m_SettingsPage.Dispose();
				m_SettingsPage = null;
			}
		}

		/// <summary>
		/// The simplified torsors page from GetUserTorsorsPage is freed here, separately from
		/// FreeUserPages.
		/// </summary>
		public void FreeUserTorsorsPage()
		{
			if (m_SimpleTorsorsPage != null)
			{
				m_SimpleTorsorsPage.Dispose();
				m_SimpleTorsorsPage = null;
			}
		}

        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        public void InvalidFeature(int reserved)
        {
        }

        public string GetExportName()
        {
            return "";
        }

        public string GetImportName()
        {
            return "";
        }

        /// <summary>
        /// The quick report is always .txt. Otherwise the stored ReportFormat picks .rtf for 0 and
        /// .html for anything else, and m_DetailedReportFormat is updated to match as a side
        /// effect.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt";// gets the default folder

            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, (INodeStressAppModule)this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nReportFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                return m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".rtf";// gets the default folder
            }
            else
            {
                m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
                return m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".html";// gets the default folder
            }
        }

        /// <summary>
        /// Only checking and load cases are offered to the host.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
                                        out bool bImportAvailable, out bool bExportAvailable,
                                        out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Embeds the torsors dialog in a host rule page through its window handle; the dialog
        /// stays in m_pTorsorsPage until FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(true);
			m_pTorsorsPage.setJoint(this);
            RulePage page = m_joint.CreateRulePage();
            page.title = 88136;
            page.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(page);
        }

        /// <summary>
        /// Sets the sheet prompt and embeds the settings dialog the same way GetUserPages embeds
        /// the torsors dialog.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this); // for the first time, it calls the setupWindow;
            RulePage page = m_joint.CreateRulePage();
            page.title = 88140;
            page.hWnd = (int)m_SettingsPage.Handle;
            pagesSettingsRet.Add(page);
        }

        //get user torsors pages
        public void GetUserTorsorsPage(RulePage pageRet)
	    {
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
			m_SimpleTorsorsPage.setJoint(this); // for the first time, it calls the setupWindow;
			pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
	    }

        public eJointStatus ImportJoint()
        {
            return default(eJointStatus);
        }

        /// <summary>
        /// Validates the input objects, loads settings and parameters, runs every check for each
        /// load case, ORs the statuses, and writes the conclusion and detailed reports. It returns
        /// the default status without writing reports when the input count is wrong or the input
        /// forces are rejected.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            m_WeldsThickness.Clear();
            eJointStatus nSeverityIndex = default(eJointStatus);

            // number of input objects
            int nConcrete = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);

            // Without a concrete object, exactly one input is expected; with one, exactly two, and
            // setDefaultValues takes the last of these as the concrete.
            if (nConcrete == 0 && ((IAstObjectsArr)m_joint.InputObjects).Count != 1)
            {
                return nSeverityIndex;
            }

            if (nConcrete == 1 && ((IAstObjectsArr)m_joint.InputObjects).Count != 2)
            {
                return nSeverityIndex;
            }
            nSeverityIndex = eJointStatus.kJointStatusOK;
            // new instance of Report for EN -1993-8
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["BasePlateCut_ReportTitle"];

            bool bShowLoadCaseName = true;
            // Must precede readFillerData and the checks, since it sets the efforts, materials,
            // geometry and m_BeamData they read.
            setDefaultValues(true, out bShowLoadCaseName);
            // Set after setDefaultValues; GenericString returns it to the report calls below.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["BasePlateCut_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // fill the fields of report by input objects
            List<string> input = new List<string>();
            input.Add(AstCrtlDb.Instance.readUPS_PRP(130001));
            if (nConcrete == 1)
                input.Add(UtilsBase.getConcreteElemNameForTable(((IAstObjectsArr)(m_joint.InputObjects))[1]));
            UtilsBase.addConnectedElements(Report, m_joint, GenericString, input);
            // fill filed of forces at edges
            UtilsBase.addForcesAtEdges();
            // fill the fields of report with loadings
            UtilsBase.addLoadingCases(Report,  GenericString, m_dfM, m_dfN, m_dfV, m_sCaseName);            
            // if the user has a faulty torsor introduced, so just exit
            if (!UtilsBase.checkInputForces( Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
            {
                return default(eJointStatus);
            }
            UtilsBase.addJointDescription(Report, (INodeStressAppModule)this, GenericString);
            UtilsBase.addJointDetailPictures(Report, m_joint, (INodeStressAppModule)this, 
                        m_DetailedReportFormat, "EC3BasePlateCut_NSAModule");

            // INPUT DATA from UI
            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);

            
            RectangularBoltPattern BoltPattern;
            // The pattern and offsets are built once and shared by all load cases; neither reads
            // the other's result, so their order is free.
            getBoltPatternOnBeam(fillerData, out BoltPattern);
            getPlateOffsets(fillerData);

            // Per load case the order matters: stiffeners first, then checkBolts (shear for
            // checkColumn), checkBolts_BasePlateCut (tension results), the welds, and checkColumn
            // last.
            for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));
                StiffenersStrengthCheck stiffeners = new StiffenersStrengthCheck();
                setValuesForStiffenersStrengthCheck(Report, fillerData, BoltPattern, ref stiffeners, nTorsorsIndex);

                // Anchor checks run only with a full grid; otherwise checkColumn uses zero tension
                // resistance and the initial shear value.
                if (fillerData.nAnchorNumber != 0 && fillerData.nAnchorNumber2 != 0)
                {
                    nSeverityIndex |= checkBolts(Report, fillerData, BoltPattern, nTorsorsIndex);
                    nSeverityIndex |= checkBolts_BasePlateCut(Report, fillerData, BoltPattern, stiffeners, nTorsorsIndex);
                }

                nSeverityIndex |= checkWelds(Report, fillerData, nTorsorsIndex);


                nSeverityIndex |= checkColumn(Report, fillerData, BoltPattern, stiffeners, nTorsorsIndex);
                // Undoes the reversal checkBolts_BasePlateCut made for a negative moment under the
                // same anchor condition, so the next load case starts from the original row order.
                if (fillerData.nAnchorNumber != 0 && fillerData.nAnchorNumber2 != 0 && m_dfM[nTorsorsIndex] < 0)
                    Array.Reverse(BoltPattern.IntermedDistRows);
            }

            UtilsBase.SetParametersConnectionCapacity(m_joint, (INodeStressAppModule)this, Report);
            EC3Utils.addWeldsThickness(Report, GenericString, m_WeldsThickness);
            EC3Utils.addBoltProperties(Report, GenericString, GetBoltProperties(fillerData), true);
            UtilsBase.addConclusion(Report, nSeverityIndex);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // The conclusion goes to .txt as either a conclusion or a short report, and the
            // detailed report goes to .rtf or .html using the formats read in setDefaultValues.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");

            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".html");

            return nSeverityIndex;
        }
        public eJointStatus PresizeJoint()
        {
            return default(eJointStatus);	
        }
        #endregion

        /// <summary>
        /// Stored for the torsors dialogs; this class only keeps the value.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }
    }
}
