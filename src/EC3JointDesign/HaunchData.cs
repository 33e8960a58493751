using System.Collections.Generic;

namespace EC3JointDesign
{
    /// <summary>
    /// The welds of a haunch and the forces in its flanges: lengths, throat thicknesses and number of seams of the
    /// welds of the flange plate, of the web plate, of the web on the beam and of the web on the flange
    /// </summary>
    public struct HaunchData
    {
        public List<double> dWeldLength_FlangePlate;
        public double dWeldLength_WebPlate;
        public double dWeldLength_WebSecBeam;
        public double dWeldLength_WebFlange;
        public double dWeldThickness_FlangePlate;
        public double dWeldThickness_WebPlate;
        public double dWeldThickness_WebSecBeam;
        public double dWeldThickness_WebFlange;
        public int nNoSeams_FlangePlate;
        public int nNoSeams_WebPlate;
        public int nNoSeams_WebSecBeam;
        public int nNoSeams_WebFlange;
        /// <summary>
        /// Force in the haunch flange, in the beam flange along the slope and in the haunch flange along the slope
        /// </summary>
        public double dFfHEd;
        public double dFfBEd_sloped;
        public double dFfHEd_sloped;
        /// <summary>
        /// Angle of the haunch flange
        /// </summary>
        public double dBeta;
    }
}
