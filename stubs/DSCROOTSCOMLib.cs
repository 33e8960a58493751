// Stand-in for the Advance Steel roots library (DSCROOTSCOMLib): a unit object that the host's units manager fills.
using AstSTEELAUTOMATIONLib;

namespace DSCROOTSCOMLib
{
    public class Unit : IUnit, IUnitSetter
    {
        private string m_sSymbol = "";

        public string getSymbol()
        {
            return m_sSymbol;
        }

        public void SetSymbol(string sSymbol)
        {
            m_sSymbol = sSymbol;
        }
    }

    public class UnitClass : Unit
    {
    }
}

namespace DSCRootsCOMLib
{
    /// <summary>Placeholder of a namespace the sources import without using anything from it.</summary>
    internal static class NamespaceMarker
    {
    }
}
