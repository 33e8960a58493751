// Stand-in for the Advance Steel profiles library (DSCPROFILESACCESSCOMLib): a small table of real section
// dimensions (EN 10365 / DSTV values; only the sections the example joints use) and the section properties
// computed from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace DSCPROFILESACCESSCOMLib
{
    /// <summary>Dimensions of a section in mm: height, width, web and flange thickness, root radius, DSTV gauges.</summary>
    public class Section
    {
        public string Class;
        public string Name;
        /// <summary>I (I and H sections), U (channels), W (angles), H (square and rectangular hollow), O (circular hollow), F (flats).</summary>
        public string Shape;
        public double H, B, Tw, Tf, R, W1, W3;

        public double Area
        {
            get
            {
                switch (Shape)
                {
                    case "I": return 2 * B * Tf + (H - 2 * Tf) * Tw + (4 - Math.PI) * R * R;
                    case "U": return 2 * B * Tf + (H - 2 * Tf) * Tw + (4 - Math.PI) / 2 * R * R;
                    case "W": return Tw * (H + B - Tw) + (4 - Math.PI) / 4 * R * R;
                    case "H": return 2 * Tw * (B + H - 2 * Tw) - (4 - Math.PI) * 1.25 * Tw * Tw;
                    case "O": return Math.PI * (H * H - (H - 2 * Tw) * (H - 2 * Tw)) / 4;
                    default: return B * H;
                }
            }
        }

        /// <summary>Second moment of area about the strong axis (bending in the plane of the height).</summary>
        public double Iy
        {
            get
            {
                double hw = H - 2 * Tf;
                switch (Shape)
                {
                    case "I":
                        return (B * H * H * H - (B - Tw) * hw * hw * hw) / 12
                            + 0.03 * Math.Pow(R, 4) + 0.2146 * R * R * Math.Pow(hw - 0.4468 * R, 2);
                    case "U":
                        return (B * H * H * H - (B - Tw) * hw * hw * hw) / 12;
                    case "H":
                        return (B * H * H * H - (B - 2 * Tw) * Math.Pow(H - 2 * Tw, 3)) / 12;
                    case "O":
                        return Math.PI * (Math.Pow(H, 4) - Math.Pow(H - 2 * Tw, 4)) / 64;
                    case "W":
                        {
                            // about the axis parallel to the leg of width B, through the centroid
                            double a1 = B * Tw, a2 = (H - Tw) * Tw;
                            double y1 = Tw / 2, y2 = Tw + (H - Tw) / 2;
                            double yc = (a1 * y1 + a2 * y2) / (a1 + a2);
                            return B * Tw * Tw * Tw / 12 + a1 * (yc - y1) * (yc - y1)
                                 + Tw * Math.Pow(H - Tw, 3) / 12 + a2 * (yc - y2) * (yc - y2);
                        }
                    default:
                        return B * H * H * H / 12;
                }
            }
        }

        /// <summary>Plastic section modulus about the strong axis.</summary>
        public double Wply
        {
            get
            {
                switch (Shape)
                {
                    case "I":
                        return Tw * H * H / 4 + (B - Tw) * (H - Tf) * Tf
                            + (4 - Math.PI) / 2 * R * R * (H - 2 * Tf) + (3 * Math.PI - 10) / 3 * R * R * R;
                    case "U":
                        return Tw * H * H / 4 + (B - Tw) * (H - Tf) * Tf;
                    case "H":
                        return B * H * H / 4 - (B - 2 * Tw) * Math.Pow(H - 2 * Tw, 2) / 4;
                    case "O":
                        return (Math.Pow(H, 3) - Math.Pow(H - 2 * Tw, 3)) / 6;
                    default:
                        return B * H * H / 4;
                }
            }
        }

        /// <summary>Shear area for a load along the height (EN 1993-1-1, 6.2.6(3)).</summary>
        public double Avz
        {
            get
            {
                switch (Shape)
                {
                    case "I": return Math.Max(Area - 2 * B * Tf + (Tw + 2 * R) * Tf, (H - 2 * Tf) * Tw);
                    case "U": return Area - 2 * B * Tf + (Tw + R) * Tf;
                    case "H": return Area * H / (B + H);
                    case "O": return 2 * Area / Math.PI;
                    case "W": return H * Tw;
                    default: return Area;
                }
            }
        }

        /// <summary>Distance from the back of the web to the centroid (channels and angles).</summary>
        public double Yg
        {
            get
            {
                if (Shape == "U")
                {
                    double af = B * Tf, aw = (H - 2 * Tf) * Tw;
                    return (2 * af * B / 2 + aw * Tw / 2) / (2 * af + aw);
                }
                if (Shape == "W")
                {
                    double a1 = B * Tw, a2 = (H - Tw) * Tw;
                    return (a1 * B / 2 + a2 * Tw / 2) / (a1 + a2);
                }
                return B / 2;
            }
        }
    }

    public static class SectionTable
    {
        private static readonly Dictionary<string, Section> m_Sections = new Dictionary<string, Section>(StringComparer.OrdinalIgnoreCase);

        private static void I(string sClass, int n, double h, double b, double tw, double tf, double r, double w1)
        {
            Add(new Section { Class = sClass, Name = sClass + n, Shape = "I", H = h, B = b, Tw = tw, Tf = tf, R = r, W1 = w1 });
        }

        private static void Add(Section s)
        {
            m_Sections[s.Name] = s;
        }

        static SectionTable()
        {
            I("IPE", 200, 200, 100, 5.6, 8.5, 12, 56);
            I("IPE", 240, 240, 120, 6.2, 9.8, 15, 68);
            I("IPE", 270, 270, 135, 6.6, 10.2, 15, 72);
            I("IPE", 300, 300, 150, 7.1, 10.7, 15, 80);
            I("IPE", 330, 330, 160, 7.5, 11.5, 18, 86);
            I("IPE", 360, 360, 170, 8.0, 12.7, 18, 90);
            I("IPE", 400, 400, 180, 8.6, 13.5, 21, 96);
            I("IPE", 450, 450, 190, 9.4, 14.6, 21, 106);
            I("IPE", 500, 500, 200, 10.2, 16.0, 21, 110);
            I("HEA", 200, 190, 200, 6.5, 10, 18, 110);
            I("HEA", 240, 230, 240, 7.5, 12, 21, 94);
            I("HEA", 260, 250, 260, 7.5, 12.5, 24, 100);
            I("HEA", 300, 290, 300, 8.5, 14, 27, 120);
            I("HEB", 200, 200, 200, 9, 15, 18, 110);
            I("HEB", 240, 240, 240, 10, 17, 21, 94);
            I("HEB", 300, 300, 300, 11, 19, 27, 120);
            Add(new Section { Class = "UPN", Name = "UPN200", Shape = "U", H = 200, B = 75, Tw = 8.5, Tf = 11.5, R = 11.5, W1 = 45 });
            Add(new Section { Class = "L", Name = "L70x70x7", Shape = "W", H = 70, B = 70, Tw = 7, Tf = 7, R = 9, W1 = 40 });
            Add(new Section { Class = "L", Name = "L80x80x8", Shape = "W", H = 80, B = 80, Tw = 8, Tf = 8, R = 10, W1 = 45 });
            Add(new Section { Class = "L", Name = "L90x90x9", Shape = "W", H = 90, B = 90, Tw = 9, Tf = 9, R = 11, W1 = 50 });
            Add(new Section { Class = "L", Name = "L100x100x10", Shape = "W", H = 100, B = 100, Tw = 10, Tf = 10, R = 12, W1 = 55 });
            Add(new Section { Class = "SHS", Name = "SHS100x5", Shape = "H", H = 100, B = 100, Tw = 5, Tf = 5, R = 7.5 });
            Add(new Section { Class = "SHS", Name = "SHS200x8", Shape = "H", H = 200, B = 200, Tw = 8, Tf = 8, R = 12 });
            Add(new Section { Class = "RHS", Name = "RHS120x80x5", Shape = "H", H = 120, B = 80, Tw = 5, Tf = 5, R = 7.5 });
            Add(new Section { Class = "CHS", Name = "CHS114.3x5", Shape = "O", H = 114.3, B = 114.3, Tw = 5, Tf = 5 });
            Add(new Section { Class = "CHS", Name = "CHS168.3x6.3", Shape = "O", H = 168.3, B = 168.3, Tw = 6.3, Tf = 6.3 });
        }

        /// <summary>A section by its name (the class is not needed: the names are unique), or a flat "FL100x10".</summary>
        public static Section Get(string sName)
        {
            Section s;
            if (sName != null && m_Sections.TryGetValue(sName.Replace(" ", ""), out s)) return s;
            if (sName != null && sName.StartsWith("FL", StringComparison.OrdinalIgnoreCase))
            {
                var dims = sName.Substring(2).Split('x');
                double b = double.Parse(dims[0], CultureInfo.InvariantCulture), t = double.Parse(dims[1], CultureInfo.InvariantCulture);
                return new Section { Class = "FL", Name = sName, Shape = "F", H = t, B = b, Tw = t, Tf = t };
            }
            throw new ArgumentException("unknown section: " + sName);
        }
    }

    public interface IProfTypeDSTVValues
    {
        double W1 { get; }
        double W3 { get; }
    }

    public class ProfTypeDSTVValues : IProfTypeDSTVValues
    {
        public double W1 { get; set; }
        public double W3 { get; set; }
    }

    /// <summary>A section type; x across the section, y up the section, origin at the centre of the section's box.</summary>
    public class ProfType : IProfType
    {
        public Section Section { get; private set; }

        public void createProfType(string sClass, string sSection)
        {
            Section = SectionTable.Get(sSection);
        }

        public double getGeometricalData(eProfCommonData data)
        {
            switch (data)
            {
                case eProfCommonData.kProfCommonHeight: return Section.H;
                case eProfCommonData.kWidth: return Section.B;
                case eProfCommonData.pcdProfileWebThickness: return Section.Tw;
                case eProfCommonData.PCD_ProfTFlange: return Section.Tf;
                case eProfCommonData.kInnerRadius: return Section.R;
                case eProfCommonData.kThicknessPlates: return Section.Tw;
                case eProfCommonData.eProfCarG_Yg: return Section.Yg;
            }
            return 0.0;
        }

        public double getGeometricalDataAtPoint(eProfCommonData data, IPoint3d pt)
        {
            return getGeometricalData(data);
        }

        public IProfTypeDSTVValues getDSTVValues()
        {
            return new ProfTypeDSTVValues { W1 = Section.W1, W3 = Section.W3 };
        }

        public string getKey()
        {
            return Section.Class + "#@#" + Section.Name;
        }

        public void getSectionClass(out string sType, out string sIO, out string sSubType)
        {
            sType = Section.Class;
            sIO = Section.Shape == "H" || Section.Shape == "O" ? "O" : "I";
            sSubType = Section.Name;
        }

        public void getSectionShape(out string sShape)
        {
            sShape = Section.Shape;
        }

        /// <summary>The outline of the section (without root radii).</summary>
        public IAugPolygon3d getOuterAugPolygon(bool bWithRadius, double dTol, bool bA, bool bB)
        {
            double h = Section.H / 2, b = Section.B / 2, tw = Section.Tw / 2, tf = Section.Tf;
            var pts = new List<double[]>();
            switch (Section.Shape)
            {
                case "I":
                    pts.AddRange(new[] {
                        new[] { -b, -h }, new[] { b, -h }, new[] { b, -h + tf }, new[] { tw, -h + tf },
                        new[] { tw, h - tf }, new[] { b, h - tf }, new[] { b, h }, new[] { -b, h },
                        new[] { -b, h - tf }, new[] { -tw, h - tf }, new[] { -tw, -h + tf }, new[] { -b, -h + tf } });
                    break;
                case "U":
                    pts.AddRange(new[] {
                        new[] { -b, -h }, new[] { b, -h }, new[] { b, -h + tf }, new[] { -b + Section.Tw, -h + tf },
                        new[] { -b + Section.Tw, h - tf }, new[] { b, h - tf }, new[] { b, h }, new[] { -b, h } });
                    break;
                case "W":
                    pts.AddRange(new[] {
                        new[] { -b, -h }, new[] { b, -h }, new[] { b, -h + Section.Tw }, new[] { -b + Section.Tw, -h + Section.Tw },
                        new[] { -b + Section.Tw, h }, new[] { -b, h } });
                    break;
                case "O":
                    for (int i = 0; i < 32; i++)
                        pts.Add(new[] { h * Math.Cos(i * Math.PI / 16), h * Math.Sin(i * Math.PI / 16) });
                    break;
                default:
                    pts.AddRange(new[] { new[] { -b, -h }, new[] { b, -h }, new[] { b, h }, new[] { -b, h } });
                    break;
            }
            var poly = new AugPolygon3dClass();
            foreach (var p in pts)
            {
                var pt = new Point3dClass();
                pt.Create(p[0], p[1], 0);
                poly.AppendVertex(pt);
            }
            return poly;
        }

        /// <summary>The gauge (draft) lines of the section: points in section coordinates where bolts go.</summary>
        public IPoint3dArray getDraftLines()
        {
            var res = new Point3dArrayClass();
            double w = Section.W1 > 0 ? Section.W1 : Section.B / 2;
            if (Section.Shape == "W")
            {
                // the gauge line of each leg, w from the heel (the heel at the bottom left)
                var p = new Point3dClass();
                p.Create(-Section.B / 2, -Section.H / 2 + w, 0);
                res.Add(p);
                p = new Point3dClass();
                p.Create(-Section.B / 2 + w, -Section.H / 2, 0);
                res.Add(p);
            }
            else
            {
                foreach (double s in new[] { -1.0, 1.0 })
                {
                    var p = new Point3dClass();
                    p.Create(s * w / 2, 0, 0);
                    res.Add(p);
                }
            }
            return res;
        }

        /// <summary>Offsets (across, up) of a reference axis from the centre of the section's box.</summary>
        public static void RefAxisOffsets(eProfRefAxis axis, Section s, out double y, out double z)
        {
            double b = s.B / 2, h = s.H / 2, tw = s.Tw / 2;
            y = z = 0;
            switch (axis)
            {
                case eProfRefAxis.eAxis_X3Y_TopLeft: y = -b; z = h; break;
                case eProfRefAxis.eAxis_X5Y_TopRight: y = b; z = h; break;
                case eProfRefAxis.eAxis_X1Y_BottomRight: y = b; z = -h; break;
                case eProfRefAxis.eAxis_X7Y_BottomLeft: y = -b; z = -h; break;
                case eProfRefAxis.kRefAxisTopFlgMid: z = h; break;
                case eProfRefAxis.kRefAxisBotFlgMid: z = -h; break;
                case eProfRefAxis.kRefAxisCentrLeft: y = -b; break;
                case eProfRefAxis.kRefAxisCentrRight: y = b; break;
                case eProfRefAxis.kWebLeftSideAxis: y = -tw; break;
                case eProfRefAxis.eProfAxis_WebRight: y = tw; break;
                case eProfRefAxis.eProfAxis_OppositeWebLeft: y = -tw; z = -h; break;
                case eProfRefAxis.eProfAxis_OppositeWebRight: y = tw; z = h; break;
                case eProfRefAxis.kLeftFlangeSideAxis: y = -b; z = h - s.Tf; break;
                case eProfRefAxis.kRightFlangeSideAxis: y = b; z = h - s.Tf; break;
                case eProfRefAxis.kBottomFlangeSideAxis: z = -h + s.Tf; break;
            }
        }
    }

    public class ProfTypeClass : ProfType
    {
    }
}
