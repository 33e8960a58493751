/*
 * Mutable holder for a plate's length, width, thickness and material, exposed as L, W, Thick and
 * Material through plain get and set. The two-argument constructor sets only length and width, so
 * thickness stays 0 and the material stays unset until assigned. The parameterless constructor
 * leaves all four at their defaults.
 */
using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace EC3JointDesign
{
    internal class PlateData
     {
        #region DECLARATIONS
        private double m_dfLength;
        private double m_dfWidth;
        private double m_dfThickness;

        private Material m_PlateMaterial;
        #endregion
        #region PUBLIC INTERFACE
        public PlateData()
        { }

        public PlateData(double dfLength, double dfWidth)
        {
            m_dfLength = dfLength;
            m_dfWidth = dfWidth;
        }

        /*********************************************************************************

          PROPERTIES define the plate

         *********************************************************************************/

        public double L
        {
            get { return m_dfLength; }
            set { m_dfLength = value; }
        }

        public double W
        {
            get { return m_dfWidth; }
            set { m_dfWidth = value; }
        }

        public double Thick
        {
            get{return m_dfThickness;}
            set{m_dfThickness = value;}
        }

        public Material Material
        {
            get { return m_PlateMaterial; }
            set { m_PlateMaterial = value; }
        }

        #endregion
    }
}
