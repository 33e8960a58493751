using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace JointDesignHost
{
    /// <summary>
    /// Reads a joint file into the joint that the host hands to a design module. One item a line, '#' starts a
    /// comment; lengths in mm, forces in kN, moments in kNm, as the joint holds them.
    ///   module &lt;class&gt;                      the design module (a class of EC3JointDesign)
    ///   units metric|imperial
    ///   output &lt;path&gt;                       base name of the reports (default: the joint file's, without extension)
    ///   loads detailed|simple               the detailed load cases (default) or the simple maximum one
    ///   beam &lt;section&gt; &lt;grade&gt; x,y,z x,y,z [up x,y,z]   an input beam: start and end of its axis, the
    ///                                       direction of its section's height (default: up, or X for a column)
    ///   concrete &lt;name&gt; [class]            an input footing, its concrete class (C25/30, ...)
    ///   plate &lt;role&gt; &lt;grade&gt; &lt;t&gt; x,y,z x,y,z x,y,z ...   a created plate: its contour
    ///   weld &lt;role&gt; [combi]                a created weld; combi: welded on both sides
    ///   bolts &lt;role&gt; &lt;d&gt; &lt;tolerance&gt; &lt;object&gt;[,&lt;object&gt;...] x,y,z ...   bolts through plates (by role)
    ///                                       or input beams (beam1, beam2, ...)
    ///   param &lt;name&gt; &lt;value&gt;               a joint parameter
    ///   setting &lt;key&gt; &lt;value&gt;             a module setting
    ///   load &lt;name&gt; M N V [M N V [M N V]]  a load case; one M N V per member (term 1, 2, 3)
    /// </summary>
    public static class JointFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static StressModuleJoint Read(string sPath, out string sModule)
        {
            sModule = null;
            var joint = new StressModuleJoint();
            joint.OutputFileName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sPath)), Path.GetFileNameWithoutExtension(sPath));
            var plates = new Dictionary<string, AstObject>();
            int nLine = 0;
            foreach (var raw in File.ReadAllLines(sPath))
            {
                nLine++;
                // '#' starts a comment where it starts a word (role names such as Weld#10 keep theirs)
                string line = Regex.Replace(raw, @"(^|\s)#.*$", "");
                var t = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0) continue;
                try
                {
                    switch (t[0])
                    {
                        case "module": sModule = t[1]; break;
                        case "units": joint.JointUnits.Imperial = t[1] == "imperial"; break;
                        case "output": joint.OutputFileName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sPath)), t[1]); break;
                        case "loads": joint.UseDetailedTorsors = t[1] != "simple"; break;
                        case "beam":
                            {
                                IPoint3d start = Point(t[3]), end = Point(t[4]);
                                var up = new Vector3dClass();
                                if (t.Length > 6 && t[5] == "up")
                                {
                                    var u = Point(t[6]);
                                    up.Create(u.x, u.y, u.z);
                                }
                                else if (Math.Abs(end.z - start.z) > 0.999 * start.DistanceTo(end))
                                    up.Create(1, 0, 0); // a vertical member: its height along X
                                else
                                    up.Create(0, 0, 1); // else the section's height stands up
                                joint.AddInputObject(new StraightBeam(t[1], t[2], start, end, up));
                                break;
                            }
                        case "concrete":
                            joint.AddInputObject(new Footing(t[1], t.Length > 2 ? t[2] : ""));
                            break;
                        case "plate":
                            {
                                var p = new Plate(t[1], t[2], double.Parse(t[3], Inv), t.Skip(4).Select(Point));
                                plates[t[1]] = p;
                                joint.AddCreatedObject(p);
                                break;
                            }
                        case "weld":
                            joint.AddCreatedObject(new Weld(t[1], t.Contains("combi"), eWeldType.eWeldType_Fillet, eWeldType.eWeldType_Fillet));
                            break;
                        case "bolts":
                            {
                                double d = double.Parse(t[2], Inv), tol = double.Parse(t[3], Inv);
                                var bolts = new BoltPattern(t[1], d, t.Skip(5).Select(Point));
                                foreach (var name in t[4].Split(','))
                                {
                                    AstObject obj;
                                    if (name.StartsWith("beam"))
                                        obj = joint.InputObjects[int.Parse(name.Substring(4), Inv) - 1];
                                    else if (!plates.TryGetValue(name, out obj))
                                        throw new FormatException("no plate " + name + " before the bolts");
                                    bolts.Connect(obj, new BoltHoleDefinition { HoleType = eHoleType.kNormal, HoleTolerance = tol });
                                }
                                joint.AddCreatedObject(bolts);
                                break;
                            }
                        case "param": joint.Parameters[t[1]] = Value(string.Join(" ", t.Skip(2))); break;
                        case "setting": joint.Settings[t[1]] = int.Parse(t[2], Inv); break;
                        case "load":
                            {
                                var c = new JointLoadingCase { Name = t[1] };
                                var v = t.Skip(2).Select(s => double.Parse(s, Inv)).ToArray();
                                for (int term = 0; term < 4; term++)
                                {
                                    int k = 3 * Math.Max(0, Math.Min(term - 1, v.Length / 3 - 1));
                                    c.M[term] = v[k];
                                    c.N[term] = v[k + 1];
                                    c.V[term] = v[k + 2];
                                }
                                joint.LoadingCases.Items.Add(c);
                                break;
                            }
                        default: throw new FormatException("unknown item " + t[0]);
                    }
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    throw new FormatException(string.Format("{0}({1}): {2}", sPath, nLine, e.Message), e);
                }
            }
            if (sModule == null) throw new FormatException(sPath + ": no module");
            return joint;
        }

        private static object Value(string s)
        {
            int n;
            double d;
            if (int.TryParse(s, NumberStyles.Integer, Inv, out n)) return n;
            if (double.TryParse(s, NumberStyles.Float, Inv, out d)) return d;
            return s;
        }

        private static IPoint3d Point(string s)
        {
            var c = s.Split(',').Select(x => double.Parse(x, Inv)).ToArray();
            if (c.Length != 3) throw new FormatException("a point is x,y,z: " + s);
            var p = new Point3dClass();
            p.Create(c[0], c[1], c[2]);
            return p;
        }
    }

    /// <summary>A concrete footing under a column: an input object of the joint that is not a beam.</summary>
    public class Footing : AstObject, EqualPartObject
    {
        private readonly string m_sClass;

        public Footing(string sName, string sClass)
        {
            RoleObject = new Role(sName);
            m_sClass = sClass;
        }

        /// <summary>The concrete class.</summary>
        public override string Material { get { return m_sClass; } }
    }
}
