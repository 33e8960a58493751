/*
 * Draws a joint's moment-rotation chart and saves it as a JPEG, with the positive-moment branch in
 * the upper right quarter and the negative-moment branch in the lower left. The constructor stores
 * both sets of values and creates the output folder, and DrawDiagram hands off to DiagramDrawing.
 * DiagramDrawing builds the labels from Prompts texts through UnitFormattableString and measures
 * them on a scratch bitmap to size the margins. It then scales the moments and rotations to pixels
 * and draws the stiffness lines, the red curve, the green MEd lines and the axes onto the final
 * bitmap. DiagramDrawing writes back into the size, margin and Sj,el,pl fields, so each call
 * starts from the values the previous call left behind.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;

using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using DSCROOTSCOMLib;
using DotNetRoots;
using System.Windows.Forms;


namespace EC3JointDesign
{
    /// <summary>
    /// Holds one set of joint values per bending sign, plus the layout numbers that DiagramDrawing
    /// reads and then changes.
    /// </summary>
    internal class MomentRotationConclusionDiagram
    {
        #region Private Attributes {

        /// <summary>
        /// Positive design moment resistance; its truncated and rescaled integer part sets the
        /// height of the upper plateau, and it is the divisor that places the MEd line.
        /// </summary>
        private double m_dMjRdPos;
        private double m_dPhiElPos;
        private double m_dPhiPlPos;
        private double m_dSjPos;
        private double m_dSjIniPos;
        /// <summary>
        /// Not passed in; DiagramDrawing sets it to MjRd / (3 * (phiPl - phiEl)), e.g. 300 / (3 *
        /// (0.03 - 0.01)) = 5000, or to 0 when both rotations are equal.
        /// </summary>
        private double m_dSjElPlPos;
        /// <summary>
        /// Only its magnitude is used, to place the green line as a fraction of the plateau height.
        /// </summary>
        private double m_dMEdPos;

        /// <summary>
        /// Negative-branch counterpart of m_dMjRdPos; the negative plateau is drawn below the
        /// origin.
        /// </summary>
        private double m_dMjRdNeg;
        private double m_dPhiElNeg;
        private double m_dPhiPlNeg;
        private double m_dSjNeg;
        private double m_dSjIniNeg;
        /// <summary>
        /// Computed in DiagramDrawing in the same way as m_dSjElPlPos, from the negative values.
        /// </summary>
        private double m_dSjElPlNeg;
        /// <summary>
        /// Only its magnitude is used for the lower green line.
        /// </summary>
        private double m_dMEdNeg;

        /// <summary>
        /// Full file path; the constructor strips the file name to find the folder, and
        /// DiagramDrawing creates the file at this path and writes the JPEG into it.
        /// </summary>
        private string m_sOutputPath;

        /// <summary>
        /// Holds the 400 px plot width at first; DiagramDrawing adds both side margins, so
        /// afterwards it holds the full bitmap width.
        /// </summary>
        private int m_nDimX;
        /// <summary>
        /// Holds the plot height at first; DiagramDrawing adds two vertical margins to it.
        /// </summary>
        private int m_nDimY;
        /// <summary>
        /// Width of every pen used for the lines and axes.
        /// </summary>
        private int m_nLineThickness;

        /// <summary>
        /// Gap above and below the plot; the Y axis arrow ends at this height, and labels are
        /// placed relative to it.
        /// </summary>
        private int m_nMargins;
        /// <summary>
        /// Replaced in DiagramDrawing by the widest left-hand label width plus 1.
        /// </summary>
        private int m_nMargins_Left;
        /// <summary>
        /// Replaced in DiagramDrawing by the width of the Φ title plus the width of the bold
        /// Sj,el,pl label.
        /// </summary>
        private int m_nMargins_Right;

        /// <summary>
        /// Printed as given next to the green MEd lines: below the positive one and above the
        /// negative one.
        /// </summary>
        private string m_sCaseNamePos;
        private string m_sCaseNameNeg;
        /// <summary>
        /// Formats values with units; GenericString returns it.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        #endregion

        #region Constructor
        /// <summary>
        /// Only copies values and sets defaults, apart from creating the folder; no drawing happens
        /// until DrawDiagram is called. No Sj,el,pl value is taken, because DiagramDrawing derives
        /// it.
        /// </summary>
        public MomentRotationConclusionDiagram(UnitsManager UM, string _sOutputPath,
                    double _dMjRdPos, double _dPhiElPos, double _dPhiPlPos, double _dSjPos, double _dSjIniPos, double _dMEdPos, string _sCaseNamePos,
                    double _dMjRdNeg, double _dPhiElNeg, double _dPhiPlNeg, double _dSjNeg, double _dSjIniNeg, double _dMEdNeg, string _sCaseNameNeg)
        {
            m_sOutputPath = _sOutputPath;

            m_dMjRdPos = _dMjRdPos;
            m_dPhiElPos = _dPhiElPos;
            m_dPhiPlPos = _dPhiPlPos;
            m_dSjPos = _dSjPos;
            m_dSjIniPos = _dSjIniPos;
            m_dMEdPos = _dMEdPos;

            m_dMjRdNeg = _dMjRdNeg;
            m_dPhiElNeg = _dPhiElNeg;
            m_dPhiPlNeg = _dPhiPlNeg;
            m_dSjNeg = _dSjNeg;
            m_dSjIniNeg = _dSjIniNeg;

            m_dMEdNeg = _dMEdNeg;

            m_sCaseNamePos = _sCaseNamePos;
            m_sCaseNameNeg = _sCaseNameNeg;

            // These sizes describe the plot area only; margins are added when the labels have been
            // measured.
            m_nDimX = 400;
            m_nDimY = 400;
            m_nMargins = 40; // highest margin of Y default

            // Starting values only; DiagramDrawing overwrites them before anything reads them.
            m_nMargins_Left = 40;
            m_nMargins_Right = 40;

            m_nLineThickness = 2;

            m_UnitFormattableString = new UnitFormattableString(UM);

            // Removing the file name from the path leaves the folder part, so that the later
            // File.Create finds its directory; e.g. "out\joint.jpg" gives "out\".
            string dir = m_sOutputPath.Replace(Path.GetFileName(m_sOutputPath), "");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }
        #endregion

        #region Getters

        /// <summary>
        /// Returns the same formatter that the constructor built from the units manager.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Returns true once the JPEG has been written, or false if any step of the drawing threw.
        /// </summary>
        public bool DrawDiagram()
        {
            return DiagramDrawing();
        }

        #endregion


        #region Private Methods {

        /// <summary>
        /// Works in fixed order: build the label strings, measure them, size the bitmap, place the
        /// origin and the tick points, draw the labels, the projection lines, the stiffness lines,
        /// the curve, the MEd lines and the axes, then save. Any exception ends it and makes it
        /// return false.
        /// </summary>
        private bool DiagramDrawing()
        {
            Graphics g_temp;

            string sStrMjRD;         // Mj,Rd
            string sStrPHIElPos;     // phi,el  
            string sStrPHIPlPos;     // phi,pl  
            string sStrSjPos;        // Sj
            string sStrSjIniPos;     // Sj,ini
            string sStrSjElPlPos;    // Sj,el,pl

            string sStrPHIElNeg;     // phi,el  
            string sStrPHIPlNeg;     // phi,pl  

            string sStrMjRD2;
            string sStrMjRDNeg;
            string sStrMjIniInv2;
            string sStrPHI;

            string sStrSjNeg;
            string sStrSjIniNeg;
            string sStrSjElPlNeg;

            string sStrMEdPos;
            string sStrMEdNeg;

            try
            {
                // The regular font is for value labels; the bold font is for the axis titles, and
                // it is also used to measure some widths for the margins.
                Font fDefault = new Font("Arial", 8);
                Font fBold = new Font("Arial", 9, FontStyle.Bold);
                // A 1x1 bitmap is only a surface for MeasureString, because the final size depends
                // on the label widths; g_temp is pointed at the real bitmap later.
                Bitmap TempBitmap = new Bitmap(1, 1);
                g_temp = Graphics.FromImage(TempBitmap);
                g_temp.CompositingQuality = CompositingQuality.HighQuality;
                g_temp.SmoothingMode = SmoothingMode.HighQuality;
                g_temp.TextRenderingHint = TextRenderingHint.AntiAlias;


                // Keep the 400 px plot size before m_nDimX and m_nDimY grow; the pixel scale and
                // the right-edge tests use these values.
                int nWidth = m_nDimX;
                int nHeigth = m_nDimY;

                // The units manager fills this unit object with the moment unit; its symbol goes
                // into the M axis title.
                AstSTEELAUTOMATIONLib.IUnit oMomentUnit = (AstSTEELAUTOMATIONLib.IUnit)new DSCROOTSCOMLib.UnitClass();
                m_UnitFormattableString.UnitsManager.ASUnitsManager.getUnitOfMoment(oMomentUnit);

                string sStrM = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_M"], oMomentUnit.getSymbol()); // M
                sStrMjRD = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRdPos);  // Mj,Rd
                // The axis title already shows the unit, so the symbol is removed from each moment
                // value label.
                sStrMjRD = sStrMjRD.Replace(oMomentUnit.getSymbol(), "");
                sStrMjRDNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjIniInv"], m_dMjRdNeg);  // Mj,Rd
                sStrMjRDNeg = sStrMjRDNeg.Replace(oMomentUnit.getSymbol(), "");
                // The second tick sits at two thirds of MjRd, e.g. 300 gives 200.
                sStrMjRD2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD2"], (2d / 3d) * m_dMjRdPos);  // 0.66666 * Mj,Rd
                sStrMjRD2 = sStrMjRD2.Replace(oMomentUnit.getSymbol(), "");
                sStrMjIniInv2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjIniInv2"], (2d / 3d) * m_dMjRdNeg);  // 0.66666 * Mj,Rd
                sStrMjIniInv2 = sStrMjIniInv2.Replace(oMomentUnit.getSymbol(), "");

                sStrPHI = Prompts.Instance["JMomentRotationDiagram_PHI"];       //Φ
                // Prompt texts carry the placeholder "PHI", which is swapped for the Greek letter.
                sStrPHI = sStrPHI.Replace("PHI", "Φ");
                sStrPHIPlPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPlPos);     // phi,pl
                sStrPHIPlPos = sStrPHIPlPos.Replace("PHI", "Φ");
                // eFormat keeps the text before '=' and re-renders the value with the rotation
                // format.
                eFormat(sStrPHIPlPos, m_dPhiPlPos, out sStrPHIPlPos);
                sStrPHIPlNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPlNeg);     // phi,pl
                sStrPHIPlNeg = sStrPHIPlNeg.Replace("PHI", "Φ");
                eFormat(sStrPHIPlNeg, m_dPhiPlNeg, out sStrPHIPlNeg);

                // The guard avoids dividing by zero when the elastic and plastic rotations
                // coincide, in which case the label shows 0.
                if (m_dPhiPlPos != m_dPhiElPos)
                    m_dSjElPlPos = m_dMjRdPos / (3 * (m_dPhiPlPos - m_dPhiElPos));  // Sj,el,Pl
                else
                    m_dSjElPlPos = 0;

                if (m_dPhiPlNeg != m_dPhiElNeg)
                    m_dSjElPlNeg = m_dMjRdNeg / (3 * (m_dPhiPlNeg - m_dPhiElNeg));  // Sj,el,Pl
                else
                    m_dSjElPlNeg = 0;

                sStrPHIElPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiElPos);     // phi,el
                sStrPHIElPos = sStrPHIElPos.Replace("PHI", "Φ");
                eFormat(sStrPHIElPos, m_dPhiElPos, out sStrPHIElPos);
                sStrPHIElNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiElNeg);     // phi,el
                sStrPHIElNeg = sStrPHIElNeg.Replace("PHI", "Φ");
                eFormat(sStrPHIElNeg, m_dPhiElNeg, out sStrPHIElNeg);

                sStrSjPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Sj"], m_dSjPos);                  // Sj
                sStrSjNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Sj"], m_dSjNeg);
                sStrSjIniPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIniPos);       //Sj,ini
                sStrSjIniNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIniNeg);       //Sj,ini
                sStrSjElPlPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPlPos);     // Sj,el,pl    
                sStrSjElPlNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPlNeg); // Sj,el,pl   
                sStrMEdPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEdPos); // Med+
                sStrMEdNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEdNeg); // Med-

                // Case names are printed without formatting.
                string sStrCasePos = m_sCaseNamePos;
                string sStrCaseNeg = m_sCaseNameNeg;

                // Widths are measured on the scratch surface before the final bitmap exists, so
                // that the margins can fit the labels.
                float nMWidth = g_temp.MeasureString(sStrM, fBold).Width;
                float nMjRDWidth = g_temp.MeasureString(sStrMjRD, fDefault).Width;
                float nMjRD2Width = g_temp.MeasureString(sStrMjRD2, fDefault).Width;

                float sStrPHIWidth = g_temp.MeasureString(sStrPHI, fBold).Width;
                float nSjWidth = g_temp.MeasureString(sStrSjPos, fDefault).Width;

                float sStrPHIElPosWidth = g_temp.MeasureString(sStrPHIElPos, fDefault).Width;
                float sStrPHIPlPosWidth = g_temp.MeasureString(sStrPHIPlPos, fDefault).Width;

                float nSjIniWidth = g_temp.MeasureString(sStrSjIniPos, fBold).Width;
                float nSjElPlWidth = g_temp.MeasureString(sStrSjElPlPos, fBold).Width;

                float nPHIElNegWidth = g_temp.MeasureString(sStrPHIElNeg, fDefault).Width;
                float nPHIPlNegWidth = g_temp.MeasureString(sStrPHIPlNeg, fDefault).Width;

                float nSjElPlNegWidth = g_temp.MeasureString(sStrSjElPlNeg, fBold).Width;

                // The left margin fits the widest of the M title and the two positive moment
                // labels, e.g. widths 20, 45 and 38 give 46.
                m_nMargins_Left = (int)Math.Max(nMWidth, Math.Max(nMjRDWidth, nMjRD2Width)) + 1;
                // The right margin leaves room for the Φ title and the Sj,el,pl label that can sit
                // near the right end.
                m_nMargins_Right = (int)sStrPHIWidth + (int)nSjElPlWidth;

                // Example: left 46 and right 60 make the bitmap 506 px wide, and the 40 px margins
                // make it 480 px high.
                m_nDimX = m_nDimX + m_nMargins_Left + m_nMargins_Right;
                m_nDimY = m_nDimY + 2 * m_nMargins;

                Bitmap Result = new Bitmap(m_nDimX, m_nDimY);

                // From here every drawing call targets the final bitmap, filled with white first.
                g_temp = Graphics.FromImage(Result);
                g_temp.Clear(Color.White);

                // Origin: horizontally the centre of the plot area, vertically the centre of the
                // bitmap; with the numbers above that is (246, 240).
                Point oBasePoint = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nDimY / 2);  // point where the 0 origin admited to be

                // ptTopY and ptTopX are the same point; ptTopY ends the Y axis, and the Y of
                // ptTopX is the reference height for the stiffness labels.
                Point ptTopY = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nMargins);  // highest margin
                // The X axis spans the plot area, from the left margin to the right margin.
                Point ptLeftX = new Point(m_nMargins_Left, m_nDimY / 2);
                Point ptTopX = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nMargins);  // highest margin
                Point ptRightX = new Point(m_nDimX - m_nMargins_Right, m_nDimY / 2);
                Point ptBottomY = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nDimY - m_nMargins);

                // 400 / 200 is integer division, so each scaled unit is 2 px; a plot size that
                // isn't a multiple of 200 would lose the fraction.
                double dx = nWidth / 200;
                double dy = nHeigth / 200;

                // The negative branch uses the same scale as the positive one.
                double dx_neg = nWidth / 200;
                double dy_neg = nHeigth / 200;

                // Scales MjRd into two digits: above 9999 divide by 1000, above 999 by 100, above
                // 99 by 10, under 10 multiply by 10. For example, 300 gives 30 (60 px) and its two
                // thirds, 200, gives 20 (40 px). Negative values are left as they are.
                int nMjRDPos = (int)m_dMjRdPos; // n del límite superior
                int nn2MjRD = (int)((2d / 3d) * m_dMjRdPos); // n del límite 2/3

                if (nMjRDPos > 9999)
                {
                    nMjRDPos = nMjRDPos / 1000;
                    // The two-thirds value always uses the same divisor as MjRd, so the two ticks
                    // keep their ratio.
                    nn2MjRD = nn2MjRD / 1000;
                }
                else if (nMjRDPos > 999)
                {
                    nMjRDPos = nMjRDPos / 100;
                    nn2MjRD = nn2MjRD / 100;
                }
                else if (nMjRDPos > 99)
                {
                    nMjRDPos = nMjRDPos / 10;
                    nn2MjRD = nn2MjRD / 10;
                }
                else if (nMjRDPos >= 0 && nMjRDPos < 10)
                {
                    nMjRDPos = nMjRDPos * 10;
                    nn2MjRD = nn2MjRD * 10;
                }

                // Same scaling for the negative resistance; these ticks are measured downwards
                // from the origin.
                int nMjRDNeg = (int)m_dMjRdNeg; // n del límite superior
                int nn2MjRDNeg = (int)((2d / 3d) * m_dMjRdNeg); // n del límite 2/3

                if (nMjRDNeg > 9999)
                {
                    nMjRDNeg = nMjRDNeg / 1000;
                    nn2MjRDNeg = nn2MjRDNeg / 1000;
                }
                else if (nMjRDNeg > 999)
                {
                    nMjRDNeg = nMjRDNeg / 100;
                    nn2MjRDNeg = nn2MjRDNeg / 100;
                }
                else if (nMjRDNeg > 99)
                {
                    nMjRDNeg = nMjRDNeg / 10;
                    nn2MjRDNeg = nn2MjRDNeg / 10;
                }
                else if (nMjRDNeg >= 0 && nMjRDNeg < 10)
                {
                    nMjRDNeg = nMjRDNeg * 10;
                    nn2MjRDNeg = nn2MjRDNeg * 10;
                }
                // Y positions of the MjRd and two-thirds ticks above the origin, e.g. 240 - 60 =
                // 180 and 240 - 40 = 200; Math.Abs keeps them non-negative.
                Point ptLeftYLower = new Point(oBasePoint.X, (int)Math.Abs(oBasePoint.Y - nMjRDPos * dy));
                Point ptLeftYLower_2 = new Point(oBasePoint.X, (int)Math.Abs(oBasePoint.Y - nn2MjRD * dy));

                // Negative ticks are below the origin, e.g. 240 + 60 = 300.
                Point ptLeftYLowerNeg = new Point(oBasePoint.X, (int)Math.Abs(oBasePoint.Y + nMjRDNeg * dy_neg));
                Point ptLeftYLowerNeg_2 = new Point(oBasePoint.X, (int)Math.Abs(oBasePoint.Y + nn2MjRDNeg * dy_neg));

                Brush oBlack = new SolidBrush(Color.Black);

                // Positive moment labels are right-aligned 5 px left of the Y axis and centred on
                // their ticks. When a tick falls on the origin, the MjRd label is lifted three
                // text heights so it clears the X axis.
                if (ptLeftYLower.Y != oBasePoint.Y)
                    g_temp.DrawString(sStrMjRD, fDefault, oBlack, oBasePoint.X - (int)nMjRDWidth - 5, (Math.Abs(ptLeftYLower.Y - g_temp.MeasureString(sStrMjRD, fDefault).Height / 2)));
                else
                    g_temp.DrawString(sStrMjRD, fDefault, oBlack, oBasePoint.X - (int)nMjRDWidth - 5, (Math.Abs(ptLeftYLower.Y - (g_temp.MeasureString(sStrMjRD, fDefault).Height) * 3)));

                // On the origin, the two-thirds label moves three text heights down instead, so it
                // doesn't collide with the MjRd label that was lifted.
                if (ptLeftYLower_2.Y != oBasePoint.Y)
                    g_temp.DrawString(sStrMjRD2, fDefault, oBlack, oBasePoint.X - (int)nMjRD2Width - 5, (Math.Abs(ptLeftYLower_2.Y - g_temp.MeasureString(sStrMjRD2, fDefault).Height / 2)));
                else
                    g_temp.DrawString(sStrMjRD2, fDefault, oBlack, oBasePoint.X - (int)nMjRD2Width - 5, (Math.Abs(ptLeftYLower_2.Y + (g_temp.MeasureString(sStrMjRD2, fDefault).Height) * 3)));

                // Negative moment labels go 5 px right of the Y axis; on the origin they move up
                // three text heights (two-thirds label: down), as on the positive side.
                if (ptLeftYLowerNeg.Y != oBasePoint.Y)
                    g_temp.DrawString(sStrMjRDNeg, fDefault, oBlack, oBasePoint.X + 5, (Math.Abs(ptLeftYLowerNeg.Y - g_temp.MeasureString(sStrMjRDNeg, fDefault).Height / 2)));
                else
                    g_temp.DrawString(sStrMjRDNeg, fDefault, oBlack, oBasePoint.X + 5, (Math.Abs(ptLeftYLowerNeg.Y - (g_temp.MeasureString(sStrMjRDNeg, fDefault).Height) * 3)));

                if (ptLeftYLowerNeg_2.Y != oBasePoint.Y)
                    g_temp.DrawString(sStrMjIniInv2, fDefault, oBlack, oBasePoint.X + 5, (Math.Abs(ptLeftYLowerNeg_2.Y - g_temp.MeasureString(sStrMjIniInv2, fDefault).Height / 2)));
                else
                    g_temp.DrawString(sStrMjIniInv2, fDefault, oBlack, oBasePoint.X + 5, (Math.Abs(ptLeftYLowerNeg_2.Y + (g_temp.MeasureString(sStrMjIniInv2, fDefault).Height) * 3)));


                // The M title is centred on the top margin line when both positive labels start
                // above that spot; otherwise it is drawn fully above the line, 2 px higher.
                if (Math.Max(ptLeftYLower.Y - (int)g_temp.MeasureString(sStrMjRD, fDefault).Height / 2, ptLeftYLower_2.Y - (int)g_temp.MeasureString(sStrMjRD2, fDefault).Height / 2) < (m_nMargins - g_temp.MeasureString(sStrM, fBold).Height / 2))
                    g_temp.DrawString(sStrM, fBold, oBlack, oBasePoint.X - (int)nMWidth - 5, (Math.Abs(m_nMargins - g_temp.MeasureString(sStrM, fBold).Height / 2)));
                else
                    g_temp.DrawString(sStrM, fBold, oBlack, oBasePoint.X - (int)nMWidth - 5, (Math.Abs(m_nMargins - g_temp.MeasureString(sStrM, fBold).Height - 2)));

                //x axis
                int nPHIElPos = (int)(m_dPhiElPos * 10000);        // n del límite superior
                // Rotations are multiplied by 10000 and truncated, e.g. 0.03 gives 300 and 0.01
                // gives 100.
                int nPHIRotorPos = (int)(m_dPhiPlPos * 10000);      // n del límite superior

                int nPHIElNeg = (int)(m_dPhiElNeg * 10000);        // n del límite superior
                int nPHIRotorNeg = (int)(m_dPhiPlNeg * 10000);      // n del límite superior
                
                // The plastic rotation picks the divisor, and the elastic one is scaled with it,
                // e.g. 300 becomes 30 (60 px) and 100 becomes 10 (20 px). This keeps the elastic
                // tick left of the plastic one.
                if (nPHIRotorPos > 9999)
                {
                    nPHIRotorPos = nPHIRotorPos / 1000;
                    nPHIElPos = nPHIElPos / 1000;
                }
                else if (nPHIRotorPos > 999)
                {
                    nPHIRotorPos = nPHIRotorPos / 100;
                    nPHIElPos = nPHIElPos / 100;
                }
                else if (nPHIRotorPos > 99)
                {
                    nPHIRotorPos = nPHIRotorPos / 10;
                    nPHIElPos = nPHIElPos / 10;
                }
                else if (nPHIRotorPos >= 0 && nPHIRotorPos < 10)
                {
                    nPHIRotorPos = nPHIRotorPos * 10;
                    nPHIElPos = nPHIElPos * 10;
                }

                // Same scaling for the negative rotations, which are measured to the left of the
                // origin.
                if (nPHIRotorNeg > 9999)
                {
                    nPHIRotorNeg = nPHIRotorNeg / 1000;
                    nPHIElNeg = nPHIElNeg / 1000;
                }
                else if (nPHIRotorNeg > 999)
                {
                    nPHIRotorNeg = nPHIRotorNeg / 100;
                    nPHIElNeg = nPHIElNeg / 100;
                }
                else if (nPHIRotorNeg > 99)
                {
                    nPHIRotorNeg = nPHIRotorNeg / 10;
                    nPHIElNeg = nPHIElNeg / 10;
                }
                else if (nPHIRotorNeg >= 0 && nPHIRotorNeg < 10)
                {
                    nPHIRotorNeg = nPHIRotorNeg * 10;
                    nPHIElNeg = nPHIElNeg * 10;
                }

                // The elastic label width minus the pixel gap between the two rotation ticks, plus
                // 8; e.g. width 50 and gap 40 give 18. A negative result becomes 8. Only the Φ
                // title placement below uses it.
                int nPhiElShift = (int)(g_temp.MeasureString(sStrPHIElPos, fDefault).Width - dx * nPHIRotorPos + dx * nPHIElPos);
                int nPhiPlShift = 8;
                if (nPhiElShift < 0)
                {
                    nPhiElShift = 8;
                }
                else
                {
                    nPhiElShift = nPhiElShift + 8;
                    nPhiPlShift = 8;
                }

                int nPhiElShiftNeg = (int)(g_temp.MeasureString(sStrPHIElNeg, fDefault).Width - dx_neg * nPHIRotorNeg + dx_neg * nPHIElNeg);
                if (nPhiElShiftNeg < 0)
                {
                    nPhiElShiftNeg = 8;
                }
                else
                {
                    nPhiElShiftNeg = nPhiElShiftNeg + 8;
                }

                // Rotation ticks on the X axis, e.g. elastic at 246 + 20 = 266 and plastic at 246
                // + 60 = 306.
                Point ptPHIRight = new Point((int)Math.Abs(oBasePoint.X + dx * nPHIElPos), oBasePoint.Y);
                Point ptPHIRight_2 = new Point((int)Math.Abs(oBasePoint.X + dx * nPHIRotorPos), oBasePoint.Y);
                Point ptPHILeft = new Point((int)Math.Abs(oBasePoint.X - dx_neg * nPHIElNeg), oBasePoint.Y);
                Point ptPHILeft_2 = new Point((int)Math.Abs(oBasePoint.X - dx_neg * nPHIRotorNeg), oBasePoint.Y);
                // Positive rotation labels go below the axis, starting at their ticks; the plastic
                // one is one text line lower, so the two can't overlap.
                g_temp.DrawString(sStrPHIElPos, fDefault, oBlack, ptPHIRight.X, oBasePoint.Y + 4);
                g_temp.DrawString(sStrPHIPlPos, fDefault, oBlack, ptPHIRight_2.X, oBasePoint.Y + 4 + (int)g_temp.MeasureString(sStrPHIElPos, fDefault).Height);

                // Negative rotation labels go above the axis, ending near their ticks; the plastic
                // one is one line higher.
                g_temp.DrawString(sStrPHIElNeg, fDefault, oBlack, ptPHILeft.X - (int)sStrPHIElPosWidth + 4, oBasePoint.Y - (int)g_temp.MeasureString(sStrPHIElNeg, fDefault).Height - 4);
                g_temp.DrawString(sStrPHIPlNeg, fDefault, oBlack, ptPHILeft_2.X - (int)sStrPHIPlPosWidth + 4, oBasePoint.Y - (int)g_temp.MeasureString(sStrPHIPlNeg, fDefault).Height - 4 - (int)g_temp.MeasureString(sStrPHIPlNeg, fDefault).Height);

                // The Φ title sits just below the axis end unless the positive rotation labels
                // would reach the right margin; in that case it drops one text line.
                if (Math.Max(ptPHIRight.X - nPhiElShift + (int)g_temp.MeasureString(sStrPHIElPos, fDefault).Width, ptPHIRight.X - nPhiPlShift + (int)g_temp.MeasureString(sStrPHIPlPos, fDefault).Width) < (m_nDimX - m_nMargins_Right))
                    g_temp.DrawString(sStrPHI, fBold, oBlack, m_nDimX - m_nMargins_Right, (oBasePoint.Y) + 4);
                else
                    g_temp.DrawString(sStrPHI, fBold, oBlack, m_nDimX - m_nMargins_Right, oBasePoint.Y + 4 + g_temp.MeasureString(sStrPHI, fBold).Height);

                // Curve corners: elastic end at (phi,el, 2/3 MjRd) and plastic end at (phi,pl,
                // MjRd), e.g. (266, 200) and (306, 180); the negative ones mirror them.
                Point ptMjRD_PHIRight = new Point(ptPHIRight.X, ptLeftYLower_2.Y);
                Point ptMjRDNeg_PHILeft = new Point(ptPHILeft.X, ptLeftYLowerNeg_2.Y);
                Point ptMjRD_PHIRight_2 = new Point(ptPHIRight_2.X, ptLeftYLower.Y);
                Point ptMjRDNeg_PHILeft_2 = new Point(ptPHILeft_2.X, ptLeftYLowerNeg.Y);

                // Black dashed lines project each corner straight down or across to its ticks on
                // both axes.
                Pen oRedDashedThinPen = new Pen(Color.Black, m_nLineThickness);

                oRedDashedThinPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                // line between M,Rdlimit y PHI del regimen elastico
                g_temp.DrawLine(oRedDashedThinPen, ptPHIRight, ptMjRD_PHIRight);
                g_temp.DrawLine(oRedDashedThinPen, ptLeftYLower_2, ptMjRD_PHIRight);
                g_temp.DrawLine(oRedDashedThinPen, ptPHIRight_2, ptMjRD_PHIRight_2);
                g_temp.DrawLine(oRedDashedThinPen, ptLeftYLower, ptMjRD_PHIRight_2);

                g_temp.DrawLine(oRedDashedThinPen, ptPHILeft, ptMjRDNeg_PHILeft);
                g_temp.DrawLine(oRedDashedThinPen, ptLeftYLowerNeg_2, ptMjRDNeg_PHILeft);
                g_temp.DrawLine(oRedDashedThinPen, ptPHILeft_2, ptMjRDNeg_PHILeft_2);
                g_temp.DrawLine(oRedDashedThinPen, ptLeftYLowerNeg, ptMjRDNeg_PHILeft_2);

                // Set when a stiffness line is cut at the plot edge; the labels are then moved one
                // line apart so they don't stack.
                bool bxFar = false;
                bool lxFar = false;
                // Sj,ini label height: the top margin, raised 10 px when it is within 10 px of the
                // plateau height.
                int tx1 = ptTopX.Y;
                if (Math.Abs(tx1 - ptMjRD_PHIRight_2.Y) < 10)
                    tx1 -= 10;
                int tx2;
                // By similar triangles, the X where the line from the origin through the elastic
                // corner reaches height tx1. For example, (246, 240) to (266, 200) reaches height
                // 40 at X = 246 + (-200)(20)/(-40) = 346. If the corner lies on the X axis, the
                // origin X is used instead.
                if (ptMjRD_PHIRight.Y != oBasePoint.Y)
                    tx2 = oBasePoint.X + (tx1 - oBasePoint.Y) * (ptMjRD_PHIRight.X - oBasePoint.X) / (ptMjRD_PHIRight.Y - oBasePoint.Y);
                else
                    tx2 = oBasePoint.X;
                // Mirror of tx1 and tx2 for the negative Sj,ini line, at the bottom margin.
                int lx1 = ptBottomY.Y;
                if (Math.Abs(lx1 - ptMjRDNeg_PHILeft_2.Y) < 10)
                    lx1 += 10;
                int lx2;
                if (ptMjRDNeg_PHILeft.Y != oBasePoint.Y)
                    lx2 = oBasePoint.X + (lx1 - oBasePoint.Y) * (ptMjRDNeg_PHILeft.X - oBasePoint.X) / (ptMjRDNeg_PHILeft.Y - oBasePoint.Y);
                else
                    lx2 = oBasePoint.X;
                // Sj line: from the origin through the plastic corner, extended to two text
                // heights below the top margin. If the plateau is above that height, two heights
                // above the margin are used instead.
                int ty1 = ptTopX.Y + (int)(2 * g_temp.MeasureString(sStrSjPos, fDefault).Height);
                int ty2;
                if (ptMjRD_PHIRight_2.Y != oBasePoint.Y)
                    ty2 = oBasePoint.X + (ty1 - oBasePoint.Y) * (ptMjRD_PHIRight_2.X - oBasePoint.X) / (ptMjRD_PHIRight_2.Y - oBasePoint.Y);
                else
                    ty2 = oBasePoint.X;
                if (ptLeftYLower.Y < ty1)
                {
                    ty1 = ptTopX.Y - (int)(2 * g_temp.MeasureString(sStrSjPos, fDefault).Height);
                    if (ptMjRD_PHIRight_2.Y != oBasePoint.Y)
                        ty2 = oBasePoint.X + (ty1 - oBasePoint.Y) * (ptMjRD_PHIRight_2.X - oBasePoint.X) / (ptMjRD_PHIRight_2.Y - oBasePoint.Y);
                    else
                        ty2 = oBasePoint.X;
                }
                // m_nMargins_Left + nWidth equals the X of the right axis end. Past it, the end
                // point moves to where the line crosses that X, but only when the crossing Y is
                // positive.
                if (ty2 + 3 > m_nMargins_Left + nWidth)
                {
                    int yFarV;
                    if (ptMjRD_PHIRight_2.X != oBasePoint.X)
                        yFarV = oBasePoint.Y + (ptRightX.X - oBasePoint.X) * (ptMjRD_PHIRight_2.Y - oBasePoint.Y) / (ptMjRD_PHIRight_2.X - oBasePoint.X);
                    else
                        yFarV = oBasePoint.Y;
                    if (yFarV > 0)
                    {
                        ty2 = ptRightX.X;
                        ty1 = yFarV;
                    }
                    bxFar = true;
                }
                // The same edge cut for the Sj,ini line.
                if (tx2 + 3 > m_nMargins_Left + nWidth)
                {
                    int xFarV;
                    if (ptMjRD_PHIRight.X != oBasePoint.X)
                        xFarV = oBasePoint.Y + (ptRightX.X - oBasePoint.X) * (ptMjRD_PHIRight.Y - oBasePoint.Y) / (ptMjRD_PHIRight.X - oBasePoint.X);
                    else
                        xFarV = oBasePoint.Y;
                    if (xFarV > 0)
                    {
                        tx2 = ptRightX.X;
                        tx1 = xFarV;
                    }
                    bxFar = true;
                }
                // Math.Abs stops a negative X from reaching the drawing calls.
                tx2 = Math.Abs(tx2);
                ty2 = Math.Abs(ty2);
                // Negative Sj line, extended to two text heights above the bottom margin, or below
                // it when the negative plateau is lower.
                int by1 = ptBottomY.Y - (int)(2 * g_temp.MeasureString(sStrSjNeg, fDefault).Height);
                int by2;
                if (ptMjRDNeg_PHILeft_2.Y != oBasePoint.Y)
                    by2 = oBasePoint.X - (by1 - oBasePoint.Y) * (oBasePoint.X - ptMjRDNeg_PHILeft_2.X) / (ptMjRDNeg_PHILeft_2.Y - oBasePoint.Y);
                else
                    by2 = oBasePoint.X;
                if (ptLeftYLowerNeg.Y > by1)
                {
                    by1 = ptBottomY.Y + (int)(2 * g_temp.MeasureString(sStrSjNeg, fDefault).Height);
                    if (ptMjRDNeg_PHILeft_2.Y != oBasePoint.Y)
                        by2 = oBasePoint.X - (by1 - oBasePoint.Y) * (oBasePoint.X - ptMjRDNeg_PHILeft_2.X) / (ptMjRDNeg_PHILeft_2.Y - oBasePoint.Y);
                    else
                        by2 = oBasePoint.X;
                }
                // Cut at the left axis end when the line would pass the left margin.
                if (by2 - 3 < m_nMargins_Left)
                {
                    int byfareN;
                    if (oBasePoint.X != ptMjRDNeg_PHILeft_2.X)
                        byfareN = oBasePoint.Y + (oBasePoint.X - ptLeftX.X) * (ptMjRDNeg_PHILeft_2.Y - oBasePoint.Y) / (oBasePoint.X - ptMjRDNeg_PHILeft_2.X);
                    else
                        byfareN = oBasePoint.Y;
                    if (byfareN > 0)
                    {
                        by2 = ptLeftX.X;
                        by1 = byfareN;
                    }
                    lxFar = true;
                }
                // The same left-edge cut for the negative Sj,ini line.
                if (lx2 - 3 < m_nMargins_Left)
                {
                    int lyfareN;
                    if (oBasePoint.X != ptMjRDNeg_PHILeft_2.X)
                        lyfareN = oBasePoint.Y + (oBasePoint.X - ptLeftX.X) * (ptMjRDNeg_PHILeft.Y - oBasePoint.Y) / (oBasePoint.X - ptMjRDNeg_PHILeft.X);
                    else
                        lyfareN = oBasePoint.Y;
                    if (lyfareN > 0)
                    {
                        lx2 = ptLeftX.X;
                        lx1 = lyfareN;
                    }
                    lxFar = true;
                }
                lx2 = Math.Abs(lx2);
                by2 = Math.Abs(by2);
                // Sj,el,pl line: through the elastic and plastic corners, extended to two text
                // heights below the Sj label height. The X at that height comes from the slope
                // between the two corners.
                int tHorizontalShift = ty1 + (int)(2 * g_temp.MeasureString(sStrSjElPlPos, fDefault).Height);
                int thorizontalShift;
                if (ptMjRD_PHIRight_2.Y != oBasePoint.Y)
                    thorizontalShift = ptMjRD_PHIRight.X + (tHorizontalShift - ptMjRD_PHIRight.Y) * (ptMjRD_PHIRight_2.X - ptMjRD_PHIRight.X) / (ptMjRD_PHIRight_2.Y - ptMjRD_PHIRight.Y);
                else
                    thorizontalShift = oBasePoint.X;
                if (ptLeftYLower.Y < tHorizontalShift)
                {
                    tHorizontalShift = ty1 - (int)(2 * g_temp.MeasureString(sStrSjPos, fDefault).Height);
                    if (ptMjRD_PHIRight_2.Y != oBasePoint.Y)
                        thorizontalShift = ptMjRD_PHIRight.X + (tHorizontalShift - ptMjRD_PHIRight.Y) * (ptMjRD_PHIRight_2.X - ptMjRD_PHIRight.X) / (ptMjRD_PHIRight_2.Y - ptMjRD_PHIRight.Y);
                    else
                        thorizontalShift = oBasePoint.X;
                }
                // Past the right end, the line is cut where it meets the X of the right axis end,
                // computed from the corner slope.
                if (thorizontalShift + 3 > m_nMargins_Left + nWidth)
                {
                    int yFarV;
                    if (ptMjRD_PHIRight_2.X != oBasePoint.X)
                        yFarV = ptMjRD_PHIRight_2.Y + (ptRightX.X - ptMjRD_PHIRight.X) * (ptMjRD_PHIRight_2.Y - ptMjRD_PHIRight.Y) / (ptMjRD_PHIRight_2.X - ptMjRD_PHIRight.X);
                    else
                        yFarV = oBasePoint.Y;
                    if (yFarV > 0)
                    {
                        thorizontalShift = ptRightX.X;
                        tHorizontalShift = yFarV;
                    }
                    bxFar = true;
                }
                thorizontalShift = Math.Abs(thorizontalShift);
                // Negative Sj,el,pl line, mirrored below the Sj label height and through the
                // negative corners.
                int bHorizontalShift = by1 - (int)(2 * g_temp.MeasureString(sStrSjElPlNeg, fDefault).Height);
                int bhorizontalShift;
                if (ptMjRDNeg_PHILeft_2.Y != oBasePoint.Y)
                    bhorizontalShift = ptMjRDNeg_PHILeft.X - (bHorizontalShift - ptMjRDNeg_PHILeft.Y) * (ptMjRDNeg_PHILeft.X - ptMjRDNeg_PHILeft_2.X) / (ptMjRDNeg_PHILeft_2.Y - ptMjRDNeg_PHILeft.Y);
                else
                    bhorizontalShift = oBasePoint.X;
                if (ptLeftYLowerNeg.Y > by1)
                {
                    bHorizontalShift = ptBottomY.Y + (int)(2 * g_temp.MeasureString(sStrSjElPlNeg, fDefault).Height);
                    if (ptMjRDNeg_PHILeft_2.Y != oBasePoint.Y)
                        bhorizontalShift = ptMjRDNeg_PHILeft.X - (bHorizontalShift - ptMjRDNeg_PHILeft.Y) * (ptMjRDNeg_PHILeft.X - ptMjRDNeg_PHILeft_2.X) / (ptMjRDNeg_PHILeft_2.Y - ptMjRDNeg_PHILeft.Y);
                    else
                        bhorizontalShift = oBasePoint.X;
                }
                // Left-edge cut for the negative Sj,el,pl line.
                if (bhorizontalShift - 3 < m_nMargins_Left)
                {
                    int lyfareN;
                    if (oBasePoint.X != ptMjRDNeg_PHILeft_2.X)
                        lyfareN = ptMjRDNeg_PHILeft_2.Y - (oBasePoint.X - ptLeftX.X) * (ptMjRDNeg_PHILeft_2.Y - ptMjRDNeg_PHILeft.Y) / (ptMjRDNeg_PHILeft.X - ptMjRDNeg_PHILeft_2.X);
                    else
                        lyfareN = oBasePoint.Y;
                    if (lyfareN > 0)
                    {
                        bhorizontalShift = ptLeftX.X;
                        bHorizontalShift = lyfareN;
                    }
                    lxFar = true;
                }
                bhorizontalShift = Math.Abs(bhorizontalShift);
                // End points of the three stiffness lines on each side, as (x, y) from the values
                // computed above.
                Point pttY1 = new Point(tx2, tx1);
                Point ptTopY2 = new Point(ty2, ty1);

                Point ptlY1 = new Point(lx2, lx1);
                Point ptBottomY2 = new Point(by2, by1);
                Point ptTopHorizontalShiftShift = new Point(thorizontalShift, tHorizontalShift);
                Point ptLeftHorizontalShiftShift = new Point(bhorizontalShift, bHorizontalShift);

                // Solid dark gray: the Sj,ini line continues past the elastic corner, Sj runs from
                // the origin through the plastic corner and beyond, and Sj,el,pl continues past
                // the plastic corner.
                Pen oBlackDashedThinPen1 = new Pen(Color.DarkGray, m_nLineThickness);

                g_temp.DrawLine(oBlackDashedThinPen1, ptMjRD_PHIRight, pttY1);
                g_temp.DrawLine(oBlackDashedThinPen1, oBasePoint, ptMjRD_PHIRight_2);
                g_temp.DrawLine(oBlackDashedThinPen1, ptMjRD_PHIRight_2, ptTopY2);
                g_temp.DrawLine(oBlackDashedThinPen1, ptMjRD_PHIRight_2, ptTopHorizontalShiftShift);

                // Anchors that would make a label run past the right bitmap edge are pulled left,
                // after the lines are drawn. For example, X 480 with a 40 px label in a 506 px
                // bitmap gives 466.
                if (tx2 + (int)g_temp.MeasureString(sStrSjIniPos, fDefault).Width > m_nDimX)
                    tx2 = tx2 - (tx2 + (int)g_temp.MeasureString(sStrSjIniPos, fDefault).Width - m_nDimX);

                if (ty2 + (int)g_temp.MeasureString(sStrSjPos, fDefault).Width > m_nDimX)
                    ty2 = ty2 - (ty2 + (int)g_temp.MeasureString(sStrSjPos, fDefault).Width - m_nDimX);

                if (thorizontalShift + (int)g_temp.MeasureString(sStrSjElPlPos, fDefault).Width > m_nDimX)
                    thorizontalShift = thorizontalShift - (thorizontalShift + (int)g_temp.MeasureString(sStrSjElPlPos, fDefault).Width - m_nDimX);

                pttY1.X = tx2;
                ptTopY2.X = ty2;
                ptTopHorizontalShiftShift.X = thorizontalShift;

                // Only Sj and Sj,el,pl move up one line; Sj,ini stays, so the three labels
                // separate at the edge.
                if (bxFar)
                {
                    ptTopY2.Y = ptTopY2.Y - (int)g_temp.MeasureString(sStrSjPos, fDefault).Height;
                    ptTopHorizontalShiftShift.Y = ptTopHorizontalShiftShift.Y - (int)g_temp.MeasureString(sStrSjElPlPos, fDefault).Height;
                }

                // Labels start 1 px right of their anchors and are vertically centred on them.
                g_temp.DrawString(sStrSjIniPos, fDefault, oBlack, pttY1.X + 1, Math.Abs(pttY1.Y - (int)(g_temp.MeasureString(sStrSjIniPos, fDefault).Height / 2)));
                g_temp.DrawString(sStrSjPos, fDefault, oBlack, ptTopY2.X + 1, Math.Abs(ptTopY2.Y - (int)(g_temp.MeasureString(sStrSjPos, fDefault).Height / 2)));
                g_temp.DrawString(sStrSjElPlPos, fDefault, oBlack, thorizontalShift + 1, Math.Abs(ptTopHorizontalShiftShift.Y - (int)(g_temp.MeasureString(sStrSjElPlPos, fDefault).Height / 2)));

                // Negative stiffness lines, mirroring the positive ones into the lower left.
                g_temp.DrawLine(oBlackDashedThinPen1, ptMjRDNeg_PHILeft, ptlY1);
                g_temp.DrawLine(oBlackDashedThinPen1, oBasePoint, ptMjRDNeg_PHILeft_2);
                g_temp.DrawLine(oBlackDashedThinPen1, ptMjRDNeg_PHILeft_2, ptBottomY2);
                g_temp.DrawLine(oBlackDashedThinPen1, ptMjRDNeg_PHILeft_2, ptLeftHorizontalShiftShift);

                // ptLeftX.X - m_nMargins_Left is 0, so an anchor closer to the left edge than its
                // label width is moved right to exactly that width.
                if (lx2 - (int)g_temp.MeasureString(sStrSjIniNeg, fDefault).Width < ptLeftX.X - m_nMargins_Left)
                    lx2 = lx2 + (ptLeftX.X - m_nMargins_Left - lx2 + (int)g_temp.MeasureString(sStrSjIniNeg, fDefault).Width);

                if (by2 - (int)g_temp.MeasureString(sStrSjNeg, fDefault).Width < ptLeftX.X - m_nMargins_Left)
                    by2 = by2 + (ptLeftX.X - m_nMargins_Left - by2 + (int)g_temp.MeasureString(sStrSjNeg, fDefault).Width);

                if (bhorizontalShift - (int)g_temp.MeasureString(sStrSjElPlNeg, fDefault).Width < ptLeftX.X - m_nMargins_Left)
                    bhorizontalShift = bhorizontalShift + (ptLeftX.X - m_nMargins_Left - bhorizontalShift + (int)g_temp.MeasureString(sStrSjElPlNeg, fDefault).Width);

                ptlY1.X = lx2;
                ptBottomY2.X = by2;
                ptLeftHorizontalShiftShift.X = bhorizontalShift;
                // On the negative side the separated labels move down rather than up.
                if (lxFar)
                {
                    ptBottomY2.Y = ptBottomY2.Y + (int)g_temp.MeasureString(sStrSjNeg, fDefault).Height;
                    ptLeftHorizontalShiftShift.Y = ptLeftHorizontalShiftShift.Y + (int)g_temp.MeasureString(sStrSjElPlNeg, fDefault).Height;
                }

                // Negative labels end 1 px left of their anchors.
                g_temp.DrawString(sStrSjIniNeg, fDefault, oBlack, ptlY1.X - (int)g_temp.MeasureString(sStrSjIniNeg, fDefault).Width - 1, Math.Abs(ptlY1.Y - (int)(g_temp.MeasureString(sStrSjIniNeg, fDefault).Height / 2)));
                g_temp.DrawString(sStrSjNeg, fDefault, oBlack, ptBottomY2.X - (int)g_temp.MeasureString(sStrSjNeg, fDefault).Width - 1, Math.Abs(ptBottomY2.Y - (int)(g_temp.MeasureString(sStrSjNeg, fDefault).Height / 2)));
                g_temp.DrawString(sStrSjElPlNeg, fDefault, oBlack, ptLeftHorizontalShiftShift.X - (int)g_temp.MeasureString(sStrSjElPlNeg, fDefault).Width - 1, Math.Abs(ptLeftHorizontalShiftShift.Y - (int)(g_temp.MeasureString(sStrSjElPlNeg, fDefault).Height / 2)));

                // Red design curve: origin to elastic corner, to plastic corner, then a flat
                // plateau at MjRd out to the axis end; the negative curve mirrors it to the left
                // end.
                Pen RedN = new Pen(Color.Red, m_nLineThickness);

                g_temp.DrawLine(RedN, oBasePoint, ptMjRD_PHIRight);
                g_temp.DrawLine(RedN, ptMjRD_PHIRight, ptMjRD_PHIRight_2);
                g_temp.DrawLine(RedN, ptMjRD_PHIRight_2, new Point(ptRightX.X, ptLeftYLower.Y));

                g_temp.DrawLine(RedN, oBasePoint, ptMjRDNeg_PHILeft);
                g_temp.DrawLine(RedN, ptMjRDNeg_PHILeft, ptMjRDNeg_PHILeft_2);
                g_temp.DrawLine(RedN, ptMjRDNeg_PHILeft_2, new Point(ptLeftX.X, ptLeftYLowerNeg.Y));

                //Limit M,Ed
                int yMedPos;
                // The MEd line height is the plateau's pixel height scaled by |MEd| / MjRd, e.g.
                // 60 px × 150 / 300 = 30 px, so Y = 210. With MjRd zero it sits at the plateau
                // height.
                if (m_dMjRdPos != 0)
                    yMedPos = (int)((((oBasePoint.Y - ptLeftYLower.Y) * Math.Abs(m_dMEdPos)) / m_dMjRdPos));
                else
                    yMedPos = oBasePoint.Y - ptLeftYLower.Y;

                int yMedNeg;
                // Divides by m_dMjRdNeg as given, without Math.Abs, so the sign of that value
                // decides the side of the origin.
                if (m_dMjRdNeg != 0)
                    yMedNeg = (int)((((ptLeftYLowerNeg.Y - oBasePoint.Y) * Math.Abs(m_dMEdNeg)) / m_dMjRdNeg));
                else
                    yMedNeg = oBasePoint.Y + ptLeftYLowerNeg.Y;

                // Green lines run over the half of the X axis that belongs to each sign.
                Point BreakConditionPosA = new Point(oBasePoint.X, oBasePoint.Y - yMedPos);
                Point BreakConditionPosB = new Point(ptRightX.X, oBasePoint.Y - yMedPos);
                Point BreakConditionNegA = new Point(ptLeftX.X, oBasePoint.Y + yMedNeg);
                Point BreakConditionNegB = new Point(oBasePoint.X, oBasePoint.Y + yMedNeg);
                Pen LH = new Pen(Color.Lime, m_nLineThickness);
                g_temp.DrawLine(LH, BreakConditionPosA, BreakConditionPosB);
                // The positive MEd value sits above the right end of its line and the case name
                // below it, both right-aligned.
                g_temp.DrawString(sStrMEdPos, fDefault, oBlack, BreakConditionPosB.X + 2 - (int)g_temp.MeasureString(sStrMEdPos, fDefault).Width, BreakConditionPosB.Y - (int)g_temp.MeasureString(sStrMEdPos, fDefault).Height);
                g_temp.DrawString(sStrCasePos, fDefault, oBlack, BreakConditionPosB.X + 2 - (int)g_temp.MeasureString(sStrCasePos, fDefault).Width, BreakConditionPosB.Y + 4);
                g_temp.DrawLine(LH, BreakConditionNegA, BreakConditionNegB);
                // The negative MEd value sits below the left end of its line and the case name
                // above it.
                g_temp.DrawString(sStrMEdNeg, fDefault, oBlack, BreakConditionNegA.X - 2, BreakConditionNegA.Y);
                g_temp.DrawString(sStrCaseNeg, fDefault, oBlack, BreakConditionNegA.X - 2, BreakConditionNegA.Y - (int)g_temp.MeasureString(sStrCaseNeg, fDefault).Height - 4);

                //arrows
                Pen BlackS1 = new Pen(Color.Black, m_nLineThickness);
                // The axes are drawn last so they lie on top of the other lines; the arrow cap
                // lands at the end point, so at the right of the X axis and the top of the Y axis.
                AdjustableArrowCap oK1 = new AdjustableArrowCap(5, 5, false);
                BlackS1.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                BlackS1.CustomEndCap = oK1;
                g_temp.DrawLine(BlackS1, ptLeftX, ptRightX);
                g_temp.DrawLine(BlackS1, ptBottomY, ptTopY);
                //Save Something
                FileStream fs = File.Create(m_sOutputPath);
                // File.Create on the line above overwrites any existing file; the stream is closed
                // only after the graphics objects are disposed.
                Result.Save(fs, ImageFormat.Jpeg);//guardamos en fileStream de Arriba

                BlackS1.Dispose();
                oBlack.Dispose();
                oK1.Dispose();
                oRedDashedThinPen.Dispose();
                RedN.Dispose();
                oBlackDashedThinPen1.Dispose();

                g_temp.Dispose();
                Result.Dispose();
                fs.Close();
                return true;
            }
            catch (Exception)
            {
                // Every failure, whether from fonts, GDI+, file access or arithmetic, ends up here
                // with no detail kept.
                return false;
            }
        }

        /// <summary>
        /// Splits at '=' and keeps only the text before the first one, then appends '=' and the
        /// value in the formatter's Rotation format. A string with no '=' is kept whole, with '='
        /// and the value added to its end.
        /// </summary>
        private void eFormat(string toFormat, double m_dValue, out string resultedString)
        {
            String[] result = toFormat.Split('=');

            String eToRounded = GenericString.Format("{0:Rotation}", m_dValue);

            resultedString = result[0] + "=" + eToRounded;
        }

        #endregion
    }
}
