using System.Collections;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    /// <summary>
    /// Orders doubles for Array.Sort, ascending or descending
    /// </summary>
    public class DoubleComparer : IComparer
    {
        private readonly eSortType m_SortType;

        public DoubleComparer(eSortType sortType)
        {
            m_SortType = sortType;
        }

        public int Compare(object x, object y)
        {
            int nResult = ((double)x).CompareTo((double)y);
            return m_SortType == eSortType.eAscending ? nResult : -nResult;
        }
    }

    /// <summary>
    /// Points that lie within a tenth of a millimetre of each other are equal
    /// </summary>
    public class IPoint3dComparer : IEqualityComparer<IPoint3d>
    {
        private const double m_dTolerance = 0.1;

        public bool Equals(IPoint3d a, IPoint3d b)
        {
            return a.DistanceTo(b) < m_dTolerance;
        }

        public int GetHashCode(IPoint3d p)
        {
            return 0;
        }
    }
}
