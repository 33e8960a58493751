/*
 * Draws a joint's stiffness–rotation chart as a JPEG file, with the positive-moment side to the
 * right of the vertical axis and the negative side mirrored to the left. The constructor stores
 * the two sets of results and creates the output folder. DrawDiagram runs DiagramDrawing, which
 * builds labels from Prompts through the unit formatter and cleans them with eFormat, uMFormat,
 * noDigits and getStiffnessRotationUnit. It measures the labels to size the margins, rescales
 * rotations and stiffnesses into small pixel counts, draws lines and text, and saves the image.
 * Drawing overwrites the stiffness and size fields, so a second call starts from those changed
 * values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using JointDesignUtils;
using System.Drawing.Drawing2D;
using AxASTCONTROLSLib;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds two sets of joint results, one per bending sign, and draws them side by side; one
    /// instance is meant for one drawing pass.
    /// </summary>
    internal class StiffnessRotationConclusionDiagram
    {
        /// <summary>
        /// Positive side inputs: resistance moment, two rotations, stiffnesses and design moment,
        /// in the units the formatter expects.
        /// </summary>
        private Double m_dMjRdPos;
        private Double m_dPhiElPos;
        private Double m_dPhiPlPos;
        private Double m_dSjPos;
        private Double m_dSjIniPos;
        /// <summary>
        /// Not a constructor input: DiagramDrawing computes it from the moment and rotations, and
        /// both the Sj,ini and Sj,el/pl fields are later rescaled in place to pixel units.
        /// </summary>
        private Double m_dSjElPlPos;
        private Double m_dMEdPos;

        /// <summary>
        /// Negative side counterparts of the fields above, processed the same way but drawn to the
        /// left of the origin.
        /// </summary>
        private Double m_dMjRdNeg;
        private Double m_dPhiElNeg;
        private Double m_dPhiPlNeg;
        private Double m_dSjNeg;
        private Double m_dSjIniNeg;
        private Double m_dSjElPlNeg;
        private Double m_dMEdNeg;

        /// <summary>
        /// Full path of the image file, file name included; its folder is created by the
        /// constructor.
        /// </summary>
        private String m_sOutputPath;
        /// <summary>
        /// Size of the plotting area before margins (400 × 400); DiagramDrawing adds the margins to
        /// these fields and reads the base size only from saved copies.
        /// </summary>
        private int m_nDimX;
        private int m_nDimY;
        private int m_nLineThickness;
        /// <summary>
        /// Top and bottom margin. DiagramDrawing replaces the left and right margins with values
        /// taken from label widths.
        /// </summary>
        private int m_nMargins;
        private int m_nMargins_Left;
        private int m_nMargins_Right;
        private String m_sCaseNamePos;
        private String m_sCaseNameNeg;



        /// <summary>
        /// Formats values with units from the UnitsManager passed to the constructor; every label
        /// goes through it.
        /// </summary>
        JointDesignUtils.UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Only stores the values and creates the output folder; nothing is drawn until DrawDiagram
        /// is called.
        /// </summary>
        public StiffnessRotationConclusionDiagram(UnitsManager UM, String _sOutputPath, Double _dMjRdPos, Double _dPhiElPos, Double _dPhiPlPos,
                                            Double _dSjPos, Double _dSjIniPos, Double _dMEdPos, String _sCaseNamePos,
                                            Double _dMjRdNeg, Double _dPhiElNeg, Double _dPhiPlNeg,
                                            Double _dSjNeg, Double _dSjIniNeg, Double _dMEdNeg, String _sCaseNameNeg)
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
            m_sCaseNameNeg = _sCaseNameNeg;
            m_sCaseNamePos = _sCaseNamePos;
            m_nDimX = 400;
            m_nDimY = 400;
            m_nMargins = 40;
            m_nMargins_Left = 40;
            m_nMargins_Right = 40;
            m_nLineThickness = 2;

            m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(UM);

            //parse output path in order to check whether the output folder actually exists
            String sOutputPath_BaseFolder = m_sOutputPath.Replace(System.IO.Path.GetFileName(m_sOutputPath), "");
            //create the output folder if it does not exist
            if (!System.IO.Directory.Exists(sOutputPath_BaseFolder))
            {
                // The folder path is the output path with the file-name text removed, e.g.
                // "C:\out\d.jpg" gives "C:\out\"; CreateDirectory also creates any missing parent
                // folders.
                System.IO.Directory.CreateDirectory(sOutputPath_BaseFolder);
            }
        }
        /// <summary>
        /// Returns true once the JPEG has been written and false if any exception is raised while
        /// formatting, drawing or saving.
        /// </summary>
        public bool DrawDiagram()
        {
            return DiagramDrawing();
        }

        private JointDesignUtils.UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        private bool DiagramDrawing()
        {
            try
            {
                // Regular font for values and bold font for axis titles; label widths are measured
                // with these same fonts, so changing one changes the margins.
                Font printFont = new Font("Arial", 8);
                Font boldPrintFont = new Font("Arial", 9, FontStyle.Bold);

                //for string size computation
                Bitmap tmpBitmap = new Bitmap(1, 1);
                // A 1×1 bitmap supplies a Graphics object for MeasureString before the real canvas
                // size is known.
                Graphics tmpGraphics = Graphics.FromImage(tmpBitmap);
                tmpGraphics.CompositingQuality = CompositingQuality.HighQuality;
                tmpGraphics.SmoothingMode = SmoothingMode.HighQuality;
                tmpGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                int nSaveDimX = m_nDimX;
                int nSaveDimY = m_nDimY;

                // A COM unit object is handed to the units manager's getUnitOfMoment; its
                // getSymbol() result is then stripped from the moment and stiffness labels.
                AstSTEELAUTOMATIONLib.IUnit physical = (AstSTEELAUTOMATIONLib.IUnit)(object)new DSCROOTSCOMLib.UnitClass();
                m_UnitFormattableString.UnitsManager.ASUnitsManager.getUnitOfMoment(physical);

                //Positive 

                String sPhi = Prompts.Instance["JMomentRotationDiagram_PHI"];
                // Each rotation label has the text "PHI" swapped for the Greek letter before it is
                // measured or drawn.
                sPhi = sPhi.Replace("PHI", "Φ");

                // eFormat then rebuilds the text after the first "=" with the Rotation format, so
                // the prompt only supplies the part before it.
                String sPhiPlPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPlPos);
                sPhiPlPos = sPhiPlPos.Replace("PHI", "Φ");
                eFormat(sPhiPlPos, m_dPhiPlPos, out sPhiPlPos);
                String sPhiPlNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPlNeg);
                sPhiPlNeg = sPhiPlNeg.Replace("PHI", "Φ");
                eFormat(sPhiPlNeg, m_dPhiPlNeg, out sPhiPlNeg);

                String sPhiElPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiElPos);
                sPhiElPos = sPhiElPos.Replace("PHI", "Φ");
                eFormat(sPhiElPos, m_dPhiElPos, out sPhiElPos);
                String sPhiElNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiElNeg);
                sPhiElNeg = sPhiElNeg.Replace("PHI", "Φ");
                eFormat(sPhiElNeg, m_dPhiElNeg, out sPhiElNeg);

                String sSJini_Pos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIniPos);
                String sSJini_Neg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIniNeg);

                String sSJUnit = "";
                // The stiffness unit is taken from the formatted Sj,ini text before the moment
                // symbol is removed, so the axis title keeps the full unit.
                getStiffnessRotationUnit(sSJini_Pos, out sSJUnit);
                // Removing the moment symbol, cutting at the first "/" and dropping the digits
                // after the decimal point turns e.g. "Sj,ini = 1250.00 kNm/rad" into "Sj,ini =
                // 1250 ".
                sSJini_Pos = sSJini_Pos.Replace(physical.getSymbol(), "");
                uMFormat(sSJini_Pos, out sSJini_Pos);
                noDigits(sSJini_Pos, out sSJini_Pos);

                sSJini_Neg = sSJini_Neg.Replace(physical.getSymbol(), "");
                uMFormat(sSJini_Neg, out sSJini_Neg);
                noDigits(sSJini_Neg, out sSJini_Neg);
                
                // Vertical axis title, built with the unit found by getStiffnessRotationUnit.
                String sS = GenericString.Format(Prompts.Instance["JStiffnessRotationDiagram_S"], sSJUnit);

                String sMED_Pos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEdPos);
                String sMED_Neg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEdNeg);

                String sCase_Pos = m_sCaseNamePos;
                String sCase_Neg = m_sCaseNameNeg;

                //Compute Sjel/pl
                if (m_dPhiPlPos != m_dPhiElPos)
                {
                    // Secant stiffness between the elastic and plastic rotations: one third of
                    // MjRd over the rotation gap, e.g. 90 / 3 / (0.020 − 0.005) = 2000. Equal
                    // rotations give 0 instead of a division by zero.
                    m_dSjElPlPos = m_dMjRdPos / 3 / (m_dPhiPlPos - m_dPhiElPos);
                }
                else
                {
                    m_dSjElPlPos = 0;
                }


                // Same rule for the negative side.
                if (m_dPhiPlNeg != m_dPhiElNeg)
                {
                    m_dSjElPlNeg = m_dMjRdNeg / 3 / (m_dPhiPlNeg - m_dPhiElNeg);
                }
                else
                {
                    m_dSjElPlNeg = 0;
                }



                // The negative label is cleaned at once; the positive one is measured first and
                // cleaned later.
                String sSJelpl_Pos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPlPos);
                String sSJelpl_Neg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPlNeg);
                sSJelpl_Neg = sSJelpl_Neg.Replace(physical.getSymbol(), "");
                uMFormat(sSJelpl_Neg, out sSJelpl_Neg);
                noDigits(sSJelpl_Neg, out sSJelpl_Neg);

                // Moment labels with the moment unit symbol removed; their widths feed the left
                // margin.
                String sMJRD = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRdPos);
                sMJRD = sMJRD.Replace(physical.getSymbol(), "");
                String sMJRD_Neg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRdNeg);
                sMJRD_Neg = sMJRD_Neg.Replace(physical.getSymbol(), "");

                String sMJRD2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD2"], (2.0 / 3.0) * m_dMjRdPos);
                sMJRD2 = sMJRD2.Replace(physical.getSymbol(), "");
                String sMJRD2_Neg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD2"], (2.0 / 3.0) * m_dMjRdNeg);
                sMJRD2_Neg = sMJRD2_Neg.Replace(physical.getSymbol(), "");

                String smRd = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_M"], physical.getSymbol());

                // Widths in pixels of each label in the font it uses, used to size margins and to
                // shift labels that must end at a line.
                double dMEdStringHorizontalMargin = tmpGraphics.MeasureString(smRd, boldPrintFont).Width;
                double dMJRDStringHorizontalMargin = tmpGraphics.MeasureString(sMJRD, printFont).Width;
                double dMJRD2StringHorizontalMargin = tmpGraphics.MeasureString(sMJRD2, printFont).Width;
                double dSajddSaStringHorizontalMargin = tmpGraphics.MeasureString(sPhi, boldPrintFont).Width;
                double dPhiElStringHorizontalMargin = tmpGraphics.MeasureString(sPhiElPos, printFont).Width;
                double dPhiPlStringHorizontalMargin = tmpGraphics.MeasureString(sPhiPlPos, printFont).Width;
                double dSja0StringHorizontalMargin = tmpGraphics.MeasureString(sSJini_Pos, boldPrintFont).Width;
                // Measured before its unit and decimals are removed, so the right margin allows
                // for the longer raw text.
                double dSjelplStringHorizontalMargin = tmpGraphics.MeasureString(sSJelpl_Pos, boldPrintFont).Width;
                double dSjElPlStringHorizontMargin_Neg = tmpGraphics.MeasureString(sPhiElNeg, printFont).Width;
                double dSjElPlStringHorizontMargin_Neg2 = tmpGraphics.MeasureString(sPhiPlNeg, printFont).Width;
                double dSja0StringHorizontalMargin_Neg = tmpGraphics.MeasureString(sSJelpl_Neg, boldPrintFont).Width;

                //Need to remove MJDRD, PHI, SJ from other strings (for the math formatting)
                sSJelpl_Pos = sSJelpl_Pos.Replace(physical.getSymbol(), "");
                // Only now is the positive Sj,el/pl label reduced, the same way as the Sj,ini
                // labels.
                uMFormat(sSJelpl_Pos, out sSJelpl_Pos);
                noDigits(sSJelpl_Pos, out sSJelpl_Pos);

                // The left margin fits the widest of the moment title and the two MjRd labels,
                // plus one pixel.
                m_nMargins_Left = (int)Math.Max(dMEdStringHorizontalMargin, Math.Max(dMJRDStringHorizontalMargin, dMJRD2StringHorizontalMargin)) + 1;
                // The right margin leaves room for the Φ title and the Sj,el/pl label beside the
                // right end of the horizontal axis.
                m_nMargins_Right = (int)dSajddSaStringHorizontalMargin + (int)dSjelplStringHorizontalMargin;

                // Canvas: the 400 × 400 area plus side margins, and 40 pixels above and below, so
                // 480 high. The origin sits in the middle of the area between the side margins,
                // and the vertical axis reaches 40 pixels below it.
                m_nDimX = m_nDimX + m_nMargins_Left + m_nMargins_Right;
                m_nDimY = m_nDimY + 2 * m_nMargins;

                // tmpGraphics is also pointed at the real canvas, so later measurements use its
                // Graphics.
                Bitmap bmp = new Bitmap(m_nDimX, m_nDimY);
                Graphics gr = tmpGraphics = Graphics.FromImage(bmp);
                gr.Clear(Color.White);

                Brush blackBrush = new SolidBrush(Color.Black);

                //point of origin coordinates :
                Point originPoint = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nDimY / 2);

                //X axis - left
                Point xAxisPointLeft = new Point(m_nMargins_Left, m_nDimY / 2);

                //Y axis - top
                Point yAxisPointTop = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nMargins);

                //X axis - right
                Point xAxisPointRight = new Point(m_nDimX - m_nMargins_Right, m_nDimY / 2);

                //Y axis - bottom
                Point yAxisPointBottom = new Point(yAxisPointTop.X, originPoint.Y + (int)40);



                //Positive Side
                //1.- Define scales for diagram

                //Pos

                double dSjIniScale_Pos = nSaveDimX / 200;
                // Integer division: 400 / 200 gives 2 pixels per scaled unit on both axes; a base
                // size of 300 would give 1.
                double dSjElPlScale_Pos = nSaveDimY / 200;

                //Neg
                double dSjIniScale_Neg = nSaveDimX / 200;
                double dSjElPlScale_Neg = nSaveDimY / 200;


                // Thin lime pen (width 1 from integer 2 / 2) for the axes and the vertical guide
                // lines.
                Pen redPen = new Pen(Color.Lime, m_nLineThickness / 2);
                gr.DrawLine(redPen, yAxisPointBottom, yAxisPointTop);
                gr.DrawLine(redPen, xAxisPointLeft, xAxisPointRight);
                // abscisses positive
                int nPhiElPos = (int)(m_dPhiElPos * 10000);
                // Rotations become whole numbers by multiplying by 10000 and truncating, e.g.
                // 0.0123 gives 123 and 0.0045 gives 45.
                int nPhiPlPos = (int)(m_dPhiPlPos * 10000);

                //abscissa negative
                int nPhiElNeg = (int)(m_dPhiElNeg * 10000);
                int nPhiPlNeg = (int)(m_dPhiPlNeg * 10000);

                // The plastic rotation picks one divisor for both rotations, which keeps them in
                // proportion: 123 and 45 become 12 and 4. Values from 10 to 99 stay as they are,
                // values under 10 are multiplied by 10, and negatives are left unchanged.
                if (nPhiPlPos > 9999)
                {
                    nPhiPlPos /= 1000;
                    nPhiElPos /= 1000;
                }
                else if (nPhiPlPos > 999)
                {
                    nPhiPlPos /= 100;
                    nPhiElPos /= 100;
                }
                else if (nPhiPlPos > 99)
                {

                    nPhiPlPos /= 10;
                    nPhiElPos /= 10;
                }
                else if (nPhiPlPos >= 0 && nPhiPlPos < 10)
                {
                    nPhiPlPos *= 10;
                    nPhiElPos *= 10;
                }

                //Negative

                if (nPhiPlNeg > 9999)
                {
                    // The negative side is scaled by its own plastic rotation, independently of
                    // the positive side.
                    nPhiPlNeg /= 1000;
                    nPhiElNeg /= 1000;
                }
                else if (nPhiPlNeg > 999)
                {
                    nPhiPlNeg /= 100;
                    nPhiElNeg /= 100;
                }
                else if (nPhiPlNeg > 99)
                {

                    nPhiPlNeg /= 10;
                    nPhiElNeg /= 10;
                }
                else if (nPhiPlNeg >= 0 && nPhiPlNeg < 10)
                {
                    nPhiPlNeg *= 10;
                    nPhiElNeg *= 10;
                }

                int nHorizTextLgth = (int)(tmpGraphics.MeasureString(sPhiElPos, printFont).Width - (dSjIniScale_Pos * nPhiPlPos - dSjIniScale_Pos * nPhiElPos));
                if (nHorizTextLgth < 0) { nHorizTextLgth = 8; }
                else { nHorizTextLgth += 8; };
                int nHorizTextLgth_Neg = (int)(tmpGraphics.MeasureString(sPhiElNeg, printFont).Width - (dSjIniScale_Neg * nPhiPlPos - dSjIniScale_Neg * nPhiElPos));
                if (nHorizTextLgth_Neg < 0) { nHorizTextLgth_Neg = 8; }
                else { nHorizTextLgth_Neg += 8; };


                //2.- Define abscissas


                //Pos

                Point phiElPoint_Pos = new Point(Math.Abs(originPoint.X + (int)(dSjIniScale_Pos * nPhiElPos)), originPoint.Y);
                // Pixel x of each rotation: origin plus scale times scaled value, e.g. 12 × 2 = 24
                // pixels right of the origin. Math.Abs keeps results non-negative.
                Point phiPlPoint_Pos = new Point(Math.Abs(originPoint.X + (int)(dSjIniScale_Pos * nPhiPlPos)), originPoint.Y);

                //Neg

                Point phiElPoint_Neg = new Point(Math.Abs(originPoint.X - (int)(dSjIniScale_Neg * nPhiElNeg)), originPoint.Y);
                // Negative-side rotations are plotted leftwards by subtracting from the origin x.
                Point phiPlPoint_Neg = new Point(Math.Abs(originPoint.X - (int)(dSjIniScale_Neg * nPhiPlNeg)), originPoint.Y);

                //draw vertical lines from abscissas
                gr.DrawLine(redPen, new Point(phiElPoint_Pos.X, originPoint.Y), new Point(phiElPoint_Pos.X, yAxisPointTop.Y));
                // Guides run from the horizontal axis up to the top of the vertical axis.
                gr.DrawLine(redPen, new Point(phiPlPoint_Pos.X, originPoint.Y), new Point(phiPlPoint_Pos.X, yAxisPointTop.Y));

                //write abscissa value
                gr.DrawString(sPhiElPos, printFont, blackBrush, phiElPoint_Pos.X, originPoint.Y + 4);
                // The plastic rotation label is placed one text height below the elastic one so
                // the two cannot collide when the lines are close.
                gr.DrawString(sPhiPlPos, printFont, blackBrush, phiPlPoint_Pos.X, originPoint.Y + 4 + (int)(tmpGraphics.MeasureString(sPhiElPos, printFont).Height));


                //Neg

                //draw vertical lines from abscissas (neg)
                gr.DrawLine(redPen, new Point(phiElPoint_Neg.X, originPoint.Y), new Point(phiElPoint_Neg.X, yAxisPointTop.Y));
                gr.DrawLine(redPen, new Point(phiPlPoint_Neg.X, originPoint.Y), new Point(phiPlPoint_Neg.X, yAxisPointTop.Y));



                // Negative labels are moved left by the measured widths of the positive rotation
                // labels, so they sit to the left of their guide lines.
                gr.DrawString(sPhiElNeg, printFont, blackBrush, phiElPoint_Neg.X - (int)dPhiElStringHorizontalMargin + 4, originPoint.Y + 4);
                gr.DrawString(sPhiPlNeg, printFont, blackBrush, phiPlPoint_Neg.X - (int)dPhiPlStringHorizontalMargin + 4, originPoint.Y + (int)(tmpGraphics.MeasureString(sPhiElNeg, printFont).Height) + 4);



                //3.- Define ordinates

                //if Kj0 >2 digits 
                if (m_dSjIniPos > 99999)
                {
                    // This first check is separate from the chain below, so a very large value can
                    // be reduced twice: 1,500,000 becomes 150 here and then 15 in the branch for
                    // values above 99.
                    m_dSjIniPos = (int)m_dSjIniPos / 10000;
                    m_dSjElPlPos = (int)m_dSjElPlPos / 10000;
                }

                // Sj,ini picks the divisor and Sj,el/pl is divided by the same amount with integer
                // truncation, e.g. 25000 and 2000 become 25 and 2.
                if (m_dSjIniPos > 9999)
                {
                    m_dSjIniPos = (int)m_dSjIniPos / 1000;
                    m_dSjElPlPos = (int)m_dSjElPlPos / 1000;
                }
                else if (m_dSjIniPos > 999)
                {
                    m_dSjIniPos = (int)m_dSjIniPos / 100;
                    m_dSjElPlPos = (int)m_dSjElPlPos / 100;
                }
                else if (m_dSjIniPos > 99)
                {
                    m_dSjIniPos = (int)m_dSjIniPos / 10;
                    m_dSjElPlPos = (int)m_dSjElPlPos / 10;

                    // For results from 100 to 999 the vertical scale is changed instead of kept at
                    // 2: with value v = Sj,ini / 10 + 1, if 10 / v truncates to 1 the scale
                    // becomes 2 + v / 2, otherwise it is multiplied by 10 / v.
                    if ((int)(10 / ((m_dSjIniPos / 10) + 1)) == 1)
                    {
                        // e.g. Sj,ini 60 gives v = 7, 10 / 7 truncates to 1, so the scale becomes
                        // 2 + 7 / 2 = 5.5.
                        dSjElPlScale_Pos = dSjElPlScale_Pos + ((m_dSjIniPos / 10) + 1) / dSjElPlScale_Pos;

                    }
                    else
                    {
                        // e.g. Sj,ini 20 gives v = 3, so the scale becomes 2 × 10 / 3, about 6.67;
                        // the factor is not truncated here.
                        dSjElPlScale_Pos = dSjElPlScale_Pos * (10 / ((m_dSjIniPos / 10) + 1));

                    }

                }
                else if (m_dSjIniPos >= 0 && m_dSjIniPos < 10)
                {
                    // Values under 10 are multiplied by 10 so the line does not sit almost on the
                    // axis, e.g. 5 and 3 become 50 and 30.
                    m_dSjIniPos *= 10;
                    m_dSjElPlPos *= 10;
                }

                // Both values are truncated to whole units before they become pixel offsets.
                m_dSjIniPos = (int)m_dSjIniPos;
                m_dSjElPlPos = (int)m_dSjElPlPos;

                // If the two stiffness lines would be closer than about one text line (e.g. 25 and
                // 20 differ by 5), the scale doubles so their labels stay apart.
                if (m_dSjIniPos - m_dSjElPlPos < tmpGraphics.MeasureString(sSJini_Pos, printFont).Height - 1)
                {
                    dSjElPlScale_Pos *= 2;

                }

                //if Kj0.Neg >2 digits 
                if (m_dSjIniNeg > 99999)
                {
                    m_dSjIniNeg = (int)m_dSjIniNeg / 10000;
                    m_dSjElPlNeg = (int)m_dSjElPlNeg / 10000;
                }

                if (m_dSjIniNeg > 9999)
                {
                    m_dSjIniNeg = (int)m_dSjIniNeg / 1000;
                    m_dSjElPlNeg = (int)m_dSjElPlNeg / 1000;
                }
                else if (m_dSjIniNeg > 999)
                {
                    m_dSjIniNeg = (int)m_dSjIniNeg / 100;
                    m_dSjElPlNeg = (int)m_dSjElPlNeg / 100;
                }
                else if (m_dSjIniNeg > 99)
                {
                    m_dSjIniNeg = (int)m_dSjIniNeg / 10;
                    m_dSjElPlNeg = (int)m_dSjElPlNeg / 10;

                    // Same vertical scale rule as the positive side, using the negative Sj,ini.
                    if ((int)(10 / ((m_dSjIniNeg / 10) + 1)) == 1)
                    {
                        dSjElPlScale_Neg = dSjElPlScale_Neg + ((m_dSjIniNeg / 10) + 1) / dSjElPlScale_Neg;

                    }
                    else
                    {
                        dSjElPlScale_Neg = dSjElPlScale_Neg * (10 / ((m_dSjIniNeg / 10) + 1));

                    }

                } //if between 0 and 10
                else if (m_dSjIniNeg >= 0 && m_dSjIniNeg < 10)
                {
                    m_dSjIniNeg *= 10;
                    m_dSjElPlNeg *= 10;
                }

                m_dSjIniNeg = (int)m_dSjIniNeg;
                m_dSjElPlNeg = (int)m_dSjElPlNeg;

                // Same spacing check for the negative lines and labels.
                if (m_dSjIniNeg - m_dSjElPlNeg < tmpGraphics.MeasureString(sSJini_Neg, printFont).Height - 1)
                {
                    dSjElPlScale_Neg *= 2;

                }

                //ordinates positive

                Pen bluePen = new Pen(Color.Red, m_nLineThickness);
                // Pixel y of Sj,ini: origin y minus value times scale, e.g. 240 − 25 × 4 = 140.
                // Math.Abs turns a height above the top edge into a positive coordinate.
                Point SaPointLeft = new Point(originPoint.X, (int)(Math.Abs(originPoint.Y - m_dSjIniPos * dSjElPlScale_Pos)));
                // The Sj,ini step runs from the vertical axis to the elastic rotation guide.
                Point SaPointRight = new Point(SaPointLeft.X + Math.Abs(originPoint.X - phiElPoint_Pos.X), SaPointLeft.Y);

                //ordinates negative
                Point SaPointLeft_Neg = new Point(originPoint.X, (int)(Math.Abs(originPoint.Y - m_dSjIniNeg * dSjElPlScale_Neg)));
                // Mirrored leftwards for the negative side.
                Point SaPointRight_Neg = new Point(SaPointLeft_Neg.X - Math.Abs(originPoint.X - phiElPoint_Neg.X), SaPointLeft_Neg.Y);


                //draw horizontal lines for ordinates positive
                gr.DrawLine(bluePen, SaPointLeft, SaPointRight);

                //write ordinate value positive
                gr.DrawString(sSJini_Pos, printFont, blackBrush, SaPointLeft.X, SaPointLeft.Y - tmpGraphics.MeasureString(sSJini_Pos, printFont).Height - 1);

                //draw horizontal lines for ordinates negative
                gr.DrawLine(bluePen, SaPointRight_Neg, SaPointLeft_Neg);

                //write ordinate value negative
                gr.DrawString(sSJini_Neg, printFont, blackBrush, SaPointLeft_Neg.X - tmpGraphics.MeasureString(sSJini_Neg, printFont).Width + 5, SaPointLeft_Neg.Y - tmpGraphics.MeasureString(sSJini_Neg, printFont).Height - 1);


                // The Sj,el/pl step continues from the end of the Sj,ini step to the plastic
                // rotation guide, at its own height.
                Point sectelplPosPointLeft = new Point((SaPointRight.X), (int)(Math.Abs(originPoint.Y - m_dSjElPlPos * dSjElPlScale_Pos)));
                Point sectelplPosPointRight = new Point(sectelplPosPointLeft.X + Math.Abs(phiPlPoint_Pos.X - phiElPoint_Pos.X), sectelplPosPointLeft.Y);

                //Neg 

                Point sectelplPosPointLeft_Neg = new Point(SaPointRight_Neg.X, (int)(Math.Abs(originPoint.Y - m_dSjElPlNeg * dSjElPlScale_Neg)));
                Point sectelplPosPointRight_Neg = new Point(sectelplPosPointLeft_Neg.X - Math.Abs(phiPlPoint_Neg.X - phiElPoint_Neg.X), sectelplPosPointLeft_Neg.Y);

                //draw horizontal lines
                gr.DrawLine(bluePen, sectelplPosPointLeft, sectelplPosPointRight);

                //write ordinate value
                if ((m_dSjIniPos == 0) && (m_dSjElPlPos == 0))
                {
                    // When both scaled stiffnesses are 0 the two steps share a height, so this
                    // label is raised by two text heights to clear the Sj,ini label.
                    gr.DrawString(sSJelpl_Pos, printFont, blackBrush, sectelplPosPointLeft.X, sectelplPosPointLeft.Y - 2 * tmpGraphics.MeasureString(sSJelpl_Pos, printFont).Height - 1);

                }
                else
                {
                    gr.DrawString(sSJelpl_Pos, printFont, blackBrush, sectelplPosPointLeft.X, sectelplPosPointLeft.Y - tmpGraphics.MeasureString(sSJelpl_Pos, printFont).Height - 1);

                }


                //draw horizontal lines
                gr.DrawLine(bluePen, sectelplPosPointRight_Neg, sectelplPosPointLeft_Neg);

                //write ordinate value


                if ((m_dSjIniNeg == 0) && (m_dSjElPlNeg == 0))
                {
                    // The negative label is shifted left by its own width, plus 5 pixels, to end
                    // at the step, with the same double lift when both values are 0.
                    gr.DrawString(sSJelpl_Neg, printFont, blackBrush, sectelplPosPointLeft_Neg.X - tmpGraphics.MeasureString(sSJelpl_Neg, printFont).Width + 5, sectelplPosPointLeft_Neg.Y - 2 * tmpGraphics.MeasureString(sSJelpl_Neg, printFont).Height - 1);

                }
                else
                {
                    gr.DrawString(sSJelpl_Neg, printFont, blackBrush, sectelplPosPointLeft_Neg.X - tmpGraphics.MeasureString(sSJelpl_Neg, printFont).Width + 5, sectelplPosPointLeft_Neg.Y - tmpGraphics.MeasureString(sSJelpl_Neg, printFont).Height - 1);

                }



                //MjRD lines
                //Positive
                Point MjPointLeft = new Point(sectelplPosPointRight.X + (xAxisPointRight.X - sectelplPosPointRight.X) / 2, originPoint.Y);
                // Past the plastic rotation the curve runs along the horizontal axis, from the
                // plastic guide halfway to the axis end.
                gr.DrawLine(bluePen, new Point(sectelplPosPointRight.X, originPoint.Y), MjPointLeft);

                //Negative-
                Point MjPointRight_Neg = new Point(sectelplPosPointRight_Neg.X - (sectelplPosPointRight_Neg.X - xAxisPointLeft.X) / 2, originPoint.Y);
                // Mirror image on the negative side, ending halfway to the left end of the axis.
                gr.DrawLine(bluePen, MjPointRight_Neg, new Point(sectelplPosPointRight_Neg.X, originPoint.Y));

                //draw axes
                //vertical axis
                AdjustableArrowCap anchor = new AdjustableArrowCap(5, 5, false);
                // Black pen with an open arrowhead; drawing the short 20-pixel segments below
                // makes the arrows at the axis ends.
                Pen blackPen = new Pen(Color.Black, m_nLineThickness);
                blackPen.StartCap = LineCap.Square;
                blackPen.CustomEndCap = anchor;

                gr.DrawLine(blackPen, yAxisPointTop, new Point(yAxisPointTop.X, yAxisPointTop.Y - 20));
                // The stiffness title is right-aligned to the vertical axis, just above its arrow.
                gr.DrawString(sS, boldPrintFont, blackBrush, yAxisPointTop.X - tmpGraphics.MeasureString(sS, boldPrintFont).Width, yAxisPointTop.Y - 20 - tmpGraphics.MeasureString(sS, boldPrintFont).Height);

                //horizontal axis
                gr.DrawLine(blackPen, new Point(xAxisPointRight.X - 20, xAxisPointRight.Y), xAxisPointRight);
                gr.DrawString(sPhi, boldPrintFont, blackBrush, xAxisPointRight.X + 1, originPoint.Y + 4);

                //Write design moments and load cases
                gr.DrawString(sMED_Pos, printFont, blackBrush, xAxisPointRight.X - (int)tmpGraphics.MeasureString(sMED_Pos, printFont).Width, yAxisPointTop.Y + (originPoint.Y - yAxisPointTop.Y) / 2);
                gr.DrawString(sCase_Pos, printFont, blackBrush, xAxisPointRight.X - (int)tmpGraphics.MeasureString(sCase_Pos, printFont).Width, yAxisPointTop.Y + (originPoint.Y - yAxisPointTop.Y) / 2 + (int)(tmpGraphics.MeasureString(sCase_Pos, printFont).Height) + 5);
                gr.DrawString(sMED_Neg, printFont, blackBrush, xAxisPointLeft.X, yAxisPointTop.Y + (originPoint.Y - yAxisPointTop.Y) / 2);
                gr.DrawString(sCase_Neg, printFont, blackBrush, xAxisPointLeft.X, yAxisPointTop.Y + (originPoint.Y - yAxisPointTop.Y) / 2 + (int)(tmpGraphics.MeasureString(sCase_Neg, printFont).Height) + 5);

                // File.Create replaces an existing file at this path.
                System.IO.FileStream imageFile = System.IO.File.Create(m_sOutputPath);
                bmp.Save(imageFile, System.Drawing.Imaging.ImageFormat.Jpeg);

                // This clean-up runs only when drawing succeeds.
                blackPen.Dispose();
                gr.Dispose();
                bmp.Dispose();
                imageFile.Close();
                return true;
            }
            catch (Exception e)
            {
                // Any failure makes DrawDiagram return false.
                String printmessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Drops the digits right after the first decimal point, e.g. "S = 1250.00 " gives "S =
        /// 1250 "; text without a dot is returned unchanged.
        /// </summary>
        private void noDigits(String toFormat, out String resultedString)
        {
            if (toFormat.Contains("."))
            {
                string[] first = toFormat.Split('.');
                String second = first[1];
                int firstIterator = 0;
                String auxString;
                String result;

                // Finds the position of the first non-digit after the dot.
                for (int i = 0; i < second.Length; i++)
                {
                    bool flagDigit = false;
                    if (((second[i] >= '0') && (second[i] <= '9')))
                    {
                        flagDigit = true;
                    }

                    if (flagDigit == false)
                    {
                        firstIterator = i;
                        break;
                    }
                }
                // Only the text before the first dot and the second segment are joined, so
                // anything after a second dot is dropped.
                auxString = second.Substring(firstIterator, (second.Length - firstIterator));
                result = first[0] + auxString;
                resultedString = result;
            }
            else
            {
                resultedString = toFormat;
            }
        }

        /// <summary>
        /// Keeps the text before the first "=" and appends "=" plus the value in the Rotation
        /// format, replacing whatever number the prompt produced.
        /// </summary>
        private void eFormat(String toFormat, Double m_dValue, out String resultedString)
        {
            string[] first = toFormat.Split('=');
            String aux = GenericString.Format("{0:Rotation}", m_dValue);
            resultedString = first[0] + "=" + aux;
        }

        /// <summary>
        /// Keeps everything before the first "/", e.g. "Sj,ini = 1250.00 /rad" gives "Sj,ini =
        /// 1250.00 ".
        /// </summary>
        private void uMFormat(String toFormat, out String resultedString)
        {
            string[] first = toFormat.Split('/');
            resultedString = first[0];
        }

        /// <summary>
        /// Returns the unit text after the number in a "label = value unit" string.
        /// </summary>
        private void getStiffnessRotationUnit(String toUse, out String unit)
        {
            int firstIterator = 0;

            // Needs at least one "="; without it indexing fails and DiagramDrawing returns false.
            String second = toUse.Split('=')[1];

            // Scans for the first ASCII letter after the "=", e.g. " 1250.00 kNm/rad" gives
            // "kNm/rad".
            for (int i = 0; i < second.Length; i++)
            {
                if (((second[i] >= 'a') && (second[i] <= 'z')) || ((second[i] >= 'A') && (second[i] <= 'Z')))
                {
                    firstIterator = i;
                    break;
                }
            }
            // If there is no letter, the index stays 0 and the whole text after "=" is returned.
            unit = second.Substring(firstIterator);
        }
    }
}
