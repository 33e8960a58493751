/*
 * Draws a joint's stiffness-against-rotation step diagram and saves it as a JPEG at the given
 * output path. The constructor stores the design values and creates the output folder. DrawDiagram
 * then runs a single drawing pass. That pass builds its labels from Prompts templates and trims
 * them with noDigits, eFormat, uMFormat and getStiffnessRotationUnit. It measures the text on a
 * throwaway 1×1 bitmap to size the margins, then draws the axes, rotation ticks and stiffness
 * steps on the real bitmap. The sign of MEd chooses between the right half and a mirrored left
 * half, and any exception turns the result into false.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using System.IO;
using AstDocReport;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds the inputs together with layout state that the drawing pass rewrites: margins, image
    /// size, m_dSjIni and m_dSjElPl are all changed in place. A second DrawDiagram call on the same
    /// instance therefore starts from the values the first call left.
    /// </summary>
    class StiffnessRotationDiagram
    {
        private double m_dMjRd;
        private double m_dPhiEl;
        private double m_dPhiPl;
        private double m_dSj;
        private double m_dSjIni;
        /// <summary>
        /// Not passed in; DiagramDrawing derives it from MjRd and the two rotations before drawing.
        /// </summary>
        private double m_dSjElPl;
        private double m_dMEd;
        private string m_sOutputPath;        
        /// <summary>
        /// The plot area starts at 400×400 px. The real left and right margins replace the 40 px
        /// defaults once the label widths are known.
        /// </summary>
        private int m_nDimX, m_nDimY,  m_nLineThickness, m_nMargins, m_nMargins_Left, m_nMargins_Right;
        private string m_sCaseName;

        JointDesignUtils.UnitFormattableString m_UnitFormattableString;


        public StiffnessRotationDiagram(JointDesignUtils.UnitsManager UM, string _sOutputPath, double _dMjRd, double _dPhiEl, double _dPhiPl, double _dSj, double _dSjIni, double _dMEd, string _sCaseName)
        {

            m_sOutputPath = _sOutputPath;
            m_dMjRd = _dMjRd;
            m_dPhiEl = _dPhiEl;
            m_dPhiPl = _dPhiPl;
            m_dSj = _dSj;
            m_dSjIni = _dSjIni;
            m_dMEd = _dMEd;
            m_nDimX = 400;
            m_nDimY = 400;
            m_nMargins = 40;
            m_nMargins_Left = 40;
            m_nMargins_Right = 40;
            m_nLineThickness = 2;
            m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(UM);
            m_sCaseName = _sCaseName;

            // The folder is found by removing the file name text from the path, e.g. "out/d.jpg"
            // gives "out/". The folder is created when missing so that File.Create in the drawing
            // pass can write there.
            string path = m_sOutputPath.Replace(Path.GetFileName(m_sOutputPath), "");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            
        }

        public bool DrawDiagram()
        {            
            return this.DiagramDrawing();
        }

        private JointDesignUtils.UnitFormattableString GenericString { get { return m_UnitFormattableString; } }


        /// <summary>
        /// Runs in two phases. First it builds and measures labels on a scratch surface, then it
        /// draws on a bitmap sized from those measurements. It returns true once the JPEG is
        /// written and false if any step throws.
        /// </summary>
        private bool DiagramDrawing()
        {
            try
            {
                Font smallfont = new Font("Arial", 8);
                Font bigfont = new Font("Arial", 9, FontStyle.Bold);

                // Provides a Graphics object only for MeasureString before the real image size is
                // known; the variable is later reassigned to the real bitmap's surface.
                Bitmap fakeBitmap = new Bitmap(1, 1);
                Graphics fakeWhiteboard = Graphics.FromImage(fakeBitmap);
                fakeWhiteboard.CompositingQuality = CompositingQuality.HighQuality;
                fakeWhiteboard.SmoothingMode = SmoothingMode.HighQuality;
                fakeWhiteboard.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                // Keeps the 400 px base size before the margins are added, because the pixel
                // scales below are derived from it.
                int nDimX1 = m_nDimX, nDimY1 = m_nDimY;


                // The moment unit's symbol is stripped from several labels and used in the moment
                // axis title.
                AstSTEELAUTOMATIONLib.IUnit oUnit = (AstSTEELAUTOMATIONLib.IUnit)(object)new DSCROOTSCOMLib.UnitClass();                
                m_UnitFormattableString.UnitsManager.ASUnitsManager.getUnitOfMoment(oUnit);
                                
                string phi_word = Prompts.Instance["JMomentRotationDiagram_PHI"];
                phi_word = phi_word.Replace("PHI", "Φ");

                string phi_pl = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPl);
                phi_pl = phi_pl.Replace("PHI", "Φ");
                // Rewrites the text after '=' with the value in the "Rotation" format, so the unit
                // formatting of the template's own value is replaced.
                eFormat(phi_pl, m_dPhiPl, out phi_pl);

                string phi_elast = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiEl);
                phi_elast = phi_elast.Replace("PHI", "Φ");
                eFormat(phi_elast, m_dPhiEl, out phi_elast);

                string sji = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIni);
                string sUnit = "";
                //rotation stiffness unit here!!!

                getStiffnessRotationUnit(sji, out sUnit);

                // For a label such as "Sj,ini = 12345.67 kNm/rad" with moment symbol "kNm", the
                // three steps give "Sj,ini = 12345.67 /rad", then "Sj,ini = 12345.67 ", then
                // "Sj,ini = 12345 ".
                sji = sji.Replace(oUnit.getSymbol(), "");
                uMFormat(sji, out sji);
                noDigits(sji, out sji);


                string s = GenericString.Format(Prompts.Instance["JStiffnessRotationDiagram_S"], sUnit);



                string jMed = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEd);

                string herName = m_sCaseName;
                // Stiffness of the segment between the elastic and plastic rotations, where the
                // moment rises from 2/3 MjRd to MjRd. For example, MjRd 90, PhiEl 0.002 and PhiPl
                // 0.005 give 90/3/0.003 = 10000. Equal rotations give 0 instead of a division by
                // zero.
                if (m_dPhiPl != m_dPhiEl)
                {
                    m_dSjElPl = m_dMjRd / 3 / (m_dPhiPl - m_dPhiEl);
                }
                else
                {
                    m_dSjElPl = 0;
                }

                string sjElPl = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"],m_dSjElPl);

                string mRd = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRd);
                mRd = mRd.Replace(oUnit.getSymbol(), "");

                // Moment at the end of the elastic range, shown beside MjRd on the moment scale.
                string mRd2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD2"], 2 / 3.0 * m_dMjRd);
                mRd2 = mRd2.Replace(oUnit.getSymbol(), "");


                string MTitle = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_M"], oUnit.getSymbol());

                // These widths are taken before the bitmap exists and decide its margins, so a
                // longer translated prompt widens the image.
                double widthM1 = fakeWhiteboard.MeasureString(MTitle, bigfont).Width;
                double widthM2 = fakeWhiteboard.MeasureString(mRd, smallfont).Width;
                double widthM3 = fakeWhiteboard.MeasureString(mRd2, smallfont).Width;
                double widthPhi = fakeWhiteboard.MeasureString(phi_word, bigfont).Width;
                double widthPhi2 = fakeWhiteboard.MeasureString(phi_elast, smallfont).Width;
                double widthPhi3 = fakeWhiteboard.MeasureString(phi_pl, smallfont).Width;
                double widthSji = fakeWhiteboard.MeasureString(sji, bigfont).Width;
                double widthSjElPl = fakeWhiteboard.MeasureString(sjElPl, bigfont).Width;
                // The Sj,el-pl label is measured with its unit and then shortened for drawing, so
                // the right margin keeps room for the longer text.
                sjElPl = sjElPl.Replace(oUnit.getSymbol(), "");
                uMFormat(sjElPl, out sjElPl);
                noDigits(sjElPl, out sjElPl);


                // The left margin fits the widest moment-side label plus 1 px. The right margin
                // fits the rotation axis title and the Sj,el-pl label.
                m_nMargins_Left = (int)Math.Max(widthM1, Math.Max(widthM2, widthM3)) + 1;
                m_nMargins_Right = (int)(widthPhi) + (int)widthSjElPl;

                // Width becomes 400 plus both margins and height becomes 480; these fields keep
                // the enlarged values after the call.
                m_nDimX += m_nMargins_Left + m_nMargins_Right; // faire en fonction du texte presque
                m_nDimY += 2 * m_nMargins;


                Bitmap ph_CheckBmp1 = new Bitmap(m_nDimX, m_nDimY);

                fakeWhiteboard = Graphics.FromImage(ph_CheckBmp1);
                fakeWhiteboard.Clear(System.Drawing.Color.White);

                Brush drawingBrush = new SolidBrush(Color.Black);

                // The origin sits in the middle of the plot area. With a left margin L it lies at
                // (L+200, 240). top1 is at y = 40, and the vertical axis stops 40 px below the
                // origin at bottom.
                Point origin = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nDimY / 2);
                Point OO = new Point(m_nMargins_Left, m_nDimY / 2);
                Point top1 = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nMargins);
                Point top2 = new Point(m_nDimX - m_nMargins_Right, m_nDimY / 2);
                Point bottom = new Point(top1.X, origin.Y + m_nMargins);

                // Integer division gives exactly 2 px per scaled unit for the 400 px base.
                double scX = nDimX1 / 200;
                double scY = nDimY1 / 200;

                // Integer halving of thickness 2 gives a 1 px pen for the grid lines.
                Pen greenPen = new Pen(Color.Lime, (float)(m_nLineThickness / 2));

                fakeWhiteboard.DrawLine(greenPen, bottom, top1);
                fakeWhiteboard.DrawLine(greenPen, OO, top2);


                // Rotations are multiplied by 10000 and truncated. The plastic value is then
                // brought into about 10–99 by a power of ten, and the elastic value is scaled by
                // the same factor to keep the ratio. For example, 0.03 and 0.012 become 300 and
                // 120, then 30 and 12, which lands the ticks at 60 px and 24 px from the origin.
                int phi3_1 = (int)(m_dPhiEl * 10000);
                int phi31 = (int)(m_dPhiPl * 10000);

                if (phi31 > 9999)
                {
                    phi31 /= 1000;
                    phi3_1 /= 1000;
                }
                else if (phi31 > 999)
                {
                    phi31 /= 100;
                    phi3_1 /= 100;
                }
                else if (phi31 > 99)
                {
                    phi31 /= 10;
                    phi3_1 /= 10;
                }
                else if (phi31 >= 0 && phi31 < 10)
                {
                    phi31 *= 10;
                    phi3_1 *= 10;
                }

                // Label width minus the pixel gap between the two ticks, plus 8 px padding; a
                // negative result is replaced by 8.
                int swM = (int)(fakeWhiteboard.MeasureString(phi_elast, smallfont).Width - (scX * phi31 - scX * phi3_1));

                if (swM < 0) swM = 8;
                else swM += 8;



                // Tick x positions to the right of the origin (PhiM, Phi) and mirrored to the left
                // (PhiTopM, PhiTop). Math.Abs folds any negative coordinate back onto the image.
                Point PhiM = new Point((int)Math.Abs(origin.X + scX * phi3_1), origin.Y);
                Point Phi = new Point((int)Math.Abs(origin.X + scX * phi31), origin.Y);
                Point PhiTopM = new Point((int)Math.Abs(origin.X - scX * phi3_1), origin.Y);
                Point PhiTop = new Point((int)Math.Abs(origin.X - scX * phi31), origin.Y);

                // A positive MEd draws on the right half. Zero or negative MEd takes the mirrored
                // left branch.
                if (m_dMEd > 0) //plan direct
                {
                    fakeWhiteboard.DrawLine(greenPen, new Point(PhiM.X, origin.Y), new Point(PhiM.X, top1.Y));
                    fakeWhiteboard.DrawLine(greenPen, new Point(Phi.X, origin.Y), new Point(Phi.X, top1.Y));

                    fakeWhiteboard.DrawString(phi_elast, smallfont, drawingBrush, (float)PhiM.X, origin.Y + 4);
                    // The plastic label is dropped one text line below the elastic one so that
                    // close ticks do not print on top of each other.
                    fakeWhiteboard.DrawString(phi_pl, smallfont, drawingBrush, Phi.X, origin.Y + 4 + (int)(fakeWhiteboard.MeasureString(phi_elast, smallfont).Height));
                }

                else //plan inverse
                {
                    fakeWhiteboard.DrawLine(greenPen, new Point(PhiTopM.X, origin.Y), new Point(PhiTopM.X, top1.Y));
                    fakeWhiteboard.DrawLine(greenPen, new Point(PhiTop.X, origin.Y), new Point(PhiTop.X, top1.Y));

                    // The labels are right-aligned to their ticks, overlapping them by 4 px, so
                    // the text stays inside the left half.
                    fakeWhiteboard.DrawString(phi_elast, smallfont, drawingBrush, PhiTopM.X - (int)(widthPhi2) + 4, origin.Y + 4);

                    fakeWhiteboard.DrawString(phi_pl, smallfont, drawingBrush, PhiTop.X - (int)(widthPhi3) + 4, origin.Y + (int)fakeWhiteboard.MeasureString(phi_elast, smallfont).Height + 4);
                }

                // This first test stands apart from the chain below, so a very large Sj,ini is
                // divided twice. For example, 2,000,000 becomes 200 and then 20. Sj,el-pl is
                // divided by the same factors to keep the two step heights in proportion.
                if (m_dSjIni > 99999)
                {
                    m_dSjIni = (int)(m_dSjIni / 10000);
                    m_dSjElPl = (int)(m_dSjElPl / 10000);
                }
                if (m_dSjIni > 9999)
                {
                    m_dSjIni = (int)(m_dSjIni / 1000);
                    m_dSjElPl = (int)(m_dSjElPl / 1000);
                }
                else if (m_dSjIni > 999)
                {
                    m_dSjIni = (int)(m_dSjIni / 100);
                    m_dSjElPl = (int)(m_dSjElPl / 100);
                }

                else if (m_dSjIni > 99)
                {
                    m_dSjIni = (int)(m_dSjIni / 10);
                    m_dSjElPl = (int)(m_dSjElPl / 10);
                    // In the 100–999 case, after dividing by 10, the vertical scale is stretched
                    // or shrunk by 10/(v/10+1). For example, 250 gives 25, so the factor is 10/3.5
                    // ≈ 2.86 and scY becomes about 5.7. When the factor truncates to 1, as for 800
                    // (giving 80 and 10/9), scY becomes 2 + 9/2 = 6.5 instead.
                    if ((int)(10 / (m_dSjIni / 10.0 + 1)) == 1)
                    {
                        scY += (m_dSjIni / 10.0 + 1) / scY;
                    }
                    else scY *= (10 / (m_dSjIni / 10.0 + 1));
                }

                else if (m_dSjIni >= 0 && m_dSjIni < 10)
                {
                    m_dSjIni = (m_dSjIni * 10);
                    m_dSjElPl = (m_dSjElPl * 10);
                }
                // Both heights are truncated to whole scaled units before they are turned into
                // pixels.
                m_dSjIni = (int)(m_dSjIni);
                m_dSjElPl = (int)(m_dSjElPl);

                // If the two step heights are closer than one text line (compared in scaled
                // units), the vertical scale is doubled to pull the steps and their labels apart.
                if ((m_dSjIni - m_dSjElPl) < fakeWhiteboard.MeasureString(sji, smallfont).Height - 1)
                    scY *= 2;


                Pen linePen = new Pen(Color.Red, m_nLineThickness);
                // The Sj,ini step runs at height SjIni·scY from the vertical axis out to the
                // elastic tick, on the right side or mirrored to the left.
                Point SijeM = new Point(origin.X, (int)Math.Abs(origin.Y - m_dSjIni * scY));
                Point Sije = new Point(SijeM.X + (int)(Math.Abs(origin.X - PhiM.X)), SijeM.Y);
                Point SijeTopM = new Point(origin.X, (int)Math.Abs(origin.Y - m_dSjIni * scY));
                Point SijeTop = new Point(SijeTopM.X - (int)(Math.Abs(origin.X - PhiM.X)), SijeTopM.Y);

                if (m_dMEd > 0) //plan direct
                {
                    fakeWhiteboard.DrawLine(linePen, SijeM, Sije);
                    fakeWhiteboard.DrawString(sji, smallfont, drawingBrush, SijeM.X, SijeM.Y - fakeWhiteboard.MeasureString(sji, smallfont).Height - 1);
                }
                else // plan inverse
                {
                    fakeWhiteboard.DrawLine(linePen, SijeTop, SijeTopM);
                    fakeWhiteboard.DrawString(sji, smallfont, drawingBrush, SijeTopM.X - fakeWhiteboard.MeasureString(sji, smallfont).Width + 5, SijeTopM.Y - fakeWhiteboard.MeasureString(sji, smallfont).Height - 1);
                }



                // The Sj,el-pl step continues from the end of the Sj,ini step for the width
                // between the elastic and plastic ticks.
                Point SEPM = new Point(Sije.X, (int)Math.Abs(origin.Y - m_dSjElPl * scY));
                Point SEP = new Point(SEPM.X + Math.Abs(Phi.X - PhiM.X), SEPM.Y);
                Point SEPTopM = new Point(SijeTop.X, (int)Math.Abs(origin.Y - m_dSjElPl * scY));
                Point SEPTop = new Point(SEPTopM.X - Math.Abs(PhiTop.X - PhiTopM.X), SEPTopM.Y);


                if (m_dMEd > 0)
                {
                    float shiftWordsByPos = SEPM.X;

                    // When both steps are at the same height and their labels would collide, the
                    // Sj,el-pl label moves to just past the Sj,ini label.
                    if (IsOverlap(SijeM, SEPM, fakeWhiteboard, smallfont, sji, sjElPl, true))
                    {
                        shiftWordsByPos = SijeM.X + fakeWhiteboard.MeasureString(sji, smallfont).Width + 5;
                    }


                    fakeWhiteboard.DrawLine(linePen, SEPM, SEP);
                    // With both stiffnesses at zero, both steps lie on the axis, so this label is
                    // raised two text lines to clear the Sj,ini label.
                    if (m_dSjIni == 0 && m_dSjElPl == 0)
                        fakeWhiteboard.DrawString(sjElPl, smallfont, drawingBrush, shiftWordsByPos, SEPM.Y - fakeWhiteboard.MeasureString(sjElPl, smallfont).Height * 2 - 1);

                    else fakeWhiteboard.DrawString(sjElPl, smallfont, drawingBrush, shiftWordsByPos, SEPM.Y - fakeWhiteboard.MeasureString(sjElPl, smallfont).Height - 1);


                }
                else
                {
                    // On the left side the label is right-aligned to end 5 px past the step's
                    // inner end. On overlap it is placed left of the Sj,ini label.
                    float shiftWordsByPos = SEPTopM.X - fakeWhiteboard.MeasureString(sjElPl, smallfont).Width + 5;
                    if (IsOverlap(SijeTopM, SEPTopM, fakeWhiteboard, smallfont, sji, sjElPl, false))
                    {
                        shiftWordsByPos = SijeTopM.X - fakeWhiteboard.MeasureString(sji, smallfont).Width + 5 - fakeWhiteboard.MeasureString(sjElPl, smallfont).Width;
                    }

                    fakeWhiteboard.DrawLine(linePen, SEPTop, SEPTopM);
                    if (m_dSjIni == 0 && m_dSjElPl == 0)
                        fakeWhiteboard.DrawString(sjElPl, smallfont, drawingBrush, shiftWordsByPos, SEPTopM.Y - fakeWhiteboard.MeasureString(sjElPl, smallfont).Height * 2 - 1);

                    else fakeWhiteboard.DrawString(sjElPl, smallfont, drawingBrush, shiftWordsByPos, SEPTopM.Y - fakeWhiteboard.MeasureString(sjElPl, smallfont).Height - 1);

                }

                // The zero-stiffness segment after plastic rotation runs from the plastic tick
                // halfway toward the axis end.
                Point MPosC = new Point(SEP.X + (top2.X - SEP.X) / 2, origin.Y);
                Point MNegC = new Point(SEPTop.X - (SEPTop.X - OO.X) / 2, origin.Y);
                if (m_dMEd > 0)
                {
                    fakeWhiteboard.DrawLine(linePen, new Point(SEP.X, origin.Y), MPosC);
                }
                else
                {
                    fakeWhiteboard.DrawLine(linePen, MNegC, new Point(SEPTop.X, origin.Y));
                }

                // Open 5×5 arrowheads mark the positive ends of both axes, each 20 px long, with
                // the axis titles set beside them.
                AdjustableArrowCap cap = new AdjustableArrowCap(5, 5, false);
                Pen penCap = new Pen(Color.Black, m_nLineThickness);
                penCap.StartCap = LineCap.Round;
                penCap.CustomEndCap = cap;

                fakeWhiteboard.DrawLine(penCap, top1, new Point(top1.X, top1.Y - 20));
                fakeWhiteboard.DrawString(s, bigfont, drawingBrush, top1.X - fakeWhiteboard.MeasureString(s, bigfont).Width, (top1.Y - 20) - fakeWhiteboard.MeasureString(s, bigfont).Height);

                fakeWhiteboard.DrawLine(penCap, new Point(top2.X - 20, top2.Y), top2);

                fakeWhiteboard.DrawString(phi_word, bigfont, drawingBrush, top2.X + 1, origin.Y + 4);

                // Moment scale, built from the same 400 px base as the stiffness scale, giving 2
                // px per unit.
                double osX = nDimX1 / 200;
                double osY = nDimY1 / 200;

                // MjRd and 2/3 MjRd are normalised with the same power-of-ten steps as the
                // rotations, using integer arithmetic.
                int MjRd1 = (int)m_dMjRd;

                int MjRd2 = (int)(2.0 / 3.0 * m_dMjRd);


                if (MjRd1 > 9999)
                {
                    MjRd1 /= 1000;
                    MjRd2 /= 1000;
                }
                else if (MjRd1 > 999)
                {
                    MjRd1 /= 100;
                    MjRd2 /= 100;
                }
                else if (MjRd1 > 99)
                {
                    MjRd1 /= 10;
                    MjRd2 /= 10;
                    // These are integer divisions. For example, MjRd 250 gives 25, then 10/(2+1) =
                    // 3, so osY becomes 6.
                    if ((int)(10 / (MjRd1 / 10 + 1)) == 1)
                    {
                        osY += (MjRd1 / 10 + 1) / osY;
                    }
                    else osY *= (10 / (MjRd1 / 10 + 1));
                }

                else if (MjRd1 >= 0 && MjRd1 < 10)
                {
                    MjRd1 *= 10;
                    MjRd2 *= 10;
                }


                // Pixel heights of MjRd and 2/3 MjRd above the axis (MjR1, MjR2) and below it
                // (MR2, MR3).
                Point MjR1 = new Point(origin.X, (int)Math.Abs(origin.Y - MjRd1 * osY));
                Point MjR2 = new Point(origin.X, (int)Math.Abs(origin.Y - MjRd2 * osY));
                Point MR2 = new Point(origin.X, (int)Math.Abs(origin.Y + MjRd1 * osY));
                Point MR3 = new Point(origin.X, (int)Math.Abs(origin.Y + MjRd2 * osY));


                int f, g;
                if (m_dMEd > 0)
                {
                    if (m_dMjRd != 0)
                    {
                        // Scales the MjRd height by |MEd|/MjRd to get MEd's height. For example, a
                        // 100 px MjRd height with MEd = MjRd/2 gives f = 50. When MjRd is zero,
                        // the unscaled height is used.
                        f = (int)(((origin.Y - MjR1.Y) * Math.Abs(m_dMEd)) / (m_dMjRd));
                        g = (int)(((MR2.Y - origin.Y) * Math.Abs(m_dMEd)) / (m_dMjRd));
                    }
                    else
                    {
                        f = (int)(origin.Y - MjR1.Y);
                        g = (int)(origin.Y + MjR1.Y);
                    }

                    Point M_1 = new Point(origin.X, origin.Y - f);
                    Point M_2 = new Point(top2.X, origin.Y - f);
                    Point M_3 = new Point(OO.X, origin.Y + g);
                    Point M_4 = new Point(origin.X, origin.Y + g);
                }


                if (m_dMEd > 0) //direct 
                {
                    // For positive MEd, the MEd value and case name are right-aligned to the
                    // horizontal axis end, halfway up the upper half. For zero or negative MEd
                    // they start at the left axis end. The case name is set one line plus 5 px
                    // lower.
                    fakeWhiteboard.DrawString(jMed, smallfont, drawingBrush,
                                    top2.X - (int)fakeWhiteboard.MeasureString(jMed, smallfont).Width, top1.Y + ((origin.Y - top1.Y) / 2));
                    fakeWhiteboard.DrawString(herName, smallfont, drawingBrush, top2.X - (int)fakeWhiteboard.MeasureString(herName, smallfont).Width,
                        top1.Y + ((origin.Y - top1.Y) / 2) + (int)fakeWhiteboard.MeasureString(herName, smallfont).Height + 5);
                }

                else // inverse
                {
                    fakeWhiteboard.DrawString(jMed, smallfont, drawingBrush, OO.X,
                                    top1.Y + ((origin.Y - top1.Y) / 2));
                    fakeWhiteboard.DrawString(herName, smallfont, drawingBrush, OO.X,
                        top1.Y + ((origin.Y - top1.Y) / 2) + (int)fakeWhiteboard.MeasureString(herName, smallfont).Height + 5);
                }





                // File.Create replaces any existing file at the path; the folder was prepared by
                // the constructor.
                FileStream fs = File.Create(m_sOutputPath);
                ph_CheckBmp1.Save(fs, ImageFormat.Jpeg);

                penCap.Dispose();
                fakeWhiteboard.Dispose();
                ph_CheckBmp1.Dispose();

                fs.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a label template without '=', ends here and is reported
                // only as false.
                string m = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Removes the digits that directly follow the first '.', keeping what comes after them, so
        /// "12345.67 " becomes "12345 ". Text without '.' is returned unchanged, and pieces after a
        /// second '.' are not kept.
        /// </summary>
        private void noDigits(string toFormat, out string resultedString)
        {
            if (toFormat.Contains("."))
            {
                //dont need them
                string[] spltV = toFormat.Split('.');
                char[] addPart = spltV[1].ToCharArray();
                int iwc = 0;
                for (int k = 0; k < addPart.Length; k++)
                {
                    bool isDigit = false;
                    if (addPart[k] >= '0' && addPart[k] <= '9')
                        isDigit = true;

                    if (!isDigit)
                    {
                        iwc = k;
                        break;
                    }
                }

                // iwc is the index of the first non-digit after the '.', so everything from that
                // character onward is appended to the integer part.
                string remaining = spltV[1].Substring(iwc, spltV[1].Length - iwc);
                resultedString = spltV[0] + remaining;
                return;
            }
            else
            {
                resultedString = toFormat;
                return;
            }
        }

        /// <summary>
        /// Keeps the text before the first '=' and appends "=" plus the value in the "Rotation"
        /// format; anything after a second '=' is dropped.
        /// </summary>
        private void eFormat(string toFormat, double m_dValue, out string resultedString)
        {
            string[] dhMessage = toFormat.Split('=');
            string strVslue = GenericString.Format("{0:Rotation}", m_dValue);
            resultedString = dhMessage[0] + "=" + strVslue;
        }

        /// <summary>
        /// Keeps the text before the first '/', which cuts a per-radian unit suffix such as "/rad".
        /// </summary>
        private void uMFormat(string toFormat, out string resultedString)
        {
            string[] spltV = toFormat.Split('/');
            resultedString = spltV[0];
        }

        /// <summary>
        /// Returns the text after the first '=' starting at its first ASCII letter. For "S =
        /// 12345.67 kNm/rad" that is "kNm/rad". If there are no letters, the whole right side is
        /// returned. Input with no '=' throws IndexOutOfRangeException, which the drawing pass
        /// turns into false.
        /// </summary>
        private void getStiffnessRotationUnit(string toUse, out string unit)
        {
            int start = 0;
            string units = toUse.Split('=')[1];

            for (int j = 0; j < units.Length; j++)
            {
                if ((units[j] >= 'a' && units[j] <= 'z') || (units[j] >= 'A' && units[j] <= 'Z'))
                {
                    start = j;
                    break;
                }
            }

            unit = units.Substring(start);           
        }

        /// <summary>
        /// Labels at different heights never count as overlapping. For labels at the same height,
        /// each is given a horizontal span, and the test reports whether either end of the second
        /// span lies strictly inside the first.
        /// </summary>
        private bool IsOverlap(Point p1, Point p2, Graphics gr, Font font, string text1, string text2,bool bPos)
        {
            bool ret = false;
            if (p1.Y == p2.Y)
            {
                float pos1_start=0.0f, pos1_end=0.0f, pos2_start=0.0f, pos2_end=0.0f;

                if (bPos)
                {
                    pos1_start = (float)p1.X;
                    pos1_end = (float)(p1.X + gr.MeasureString(text1, font).Width + 5);

                    pos2_start = (float)(p2.X);
                    pos2_end = (float)(p2.X + gr.MeasureString(text2, font).Width + 5);
                }
                else {
                    // For left-side labels, a span ends at X+10: it starts at X − width + 5 and
                    // extends width + 5.
                    pos1_start = (float)(p1.X - gr.MeasureString(text1, font).Width + 5);
                    pos1_end = (float)(pos1_start + gr.MeasureString(text1, font).Width + 5);

                    pos2_start = (float)(p2.X - gr.MeasureString(text2, font).Width + 5);
                    pos2_end = (float)(pos2_start + gr.MeasureString(text2, font).Width + 5);
                }

                // Both comparisons are strict, so spans that only touch at an edge do not count as
                // overlapping.
                if ((pos1_start < pos2_start && pos2_start < pos1_end) ||
                    (pos1_start < pos2_end && pos2_end < pos1_end))
                {
                    ret = true;
                }
            }

            return ret;
        }
    }
}
