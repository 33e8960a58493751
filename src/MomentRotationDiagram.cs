/*
 * Draws a joint's moment–rotation diagram and saves it as a JPEG. The constructor stores the
 * resistance moment, the elastic and plastic rotations, the stiffnesses, the design moment and the
 * case name, and creates the output folder. DrawDiagram then measures every label on a throw-away
 * 1x1 bitmap and widens a 400x400 plot area by margins sized from those widths. On the real bitmap
 * it draws the trilinear curve, dashed projection lines, grey stiffness lines, the design-moment
 * line and finally the axes. The sign of MEd decides whether everything goes in the upper-right or
 * the lower-left quadrant. Each call adds the margins to the stored size, so a second call on one
 * instance starts from the enlarged canvas.
 */
using AstSTEELAUTOMATIONLib;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JointDesignUtils;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds the inputs of one diagram plus the canvas geometry, which the drawing method
    /// overwrites as it runs.
    /// </summary>
    internal class MomentRotationDiagram
    {
        #region DECLARATIONS
        /// <summary>
        /// Design resistance moment: the top plateau of the curve, with its first kink at two
        /// thirds of this value.
        /// </summary>
        private double m_dMjRd;
        /// <summary>
        /// Elastic rotation: the X of the kink at two thirds of MjRd.
        /// </summary>
        private double m_dPhiEl;
        /// <summary>
        /// Plastic rotation: the X where the curve reaches MjRd. Its magnitude picks the scaling of
        /// both rotations.
        /// </summary>
        private double m_dPhiPl;
        private double m_dSj;
        private double m_dSjIni;
        /// <summary>
        /// Not passed in: computed during drawing as the slope between the two kinks.
        /// </summary>
        private double m_dSjElPl;
        /// <summary>
        /// Design moment. A value above zero draws in the upper-right quadrant; zero or below draws
        /// in the lower-left one.
        /// </summary>
        private double m_dMEd;
        /// <summary>
        /// Full path of the JPEG, which File.Create overwrites if it exists.
        /// </summary>
        private string m_sOutputPath;

        /// <summary>
        /// Plot-area width before margins. After drawing it holds the full canvas width.
        /// </summary>
        private int m_nDimX;
        private int m_nDimY;
        private int m_nLineThickness;
        /// <summary>
        /// Fixed top and bottom margin, in pixels, around the vertical axis.
        /// </summary>
        private int m_nMargins;
        /// <summary>
        /// Replaced during drawing by the widest left-hand label width plus 1.
        /// </summary>
        private int m_nMargins_Left;
        /// <summary>
        /// Replaced during drawing by the width of the Φ title plus the Sj,el,pl label.
        /// </summary>
        private int m_nMargins_Right;

        private string m_sCaseName;

        private UnitFormattableString m_UnitFormattableString;
        #endregion
        #region PUBLIC INTERFACE
        /*************************************************************************************
          CONSTRUCTOR
         *************************************************************************************/
        public MomentRotationDiagram(JointDesignUtils.UnitsManager UM, string _sOutputPath, double _dMjRd, double _dPhiEl, double _dPhiPl, double _dSj, 
                                     double _dSjIni, double _dMEd, string _sCaseName)
        {
            // The constructor only stores values and creates the folder; no drawing happens until
            // DrawDiagram is called.
            m_sOutputPath = _sOutputPath;
            
            m_dMjRd = _dMjRd;
            m_dPhiEl = _dPhiEl;
            m_dPhiPl = _dPhiPl;
            m_dSj = _dSj;
            m_dSjIni = _dSjIni;
            m_dMEd = _dMEd;

            // Base plot area. The scale factors below are derived from these 400-pixel sizes.
            m_nDimX = 400;
            m_nDimY = 400;
            m_nMargins = 40;
            m_nMargins_Left = 40;
            m_nMargins_Right = 40;
            m_nLineThickness = 2;

            // Every label string goes through this unit-aware formatter, which also supplies the
            // units manager used to query the moment unit.
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_sCaseName = _sCaseName;

            // Removes the file name from the path to get its folder, e.g. "out/d.jpg" gives
            // "out/". Every occurrence of the name is removed, not only the last one. A bare file
            // name yields an empty string, which Directory.CreateDirectory rejects with an
            // exception that leaves the constructor.
            string _sOut = m_sOutputPath.Replace(Path.GetFileName(m_sOutputPath), "");


            #region DIRECTORY CREATION
            // Creating the folder here lets File.Create in the drawing method succeed for a new
            // folder.
            if(!Directory.Exists(_sOut))
            {
                Directory.CreateDirectory(_sOut);
            }
            #endregion
        }

        /// <summary>
        /// Returns true once the JPEG is written, and false if any exception is raised while
        /// drawing or saving.
        /// </summary>
        public bool DrawDiagram()
        {
            #region DIAGRAM
            return DiagramDrawing();
            #endregion
        }

        #endregion
        #region PRIVATE INTERFACE

        #region FORMAT STRING
        /// <summary>
        /// Shorthand for the single formatter built in the constructor.
        /// </summary>
        private UnitFormattableString  GenericString
        {
            get { return m_UnitFormattableString; }
        }
        #endregion

        #region CREATION OF THE 'MOMENT ROTATION' DIAGRAM
        /*************************************************************************************
          DRAW CHARACTERISTIC CURVE OF THE JOINT
         *************************************************************************************/
        private bool DiagramDrawing()
        {
            // Any exception anywhere in the drawing or file writing is caught below and turned
            // into a false result.
            try
            {
                // The normal 8-point font is for value labels; the bold 9-point font is for axis
                // titles.
                Font oFontFamilyN = new("Arial", 8);
                Font oFontFamilyB = new("Arial", 9, FontStyle.Bold);

                // A scratch surface used only for measuring text, because the canvas size depends
                // on those measurements. It is reassigned to the real bitmap further down.
                Graphics g = Graphics.FromImage(new Bitmap(1, 1));
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                // Keeps the 400-pixel base sizes before the fields are enlarged. They feed the
                // scale factors and the right-edge limit checks.
                int _nDimX = m_nDimX;
                int _nDimY = m_nDimY;

                //Unit managers
                IUnit oUnit = (IUnit)new DSCROOTSCOMLib.Unit();
                //Diagram prompts
                m_UnitFormattableString.UnitsManager.ASUnitsManager.getUnitOfMoment(oUnit);
                // oUnit was filled with the moment unit just above. Its symbol is kept only in the
                // axis title and is cut from each value label below.
                string _sM = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_M"], oUnit.getSymbol());
                string _sMjRD = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRd);
                _sMjRD = _sMjRD.Replace(oUnit.getSymbol(), "");
                // Formatted from the same MjRd value as the positive label, under a separate
                // prompt, for use in the negative quadrant.
                string _sMjIniInv = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjIniInv"], m_dMjRd);
                _sMjIniInv = _sMjIniInv.Replace(oUnit.getSymbol(), "");
                // Two thirds of MjRd is the moment at the elastic kink of the curve.
                string _sMjRD2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD2"], 2 / 3.0 * m_dMjRd);
                _sMjRD2 = _sMjRD2.Replace(oUnit.getSymbol(), "");
                string _sMjIniInv2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjIniInv2"], 2 / 3.0 * m_dMjRd);
                _sMjIniInv2 = _sMjIniInv2.Replace(oUnit.getSymbol(), "");
                string _sPHI = Prompts.Instance["JMomentRotationDiagram_PHI"];
                // The prompts carry a literal PHI placeholder, which is swapped for the Greek
                // letter.
                _sPHI = _sPHI.Replace("PHI", "Φ");
                string _sPHI_jPl = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPl);
                _sPHI_jPl = _sPHI_jPl.Replace("PHI", "Φ");
                // Rebuilds the label as the text before '=' plus the value in rotation format; see
                // eFormat.
                eFormat(_sPHI_jPl, (double)m_dPhiPl, out _sPHI_jPl);

                // The slope from (PhiEl, 2/3 MjRd) to (PhiPl, MjRd). For example, MjRd 300 with
                // PhiEl 0.01 and PhiPl 0.03 gives 100 / 0.02 = 5000. Equal rotations would divide
                // by zero, so 0 is used instead.
                if (m_dPhiPl!=m_dPhiEl)
                    m_dSjElPl = m_dMjRd/3.0 / (m_dPhiPl - m_dPhiEl);
                else m_dSjElPl = 0;
               
                string _sPHI_jEl = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiEl);
                _sPHI_jEl = _sPHI_jEl.Replace("PHI", "Φ");

                eFormat(_sPHI_jEl, (double)m_dPhiEl, out _sPHI_jEl);

                string _sSj = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Sj"], m_dSj);
                string _sSjIni = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIni);
                string _sSjElPl = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPl);
                string _sMEd = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"],m_dMEd);

                string _sCase = m_sCaseName;

                // The widths decide the margins. They are measured before the canvas exists, which
                // is why the scratch surface is needed.
                double width_M = g.MeasureString(_sM, oFontFamilyB).Width;
                double width_MjRD = g.MeasureString(_sMjRD, oFontFamilyN).Width;
                double width_MjRD2 = g.MeasureString(_sMjRD2, oFontFamilyN).Width;
                double width_PHI = g.MeasureString(_sPHI, oFontFamilyB).Width;
                double width_Sj = g.MeasureString(_sSj, oFontFamilyN).Width;
                double width_PHI_jEl = g.MeasureString(_sPHI_jEl, oFontFamilyN).Width;
                double width_PHI_jPl = g.MeasureString(_sPHI_jPl, oFontFamilyN).Width;
                double width_Sj_jIni = g.MeasureString(_sSjIni, oFontFamilyB).Width;
                double width_Sj_jElPl = g.MeasureString(_sSjElPl, oFontFamilyB).Width;

                // The left margin has to fit the moment labels and the M title drawn left of the
                // vertical axis.
                m_nMargins_Left = (int)(Math.Max(width_M, Math.Max(width_MjRD, width_MjRD2))) + 1;
                m_nMargins_Right = (int)width_PHI + (int)width_Sj_jElPl;

                // The canvas becomes 400 plus both margins wide and 400 plus 80 high, e.g. 400 +
                // 60 + 90 = 550 by 480.
                m_nDimX = m_nDimX + m_nMargins_Left + m_nMargins_Right;
                m_nDimY = m_nDimY + 2 * m_nMargins;

                Bitmap image_b = new Bitmap(m_nDimX, m_nDimY);
                g = Graphics.FromImage(image_b);
                g.Clear(Color.White);

                // The origin sits in the horizontal middle of the plot area and the vertical
                // middle of the canvas. With margins 60 and 90 on a 550x480 canvas it lands at
                // (260, 240).
                Point startO = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nDimY / 2); //origin of the refference system;
                // The four points are the axis ends: left and right at the margins, top and bottom
                // 40 pixels inside the canvas edge.
                Point start_PHInul = new Point(m_nMargins_Left, m_nDimY / 2);
                Point end_M = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nMargins);
                Point end_PHI = new Point(m_nDimX - m_nMargins_Right, m_nDimY / 2);
                Point start_MNeg = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nDimY - m_nMargins);

                // adjusting the ow range for M axes
                double _raportX = _nDimX / 200;
                // Both ratios use integer division of 400 by 200, so each is 2.0 pixels per scaled
                // unit.
                double _raportY = _nDimY / 200;

                // The moment is truncated and rescaled by a power of ten chosen from MjRd alone,
                // and the same divisor is applied to the two-thirds value. For example, MjRd 250
                // gives 25 and 166 / 10 = 16, which plot 50 and 32 pixels above the origin. Values
                // 10 to 99 are left unchanged.
                int _M = (int)m_dMjRd;
                int _M2M = (int)(2.0 / 3.0 * m_dMjRd);
                if (_M > 9999)
                {
                    _M = _M / 1000;
                    _M2M = _M2M / 1000;
                }
                else if (_M > 999)
                {
                    _M = _M / 100;
                    _M2M = _M2M / 100;
                }
                else if (_M > 99)
                {
                    _M = _M / 10;
                    _M2M = _M2M / 10;
                }
                else if (_M >= 0 && _M < 10)
                {
                    _M = _M * 10;
                    _M2M = _M2M * 10;
                }
                // The startPos points lie above the origin and the startNeg points mirror the same
                // distances below it.
                Point startPos_M = new Point(startO.X, (int)Math.Abs(startO.Y - _M * _raportY));
                Point startPos_M2M = new Point(startO.X, (int)Math.Abs(startO.Y - _M2M * _raportY));
                Point startNeg_M = new Point(startO.X, (int)Math.Abs(startO.Y + _M * _raportY));
                Point startNeg_M2M = new Point(startO.X, (int)Math.Abs(startO.Y + _M2M * _raportY));

                Brush bBlack = new SolidBrush(Color.Black);
                
                // Only one quadrant is labelled, chosen by the sign of MEd.
                if (m_dMEd > 0)
                {
                    // If the scaled moment is 0, the tick falls on the origin, so the label is
                    // moved three text heights away from the axis instead of being centred on it.
                    if(startPos_M.Y != startO.Y)
                        g.DrawString(_sMjRD, oFontFamilyN, bBlack, startO.X - (int)width_MjRD - 5, Math.Abs(startPos_M.Y-g.MeasureString(_sMjRD, oFontFamilyN).Height/2));
                    else
                        g.DrawString(_sMjRD, oFontFamilyN, bBlack, startO.X - (int)width_MjRD - 5, Math.Abs(startPos_M.Y - g.MeasureString(_sMjRD, oFontFamilyN).Height * 3));
                    if(startPos_M2M.Y != startO.Y)
                        g.DrawString(_sMjRD2, oFontFamilyN, bBlack, startO.X - (int)width_MjRD2 - 5, Math.Abs(startPos_M2M.Y - g.MeasureString(_sMjRD2, oFontFamilyN).Height / 2));
                    else
                        g.DrawString(_sMjRD2, oFontFamilyN, bBlack, startO.X - (int)width_MjRD2 - 5, Math.Abs(startPos_M2M.Y + g.MeasureString(_sMjRD2, oFontFamilyN).Height * 3));
                }
                else
                {
                    if(startNeg_M.Y != startO.Y)
                        g.DrawString(_sMjIniInv, oFontFamilyN, bBlack, startO.X + 5, Math.Abs(startNeg_M.Y - g.MeasureString(_sMjIniInv, oFontFamilyN).Height / 2));
                    else
                        g.DrawString(_sMjIniInv, oFontFamilyN, bBlack, startO.X + 5, Math.Abs(startNeg_M.Y - g.MeasureString(_sMjIniInv, oFontFamilyN).Height * 3));
                    if(startNeg_M2M.Y != startO.Y)
                        g.DrawString(_sMjIniInv2, oFontFamilyN, bBlack, startO.X + 5, Math.Abs(startNeg_M2M.Y - g.MeasureString(_sMjIniInv2, oFontFamilyN).Height / 2));
                    else
                        g.DrawString(_sMjIniInv2, oFontFamilyN, bBlack, startO.X + 5, Math.Abs(startNeg_M2M.Y + g.MeasureString(_sMjIniInv2, oFontFamilyN).Height * 3));
                }

                // The M title is centred on the top axis tip unless the moment labels reach into
                // that spot. In that case it is lifted to sit wholly above the tip.
                if(Math.Max(startPos_M.Y-(int)g.MeasureString(_sMjRD, oFontFamilyN).Height/2,startPos_M2M.Y - (int)g.MeasureString(_sMjRD2, oFontFamilyN).Height / 2) < m_nMargins - g.MeasureString(_sM, oFontFamilyB).Height / 2.0)
                    g.DrawString(_sM, oFontFamilyB, bBlack, startO.X - (int)width_M - 5, Math.Abs(m_nMargins- g.MeasureString(_sM, oFontFamilyB).Height / 2));
                else
                    g.DrawString(_sM, oFontFamilyB, bBlack, startO.X - (int)width_M - 5, Math.Abs(m_nMargins - g.MeasureString(_sM, oFontFamilyB).Height - 2));

                // Rotations are multiplied by 10000, truncated and rescaled by a power of ten
                // chosen from the plastic value. For example, 0.01 and 0.03 become 100 and 300,
                // then 10 and 30, which plot 20 and 60 pixels from the origin.
                int _PHI_jEl = (int)(m_dPhiEl * 10000);
                int _PHI_jPl = (int)(m_dPhiPl * 10000);

                if (_PHI_jPl > 9999)
                {
                    _PHI_jPl = _PHI_jPl / 1000;
                    _PHI_jEl = _PHI_jEl / 1000;
                }
                else
                if (_PHI_jPl > 999)
                {
                    _PHI_jPl = _PHI_jPl / 100;
                    _PHI_jEl = _PHI_jEl / 100;
                }
                else
                if (_PHI_jPl > 99)
                {
                    _PHI_jPl= _PHI_jPl / 10;
                    _PHI_jEl = _PHI_jEl / 10;
                }
                else
                if (_PHI_jPl>= 0 && _PHI_jPl<10)
                {
                    _PHI_jPl = _PHI_jPl * 10;
                    _PHI_jEl = _PHI_jEl * 10;
                }
                // Positive when the elastic label is wider than the gap between the two rotation
                // ticks. This offset only feeds the overlap test for the Φ title.
                int _PHI_jEl_pos = (int)(g.MeasureString(_sPHI_jEl, oFontFamilyN).Width - (_raportX * _PHI_jPl - _raportX * _PHI_jEl));
                int _PHI_jPl_pos = 8;
                if(_PHI_jEl_pos < 0)
                {
                    _PHI_jEl_pos = 8;
                }
                else
                {
                    _PHI_jEl_pos = _PHI_jEl_pos + 8;
                    _PHI_jPl_pos = 8;
                }
                Point startPos_PHI_jEl = new Point((int)Math.Abs(startO.X + _raportX * _PHI_jEl), startO.Y);
                Point startPos_PHI_jPl= new Point((int)Math.Abs(startO.X + _raportX * _PHI_jPl), startO.Y);
                Point startNeg_PHI_jEl = new Point((int)Math.Abs(startO.X - _raportX * _PHI_jEl), startO.Y);
                Point startNeg_PHI_jPl = new Point((int)Math.Abs(startO.X - _raportX * _PHI_jPl), startO.Y);

                if (m_dMEd>0)
                {
                    // In the positive case the two rotation labels go on separate rows below the
                    // axis, so close ticks do not make them overprint.
                    g.DrawString(_sPHI_jEl, oFontFamilyN, bBlack, startPos_PHI_jEl.X, startO.Y + 4);
                    g.DrawString(_sPHI_jPl, oFontFamilyN, bBlack, startPos_PHI_jPl.X, startO.Y + 4 + (int)g.MeasureString(_sPHI_jEl, oFontFamilyN).Height);
                }
                else
                {
                    // In the negative case the labels end at their ticks and are stacked above the
                    // horizontal axis.
                    g.DrawString(_sPHI_jEl, oFontFamilyN, bBlack, startNeg_PHI_jEl.X- (int)width_PHI_jEl + 4, startO.Y -(int)g.MeasureString(_sPHI_jEl, oFontFamilyN).Height - 4);
                    g.DrawString(_sPHI_jPl, oFontFamilyN, bBlack, startNeg_PHI_jPl.X- (int)width_PHI_jPl+4, startO.Y -(int)g.MeasureString(_sPHI_jPl, oFontFamilyN).Height-4-(int)g.MeasureString(_sPHI_jEl, oFontFamilyN).Height);
                }
                // The Φ title sits at the right axis end and drops one text height when the
                // rotation labels would run into it.
                if(Math.Max(startPos_PHI_jEl.X-_PHI_jEl_pos+ (int)g.MeasureString(_sPHI_jEl, oFontFamilyN).Width,startPos_PHI_jEl.X- _PHI_jPl_pos+ (int)g.MeasureString(_sPHI_jPl, oFontFamilyN).Width)<m_nDimX - m_nMargins_Right)
                    g.DrawString(_sPHI, oFontFamilyB, bBlack, m_nDimX - m_nMargins_Right, startO.Y + 4);
                else
                    g.DrawString(_sPHI, oFontFamilyB, bBlack, m_nDimX - m_nMargins_Right, startO.Y + 4+g.MeasureString(_sPHI, oFontFamilyB).Height);
                
                // Symmetric points
                Point startPos_M2jRDsym_jEl = new Point(startPos_PHI_jEl.X, startPos_M2M.Y);
                // The two corners of the curve: (PhiEl, 2/3 MjRd) and (PhiPl, MjRd), with the
                // startNeg pair as their mirror images.
                Point startPos_MjRDsym_jPl = new Point(startPos_PHI_jPl.X, startPos_M.Y);

                Point startNeg_M2jRDsym_jEl = new Point(startNeg_PHI_jEl.X, startNeg_M2M.Y);
                Point startNeg_MjRDsym_jPl = new Point(startNeg_PHI_jPl.X, startNeg_M.Y);

                Pen pThinBlack = new Pen(Color.Black, m_nLineThickness);
                pThinBlack.DashStyle = DashStyle.Dash;
                // Dashed lines project each corner onto both axes.
                if (m_dMEd > 0)
                {
                    g.DrawLine(pThinBlack, startPos_PHI_jEl, startPos_M2jRDsym_jEl);
                    g.DrawLine(pThinBlack, startPos_M2M, startPos_M2jRDsym_jEl);

                    g.DrawLine(pThinBlack, startPos_PHI_jPl, startPos_MjRDsym_jPl);
                    g.DrawLine(pThinBlack, startPos_M, startPos_MjRDsym_jPl);
                }
                else
                {
                    g.DrawLine(pThinBlack, startNeg_PHI_jEl, startNeg_M2jRDsym_jEl);
                    g.DrawLine(pThinBlack, startNeg_M2M, startNeg_M2jRDsym_jEl);

                    g.DrawLine(pThinBlack, startNeg_PHI_jPl, startNeg_MjRDsym_jPl);
                    g.DrawLine(pThinBlack, startNeg_M, startNeg_MjRDsym_jPl);
                }

                // beyond the limit of the space
                bool bBeyondTheLimit = false;
                // The flags are set when a stiffness label is pulled back to the plot edge. The
                // labels are then shifted vertically so they do not stack on one another.
                bool bBeyondTheLimit_neg = false;
                // Sj,ini
                int _posY3_2Mrd = end_M.Y;
                // The Sj,ini line is extended to the height of the top axis tip, or 10 pixels
                // higher when that would be within 10 pixels of the MjRd level.
                if (Math.Abs(_posY3_2Mrd - startPos_MjRDsym_jPl.Y) < 10) _posY3_2Mrd = _posY3_2Mrd - 10;
                int _SjIniPosX;
                // X on the line through the origin and the elastic corner at the target Y, in
                // integer arithmetic. With origin (260, 240), corner (280, 208) and Y 40, this is
                // 260 + (-200 * 20) / (-32) = 385. A corner at origin height would divide by zero,
                // so the origin X is used.
                if (startPos_M2jRDsym_jEl.Y!=startO.Y)
                   _SjIniPosX = startO.X + (_posY3_2Mrd - startO.Y) * (startPos_M2jRDsym_jEl.X - startO.X) / (startPos_M2jRDsym_jEl.Y - startO.Y);
                else
                    _SjIniPosX = startO.X;

                // Same construction mirrored to the bottom axis tip for the negative quadrant.
                int _negY3_2Mrd = start_MNeg.Y;
                if (Math.Abs(_negY3_2Mrd - startNeg_MjRDsym_jPl.Y) < 10) _negY3_2Mrd = _negY3_2Mrd + 10;
                int _SjIniPosX_neg;
                if(startNeg_M2jRDsym_jEl.Y != startO.Y)
                   _SjIniPosX_neg = startO.X + (_negY3_2Mrd - startO.Y) * (startNeg_M2jRDsym_jEl.X - startO.X) / (startNeg_M2jRDsym_jEl.Y - startO.Y);
                else
                    _SjIniPosX_neg = startO.X;


                // Sj
                int _posY3M = end_M.Y + (int)(2 * g.MeasureString(_sSj, oFontFamilyN).Height);
                // The Sj label sits on the secant from the origin through the plastic corner, two
                // text heights below the top tip.
                int _SjPosX;
                if (startPos_MjRDsym_jPl.Y != startO.Y)
                    _SjPosX = startO.X + (_posY3M - startO.Y) * (startPos_MjRDsym_jPl.X - startO.X) / (startPos_MjRDsym_jPl.Y - startO.Y);
                else
                    _SjPosX = startO.X;

                // When the MjRd level is above that target, the target moves two text heights
                // above the tip so the point stays on the outer part of the line.
                if (startPos_M.Y < _posY3M)
                {
                    _posY3M = end_M.Y- (int)(2 * g.MeasureString(_sSj, oFontFamilyN).Height);
                    if (startPos_MjRDsym_jPl.Y != startO.Y)
                        _SjPosX = startO.X + (_posY3M - startO.Y) * (startPos_MjRDsym_jPl.X - startO.X) / (startPos_MjRDsym_jPl.Y - startO.Y);
                    else
                        _SjPosX = startO.X;
                }

                // Past the right plot edge (left margin + 400, equal to end_PHI.X), the point is
                // moved to where the line crosses that edge, if the crossing Y is positive.
                if (_SjPosX + 3 > (m_nMargins_Left + _nDimX))
                {
                    int _PosYMargin;
                    if (startPos_MjRDsym_jPl.X != startO.X)
                        _PosYMargin = startO.Y + (end_PHI.X - startO.X) * (startPos_MjRDsym_jPl.Y - startO.Y) / (startPos_MjRDsym_jPl.X - startO.X);
                    else
                        _PosYMargin = startO.Y;
                    if (_PosYMargin > 0)
                    {
                        _SjPosX = end_PHI.X;
                        _posY3M = _PosYMargin;
                    }
                    bBeyondTheLimit = true; // to vertically arrange the labels
                }
                // The same right-edge pull-back for the Sj,ini point, using the line through the
                // elastic corner.
                if (_SjIniPosX + 3 > (m_nMargins_Left + _nDimX))
                {
                    int _PosYMargin;
                    if (startPos_M2jRDsym_jEl.X != startO.X)
                        _PosYMargin = startO.Y + (end_PHI.X - startO.X) * (startPos_M2jRDsym_jEl.Y - startO.Y) / (startPos_M2jRDsym_jEl.X - startO.X);
                    else
                        _PosYMargin = startO.Y;
                    if (_PosYMargin > 0)
                    {
                        _SjIniPosX = end_PHI.X;
                        _posY3_2Mrd = _PosYMargin;
                    }
                    bBeyondTheLimit = true; // to vertically arrange the labels
                }

                // After the pull-backs, negative X values are mirrored to positive ones.
                _SjIniPosX = Math.Abs(_SjIniPosX);
                _SjPosX = Math.Abs(_SjPosX);

                // Negative-quadrant Sj target: two text heights above the bottom tip, on the
                // mirrored secant.
                int _negY3M = start_MNeg.Y- (int)(2 * g.MeasureString(_sSj, oFontFamilyN).Height);
                int _SjPosX_neg;
                if (startNeg_MjRDsym_jPl.Y != startO.Y)
                    _SjPosX_neg = startO.X - (_negY3M - startO.Y) * (startO.X - startNeg_MjRDsym_jPl.X) / (startNeg_MjRDsym_jPl.Y - startO.Y);
                else
                    _SjPosX_neg = startO.X;

                // Mirror of the check above: the target moves beyond the bottom tip when the −MjRd
                // level is lower than it.
                if (startNeg_M.Y > _negY3M)
                {
                    _negY3M = start_MNeg.Y + (int)(2 * g.MeasureString(_sSj, oFontFamilyN).Height);
                    if (startNeg_MjRDsym_jPl.Y != startO.Y)
                        _SjPosX_neg = startO.X - (_negY3M - startO.Y) * (startO.X - startNeg_MjRDsym_jPl.X) / (startNeg_MjRDsym_jPl.Y - startO.Y);
                    else
                        _SjPosX_neg = startO.X;
                }
                // Past the left plot edge, the point is moved to where the line meets the left
                // axis end, mirroring the right-edge rule.
                if (_SjPosX_neg - 3 < m_nMargins_Left)
                {
                    int _PosYMargin_neg;
                    if (startO.X != startNeg_MjRDsym_jPl.X)
                        _PosYMargin_neg = startO.Y + (startO.X - start_PHInul.X) * (startNeg_MjRDsym_jPl.Y - startO.Y) / (startO.X - startNeg_MjRDsym_jPl.X);
                    else
                        _PosYMargin_neg = startO.Y;

                    if (_PosYMargin_neg > 0)
                    {
                        _SjPosX_neg = start_PHInul.X;
                        _negY3M = _PosYMargin_neg;
                    }
                    bBeyondTheLimit_neg = true;
                }
                // The same left-edge pull-back for the negative Sj,ini point.
                if (_SjIniPosX_neg - 3 < m_nMargins_Left)
                {
                    int _PosYMargin_neg;
                    if (startO.X != startNeg_MjRDsym_jPl.X)
                        _PosYMargin_neg = startO.Y + (startO.X - start_PHInul.X) * (startNeg_M2jRDsym_jEl.Y - startO.Y) / (startO.X - startNeg_M2jRDsym_jEl.X);
                    else
                        _PosYMargin_neg = startO.Y;

                    if (_PosYMargin_neg > 0)
                    {
                        _SjIniPosX_neg = start_PHInul.X;
                        _negY3_2Mrd = _PosYMargin_neg;
                    }
                    bBeyondTheLimit_neg = true;
                }
                _SjIniPosX_neg = Math.Abs(_SjIniPosX_neg);
                _SjPosX_neg = Math.Abs(_SjPosX_neg);
                // Sj,el,pl
                int _posY3_jElPl = _posY3M + (int)(2 * g.MeasureString(_sSjElPl, oFontFamilyN).Height);
                // The Sj,el,pl label sits on the line through both corners, two text heights below
                // the Sj target.
                int _SjElPosX;
                if (startPos_MjRDsym_jPl.Y != startO.Y)
                {
                    // Two-point interpolation between the elastic and plastic corners at the
                    // chosen Y.
                    _SjElPosX = startPos_M2jRDsym_jEl.X + (_posY3_jElPl - startPos_M2jRDsym_jEl.Y) * (startPos_MjRDsym_jPl.X - startPos_M2jRDsym_jEl.X) / (startPos_MjRDsym_jPl.Y - startPos_M2jRDsym_jEl.Y);
                }
                else
                    _SjElPosX = startO.X;

                // If the MjRd level is above that Y, the target is moved above the Sj target
                // instead.
                if (startPos_M.Y < _posY3_jElPl)
                {
                    _posY3_jElPl = _posY3M - (int)(2 * g.MeasureString(_sSj, oFontFamilyN).Height);
                    if (startPos_MjRDsym_jPl.Y != startO.Y)
                        _SjElPosX = startPos_M2jRDsym_jEl.X + (_posY3_jElPl - startPos_M2jRDsym_jEl.Y) * (startPos_MjRDsym_jPl.X - startPos_M2jRDsym_jEl.X) / (startPos_MjRDsym_jPl.Y - startPos_M2jRDsym_jEl.Y);
                    else
                        _SjElPosX = startO.X;
                }
                // Past the right edge, the point is pulled back to end_PHI as for the other
                // labels, and the stacking flag is set.
                if (_SjElPosX + 3 > (m_nMargins_Left + _nDimX))
                {
                    int _PosYMargin;
                    if (startPos_MjRDsym_jPl.X != startO.X)
                        _PosYMargin = startPos_MjRDsym_jPl.Y + (end_PHI.X - startPos_PHI_jEl.X) * (startPos_MjRDsym_jPl.Y - startPos_M2jRDsym_jEl.Y) / (startPos_MjRDsym_jPl.X - startPos_PHI_jEl.X);
                    else
                        _PosYMargin = startO.Y;

                    if (_PosYMargin > 0)
                    {
                        _SjElPosX = end_PHI.X;
                        _posY3_jElPl = _PosYMargin;
                    }
                    bBeyondTheLimit = true;
                }

                // Mirrors a negative X to a positive one, as for the other label points.
                _SjElPosX = Math.Abs(_SjElPosX);

                // Negative-quadrant Sj,el,pl target: two text heights above the negative Sj
                // target.
                int _negY3_jElPl = _negY3M - (int)(2 * g.MeasureString(_sSjElPl, oFontFamilyN).Height);
                int _SjElPosX_neg;
                if (startNeg_MjRDsym_jPl.Y != startO.Y)
                    _SjElPosX_neg = startNeg_M2jRDsym_jEl.X - (_negY3_jElPl - startNeg_M2jRDsym_jEl.Y) * (startNeg_M2jRDsym_jEl.X - startNeg_MjRDsym_jPl.X) / (startNeg_MjRDsym_jPl.Y - startNeg_M2jRDsym_jEl.Y);
                else
                    _SjElPosX_neg = startO.X;


                if (startNeg_M.Y > _negY3M)
                {
                    _negY3_jElPl = start_MNeg.Y + (int)(2 * g.MeasureString(_sSjElPl, oFontFamilyN).Height);
                    if (startNeg_MjRDsym_jPl.Y != startO.Y)
                        _SjElPosX_neg = startNeg_M2jRDsym_jEl.X - (_negY3_jElPl - startNeg_M2jRDsym_jEl.Y) * (startNeg_M2jRDsym_jEl.X - startNeg_MjRDsym_jPl.X) / (startNeg_MjRDsym_jPl.Y - startNeg_M2jRDsym_jEl.Y);
                    else
                        _SjElPosX_neg = startO.X;
                }

                // Left-edge pull-back for the negative Sj,el,pl point.
                if (_SjElPosX_neg - 3 < m_nMargins_Left)
                {
                    int _PosYMargin_neg;
                    if (startO.X != startNeg_MjRDsym_jPl.X)
                        _PosYMargin_neg = startPos_MjRDsym_jPl.Y - (startO.X - start_PHInul.X) * (startNeg_MjRDsym_jPl.Y - startNeg_M2jRDsym_jEl.Y) / (startNeg_M2jRDsym_jEl.X - startNeg_MjRDsym_jPl.X);
                    else
                        _PosYMargin_neg = startO.Y;

                    if (_PosYMargin_neg > 0)
                    {
                        _SjElPosX_neg = start_PHInul.X;
                        _negY3_jElPl = _PosYMargin_neg;
                    }
                    bBeyondTheLimit_neg = true;
                }
                // Mirrors a negative X to a positive one, as for the other label points.
                _SjElPosX_neg = Math.Abs(_SjElPosX_neg);

                #region CORRECTION FOR POSITIVE AREA

                // These points are both the ends of the grey stiffness lines and the anchors of
                // their labels.
                Point startPos_SjIniPosX_M = new Point(_SjIniPosX, _posY3_2Mrd);
                Point startPos_SjPosX_M = new Point(_SjPosX, _posY3M);
                Point startNeg_SjIniPosX_M = new Point(_SjIniPosX_neg, _negY3_2Mrd);
                Point startNeg_SjPosX_M = new Point(_SjPosX_neg, _negY3M);
                Point startPos_SjElPosX_jElPl = new Point(_SjElPosX, _posY3_jElPl);
                Point startNeg_SjElPosX_jElPl = new Point(_SjElPosX_neg, _negY3_jElPl);
               
                // Grey marks the stiffness reference lines, keeping them distinct from the red
                // curve.
                Pen pThinGray = new Pen(Color.DarkGray, m_nLineThickness);

                // Sj,ini continues from the elastic corner, because the part from the origin is
                // covered by the red curve. Sj runs from the origin through the plastic corner,
                // and Sj,el,pl extends beyond the plastic corner.
                if (m_dMEd>0)
                {
                    g.DrawLine(pThinGray, startPos_M2jRDsym_jEl, startPos_SjIniPosX_M); //Sj,ini
                    g.DrawLine(pThinGray, startO, startPos_MjRDsym_jPl);
                    g.DrawLine(pThinGray, startPos_MjRDsym_jPl, startPos_SjPosX_M);            //Sj
                    g.DrawLine(pThinGray, startPos_MjRDsym_jPl, startPos_SjElPosX_jElPl); //Sj,el,pl

                    // text correction

                    int __SjPosX = _SjPosX + (int)g.MeasureString(_sSj, oFontFamilyN).Width;
                    // If a label would pass the canvas right edge (end_PHI plus the right margin),
                    // its anchor shifts left by the overflow. For example, x 530 with width 60 on
                    // a 550-wide canvas moves to 490. The grey lines are already drawn, so only
                    // the text moves.
                    int __SjIniPosX = _SjIniPosX + (int)g.MeasureString(_sSjIni, oFontFamilyN).Width;
                    int __SjElPosX = _SjElPosX + (int)g.MeasureString(_sSjElPl, oFontFamilyN).Width;

                    int __endPHI = end_PHI.X + (int)m_nMargins_Right;
                    if (__SjPosX > __endPHI)
                    {
                        _SjPosX = _SjPosX - (__SjPosX - __endPHI);
                    }
                    if (__SjIniPosX > __endPHI)
                    {
                        _SjIniPosX = _SjIniPosX - (__SjIniPosX - __endPHI);
                    }
                    if (__SjElPosX > __endPHI)
                    {
                        _SjElPosX = _SjElPosX - (__SjElPosX - __endPHI);
                    }

                    startPos_SjPosX_M.X = _SjPosX;
                    startPos_SjIniPosX_M.X = _SjIniPosX;
                    startPos_SjElPosX_jElPl.X = _SjElPosX;

                    // When a point was pulled back to the edge, the Sj and Sj,el,pl labels are
                    // raised one text height so they separate from the Sj,ini label.
                    if (bBeyondTheLimit)
                    {
                        startPos_SjPosX_M.Y = startPos_SjPosX_M.Y - (int)g.MeasureString(_sSj, oFontFamilyN).Height;
                        startPos_SjElPosX_jElPl.Y = startPos_SjElPosX_jElPl.Y - (int)g.MeasureString(_sSjElPl, oFontFamilyN).Height;
                    }

                    // Labels are drawn one pixel right of the anchor and vertically centred on it.
                    g.DrawString(_sSj, oFontFamilyN, bBlack, startPos_SjPosX_M.X + 1, Math.Abs(startPos_SjPosX_M.Y - (int)(g.MeasureString(_sSj, oFontFamilyN).Height / 2)));
                    g.DrawString(_sSjIni, oFontFamilyN, bBlack, startPos_SjIniPosX_M.X + 1, Math.Abs(startPos_SjIniPosX_M.Y - (int)(g.MeasureString(_sSjIni, oFontFamilyN).Height / 2)));
                    g.DrawString(_sSjElPl, oFontFamilyN, bBlack, startPos_SjElPosX_jElPl.X + 1, Math.Abs(startPos_SjElPosX_jElPl.Y - (int)(g.MeasureString(_sSjElPl, oFontFamilyN).Height / 2)));
                }
                else
                {
                    // Mirror of the positive branch: the same three grey lines are drawn toward
                    // the lower left.
                    g.DrawLine(pThinGray, startNeg_M2jRDsym_jEl, startNeg_SjIniPosX_M);  //Sj,ini
                    g.DrawLine(pThinGray, startO, startNeg_MjRDsym_jPl);
                    g.DrawLine(pThinGray, startNeg_MjRDsym_jPl, startNeg_SjPosX_M);            //Sj
                    g.DrawLine(pThinGray, startNeg_MjRDsym_jPl, startNeg_SjElPosX_jElPl); //Sj,el,pl

                    // text correction

                    int __SjPosX_neg = _SjPosX_neg - (int)g.MeasureString(_sSj, oFontFamilyN).Width;
                    // In the negative quadrant labels end at their anchors. __start_PHInul is 0
                    // because the left axis starts at the left margin, so a label whose left edge
                    // would be negative is shifted right by that amount.
                    int __SjIniPosX_neg = _SjIniPosX_neg - (int)g.MeasureString(_sSjIni, oFontFamilyN).Width;
                    int __SjElPosX_neg = _SjElPosX_neg - (int)g.MeasureString(_sSjElPl, oFontFamilyN).Width;

                    int __start_PHInul = start_PHInul.X - m_nMargins_Left;
                    if (__SjPosX_neg < __start_PHInul)
                    {
                        _SjPosX_neg = _SjPosX_neg + __start_PHInul - __SjPosX_neg;
                    }
                    if (__SjIniPosX_neg < __start_PHInul)
                    {
                        _SjIniPosX_neg = _SjIniPosX_neg + __start_PHInul - __SjIniPosX_neg;
                    }
                    if (__SjElPosX_neg < __start_PHInul)
                    {
                        _SjElPosX_neg = _SjElPosX_neg + __start_PHInul - __SjElPosX_neg;
                    }

                    startNeg_SjPosX_M.X = _SjPosX_neg;
                    startNeg_SjIniPosX_M.X = _SjIniPosX_neg;
                    startNeg_SjElPosX_jElPl.X = _SjElPosX_neg;

                    // When a point was pulled back, the Sj and Sj,el,pl labels are pushed one text
                    // height down.
                    if (bBeyondTheLimit_neg)
                    {
                        startNeg_SjPosX_M.Y = startNeg_SjPosX_M.Y + (int)g.MeasureString(_sSj, oFontFamilyN).Height;
                        startNeg_SjElPosX_jElPl.Y = startNeg_SjElPosX_jElPl.Y + (int)g.MeasureString(_sSjElPl, oFontFamilyN).Height;
                    }

                    // Each label is drawn ending one pixel left of its anchor and vertically
                    // centred on it.
                    g.DrawString(_sSj, oFontFamilyN, bBlack, startNeg_SjPosX_M.X - (int)g.MeasureString(_sSj, oFontFamilyN).Width - 1, Math.Abs(startNeg_SjPosX_M.Y - (int)(g.MeasureString(_sSj, oFontFamilyN).Height / 2)));
                    g.DrawString(_sSjIni, oFontFamilyN, bBlack, startNeg_SjIniPosX_M.X - (int)g.MeasureString(_sSjIni, oFontFamilyN).Width - 1, Math.Abs(startNeg_SjIniPosX_M.Y - (int)(g.MeasureString(_sSjIni, oFontFamilyN).Height / 2)));
                    g.DrawString(_sSjElPl, oFontFamilyN, bBlack, startNeg_SjElPosX_jElPl.X - (int)g.MeasureString(_sSjElPl, oFontFamilyN).Width - 1, Math.Abs(startNeg_SjElPosX_jElPl.Y - (int)(g.MeasureString(_sSjElPl, oFontFamilyN).Height / 2)));
                }

                #endregion

                // The red curve: origin to elastic corner, elastic corner to plastic corner, then
                // a horizontal plateau at MjRd to the axis end.
                Pen pPositive = new Pen(Color.Red, m_nLineThickness);
                if (m_dMEd>0)
                {
                    g.DrawLine(pPositive, startO, startPos_M2jRDsym_jEl);
                    g.DrawLine(pPositive, startPos_M2jRDsym_jEl, startPos_MjRDsym_jPl);
                    g.DrawLine(pPositive, startPos_MjRDsym_jPl, new Point(end_PHI.X, startPos_M.Y));
                }
                else
                {
                    g.DrawLine(pPositive, startO, startNeg_M2jRDsym_jEl);
                    g.DrawLine(pPositive, startNeg_M2jRDsym_jEl, startNeg_MjRDsym_jPl);
                    g.DrawLine(pPositive, startNeg_MjRDsym_jPl, new Point(start_PHInul.X, startNeg_M.Y));
                }

                // The MEd line height scales the drawn MjRd height by |MEd| / MjRd, so it lines up
                // with the plateau. For example, 50 pixels with MEd 150 and MjRd 250 gives 30
                // pixels. An MEd above MjRd lands above the plateau.
                int _negY3 = 0;
                int _posY3 = 0;
                if (m_dMjRd != 0)
                {
                    _posY3 = (int)((startO.Y - startPos_M.Y) * Math.Abs(m_dMEd) / m_dMjRd);
                    _negY3 = (int)((startNeg_M.Y - startO.Y) * Math.Abs(m_dMEd) / m_dMjRd);
                }
                else
                {
                    _posY3 = startO.Y - startPos_M.Y;
                    _negY3 = startO.Y + startPos_M.Y;
                }

                Point startPos_MEd = new Point(startO.X, startO.Y - _posY3);
                Point end_PosMEd = new Point(end_PHI.X, startO.Y - _posY3);

                Point startNeg_MEd = new Point(start_PHInul.X, startO.Y + _negY3);
                Point startNeg_NegMed = new Point(startO.X, startO.Y + _negY3);

                // The lime line runs across the active quadrant. The MEd value sits above its
                // right end and the case name below.
                Pen pMEd = new Pen(Color.Lime, m_nLineThickness);
                if (m_dMEd>0)
                {
                    g.DrawLine(pMEd, startPos_MEd, end_PosMEd);
                    g.DrawString(_sMEd, oFontFamilyN, bBlack, end_PosMEd.X + 2 - (int)g.MeasureString(_sMEd, oFontFamilyN).Width, end_PosMEd.Y - (int)g.MeasureString(_sMEd, oFontFamilyN).Height);
                    g.DrawString(_sCase, oFontFamilyN, bBlack, end_PosMEd.X + 2 - (int)g.MeasureString(_sCase, oFontFamilyN).Width, end_PosMEd.Y + 4);
                }
                else
                {
                    // Negative case: the line runs from the left axis end to the vertical axis,
                    // with both labels at its left end.
                    g.DrawLine(pMEd, startNeg_MEd, startNeg_NegMed);
                    g.DrawString(_sMEd, oFontFamilyN, bBlack, startNeg_MEd.X - 2, startNeg_MEd.Y);
                    g.DrawString(_sCase, oFontFamilyN, bBlack, startNeg_MEd.X-2, startNeg_MEd.Y- (int)g.MeasureString(_sCase, oFontFamilyN).Height- 4);

                }


                // The axes are drawn last so they overlay the curve and reference lines. Each has
                // an arrow at its positive end.
                Pen pBlack = new Pen(Color.Black, m_nLineThickness);
                AdjustableArrowCap bigArrow = new AdjustableArrowCap(5, 5, false);
                pBlack.StartCap = LineCap.Square;
                pBlack.CustomEndCap = bigArrow;
                g.DrawLine(pBlack, start_PHInul, end_PHI);
                g.DrawLine(pBlack, start_MNeg, end_M);

                // save output image
                FileStream fStream = File.Create(m_sOutputPath);
                // The bitmap is written as a JPEG through the stream created above. The pens,
                // brush, graphics and bitmap are disposed before the stream is closed.
                image_b.Save(fStream, ImageFormat.Jpeg);
                pBlack.Dispose();
                bBlack.Dispose();
                bigArrow.Dispose();
                pThinBlack.Dispose();
                pPositive.Dispose();
                pThinGray.Dispose();
                g.Dispose();
                image_b.Dispose();
                fStream.Close();
                return true;
            }
            catch (Exception)
            { return false; }
        }

        /// <summary>
        /// Splits at every '=', keeps the text before the first one, and appends '=' plus the value
        /// formatted with the Rotation specifier. Any text after the sign is replaced. A string
        /// without '=' is kept whole, with "=value" added to it.
        /// </summary>
        private void eFormat(string toFormat, double m_dValue, out string resultedString)
        {
            string[] strings = toFormat.Split(new char[] { '=' }, StringSplitOptions.None);
            string numberFormat = GenericString.Format("{0:Rotation}", m_dValue);
            resultedString = strings[0] + '=' + numberFormat;
        }

        #endregion



        #endregion
    }
}
