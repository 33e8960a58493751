// Stand-in for the units part of the host's joint design library (JointDesignUtils): the values the modules
// compute are in mm, kN, kNm and kN/mm²; UnitFormattableString shows them in the report's units.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    /// <summary>The report's units for each kind of value: symbol and factor from the internal unit.</summary>
    public class UnitsManager
    {
        private readonly JointUnits m_Units;

        public UnitsManager(object units)
        {
            m_Units = units as JointUnits ?? new JointUnits();
            ASUnitsManager = new ASUnitsManager();
        }

        public ASUnitsManager ASUnitsManager { get; private set; }

        /// <summary>Symbol and divisor of a kind of value (Distance, Force, Moment, Stress, ...); null for plain numbers.</summary>
        public static bool GetUnit(string sKind, out string sSymbol, out double dDivisor)
        {
            dDivisor = 1.0;
            switch (sKind)
            {
                case "Distance": sSymbol = "mm"; return true;
                case "Area": sSymbol = "mm²"; return true;
                case "Modulus": sSymbol = "mm³"; return true;
                case "Inertia": sSymbol = "mm⁴"; return true;
                case "Force": sSymbol = "kN"; return true;
                case "Moment": sSymbol = "kNm"; return true;
                case "Stress": sSymbol = "N/mm²"; dDivisor = 1e-3; return true;
                case "ForcePerLength": sSymbol = "kN/mm"; return true;
                case "RotStiffness": sSymbol = "kNm/rad"; return true;
                case "Rotation": sSymbol = "mrad"; dDivisor = 1e-3; return true;
                case "Angle": sSymbol = "°"; dDivisor = Math.PI / 180.0; return true;
                case "Percent": sSymbol = "%"; return true;
            }
            sSymbol = null;
            return false;
        }
    }

    /// <summary>The host's units manager: the unit of each physical kind.</summary>
    public class ASUnitsManager
    {
        public void getUnitOfMoment(IUnit unit)
        {
            string s;
            double d;
            UnitsManager.GetUnit("Moment", out s, out d);
            ((IUnitSetter)unit).SetSymbol(s);
        }
    }

    /// <summary>
    /// Formats values into prompt strings: "{0:Force}" shows the value with the report's unit of forces,
    /// "{0}" or "{0:N}" a plain number with at most two decimals (or a string as it is), "{0:0.00e0}" a .NET number
    /// format.
    /// </summary>
    public class UnitFormattableString
    {
        private static readonly Regex m_Item = new Regex(@"\{(\d+)(?::([^}]*))?\}");

        public UnitFormattableString(UnitsManager um)
        {
            UnitsManager = um;
        }

        public UnitsManager UnitsManager { get; private set; }

        public string Format(string sFormat, params object[] args)
        {
            if (sFormat == null) return "";
            args = args ?? new object[0];
            return m_Item.Replace(sFormat, m =>
            {
                int n = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                if (n >= args.Length) return m.Value;
                return FormatValue(args[n], m.Groups[2].Success ? m.Groups[2].Value : null);
            });
        }

        public static string FormatValue(object value, string sKind)
        {
            if (value == null) return "";
            if (!(value is double || value is float || value is int || value is long || value is decimal))
                return value.ToString();
            double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            string sSymbol;
            double dDivisor;
            if (sKind != null && UnitsManager.GetUnit(sKind, out sSymbol, out dDivisor))
                return Number(d / dDivisor) + " " + sSymbol;
            if (!string.IsNullOrEmpty(sKind) && sKind != "N")
            {
                try
                {
                    return d.ToString(sKind, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                }
            }
            return value is int || value is long ? value.ToString() : Number(d);
        }

        private static string Number(double d)
        {
            if (double.IsInfinity(d) || double.IsNaN(d)) return d.ToString(CultureInfo.InvariantCulture);
            if (d != 0 && Math.Abs(d) < 0.01) return d.ToString("0.###e0", CultureInfo.InvariantCulture);
            return d.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}

namespace AstSTEELAUTOMATIONLib
{
    public interface IUnit
    {
        string getSymbol();
    }

    /// <summary>How the host's units manager fills a unit object.</summary>
    public interface IUnitSetter
    {
        void SetSymbol(string sSymbol);
    }
}
