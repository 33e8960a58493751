/*
 * Works out, for a joint whose bolt rows are given as a sequence of spacings in
 * BoltPattern.IntermedDistRows, which spacing gaps carry column stiffeners, which gaps meet
 * plate-side features, and which rows fall inside a height band. getStiffenerIndexes turns each
 * requested part (cap plate, three column stiffeners, an S2 stiffener, a Morris stiffener and
 * ribs) into a target height. It finds the gap holding that height by walking the running sum of
 * spacings, then stores offset, thickness and weld size in that gap's row of stiffenerDataCol.
 * Gaps are claimed in a fixed order, and later blocks take over a claimed gap only after comparing
 * offsets, while ribs never take over, so reordering the blocks changes the result. It reads
 * instance fields such as m_dTopSecOff, m_dSecBeamHeight and m_dHaunchHeight, and writes
 * m_dDistFromPlTopToMorrisStiff as a side result.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using JointDesignUtils;
using DotNetRoots;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign :
        AstSTEELAUTOMATIONLib.INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Outputs: columnIndex lists gaps that received a column part, plateIndex lists gaps tied
        /// to plate-side heights, and boltsIndex lists row numbers i1 + 1 lying between two
        /// heights. stiffenerDataCol holds, per gap, the offset (column 0), thickness (column 1)
        /// and weld size (column 2). The two int outputs name the Morris and S2 gaps, or -1 when
        /// not set. IntermedDistRows is always read at index 0, so it must hold at least one entry.
        /// </summary>
        private void getStiffenerIndexes(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out ArrayList columnIndex, out ArrayList plateIndex, out ArrayList boltsIndex, out double[,] stiffenerDataCol, out int nMorrisStiffIndex, out int nIntermStiffIndex)
        {
            // Left at -1 unless the Morris block, or the S2 block with nS2Side other than 1,
            // assigns a gap below.
            nMorrisStiffIndex = -1;
            nIntermStiffIndex = -1;

            // The top distance decides where the cap plate lands: a positive value means gap 0,
            // otherwise a search along the rows.
            double dDistFromPlTopToFirstRow = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
            double dDistFromPlBotToLastRow = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);

            columnIndex = new ArrayList();
            plateIndex = new ArrayList();
            boltsIndex = new ArrayList();
            // One row per gap, nv + 1 rows, so indexes 0 to nv are valid; rows never claimed keep
            // the zeros of a new double array.
            stiffenerDataCol = new double[BoltPattern.nv + 1, 3];
            // The cap plate is handled first, while columnIndex is still empty, so it never
            // competes with another part.
            if (fillerData.nCapPlateType != 0)
            {
                if (dDistFromPlTopToFirstRow > 0)
                {
                    // A positive top distance gives gap 0 a negative offset of the distance plus
                    // half the thickness, e.g. distance 20 and thickness 10 give -25.
                    stiffenerDataCol[0, 0] = -dDistFromPlTopToFirstRow - fillerData.dCapPlateThickness / 2;
                    stiffenerDataCol[0, 1] = fillerData.dCapPlateThickness;
                    stiffenerDataCol[0, 2] = fillerData.dWeldCapPlateFlange;
                    columnIndex.Add(0);
                }
                else
                {
                    // With a zero or negative top distance, the height -dDistFromPlTopToFirstRow
                    // is searched along the running sum of spacings; nRowIndex stays 0 when the
                    // first spacing already reaches it.
                    int nRowIndex = 0;
                    double dDisFromPlateTop = BoltPattern.IntermedDistRows[0];
                    if (dDisFromPlateTop < -dDistFromPlTopToFirstRow)
                    {
                        for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                        {
                            dDisFromPlateTop += BoltPattern.IntermedDistRows[i1];
                            if (dDisFromPlateTop > -dDistFromPlTopToFirstRow)
                            {
                                // Undoing the last addition leaves dDisFromPlateTop as the length
                                // of all gaps before nRowIndex, so offsets are measured from the
                                // start of that gap. Example: spacings 50, 80, 80 and height 100
                                // give sums 50 then 130, so gap 1 with 50 before it.
                                dDisFromPlateTop -= BoltPattern.IntermedDistRows[i1];
                                nRowIndex = i1;
                                break;
                            }
                        }
                    }
                    // ArrayList.Contains compares the boxed ints with Equals, so the check works
                    // by value.
                    if (!columnIndex.Contains(nRowIndex))
                    {
                        // Offset is the height minus the length before the gap minus half the
                        // thickness; with the example above and thickness 10 it is 100 - 50 - 5 =
                        // 45.
                        stiffenerDataCol[nRowIndex, 0] = -dDistFromPlTopToFirstRow - dDisFromPlateTop - fillerData.dCapPlateThickness / 2;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dCapPlateThickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldCapPlateFlange;
                        columnIndex.Add(nRowIndex);
                    }
                }
            }
            // Column stiffener 1 follows m_dTopSecOff, and a negative m_dTopSecOff always sends it
            // to gap 0.
            if (fillerData.nColumnStiff1Type != 0)
            {
                if (m_dTopSecOff < 0)
                {
                    // The offset starts at m_dTopSecOff plus half the thickness. nJustification1
                    // of 1 subtracts half the thickness and 2 subtracts the whole, while any other
                    // value keeps the start, so 1 yields m_dTopSecOff itself.
                    double dPosOfStiff1Sec = m_dTopSecOff + fillerData.dColumnStiff1Thickness / 2;
                    switch (fillerData.nJustification1)
                    {
                        case 1:
                            dPosOfStiff1Sec -= fillerData.dColumnStiff1Thickness / 2;
                            break;
                        case 2:
                            dPosOfStiff1Sec -= 1.0 * fillerData.dColumnStiff1Thickness;
                            break;
                    }
                    // If the cap plate already holds gap 0, stiffener 1 replaces it when the
                    // stored offset, or its absolute value, is larger than the new offset;
                    // otherwise the cap plate data stays.
                    if (!columnIndex.Contains(0))
                    {
                        stiffenerDataCol[0, 0] = dPosOfStiff1Sec;
                        stiffenerDataCol[0, 1] = fillerData.dColumnStiff1Thickness;
                        stiffenerDataCol[0, 2] = fillerData.dWeldStiffFlange;
                        columnIndex.Add(0);
                    }
                    else if (stiffenerDataCol[0, 0] > dPosOfStiff1Sec || Math.Abs(stiffenerDataCol[0, 0]) > dPosOfStiff1Sec)
                    {
                        stiffenerDataCol[0, 0] = dPosOfStiff1Sec;
                        stiffenerDataCol[0, 1] = fillerData.dColumnStiff1Thickness;
                        stiffenerDataCol[0, 2] = fillerData.dWeldStiffFlange;
                    }
                }
                else
                {
                    int nRowIndex = 0;
                    // When the first spacing already passes the height, nothing is rolled back, so
                    // dDisFromPlateTop keeps IntermedDistRows[0] and the gap 0 offset is measured
                    // from the end of the first spacing rather than its start.
                    double dDisFromPlateTop = BoltPattern.IntermedDistRows[0];
                    if (dDisFromPlateTop < m_dTopSecOff)
                    {
                        for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                        {
                            dDisFromPlateTop += BoltPattern.IntermedDistRows[i1];
                            if (dDisFromPlateTop > m_dTopSecOff)
                            {
                                dDisFromPlateTop -= BoltPattern.IntermedDistRows[i1];
                                nRowIndex = i1;
                                break;
                            }
                        }
                    }
                    // Example: spacings 50, 80, 80, m_dTopSecOff 150 and thickness 10 give gap 2
                    // with 130 before it, so 150 - 130 + 5 = 25, then 20 for justification 1 or 15
                    // for 2.
                    double dPosOfStiff1Sec = m_dTopSecOff - dDisFromPlateTop + fillerData.dColumnStiff1Thickness / 2;
                    switch (fillerData.nJustification1)
                    {
                        case 1:
                            dPosOfStiff1Sec -= fillerData.dColumnStiff1Thickness / 2;
                            break;
                        case 2:
                            dPosOfStiff1Sec -= 1.0 * fillerData.dColumnStiff1Thickness;
                            break;
                    }
                    // An occupied gap is taken over only when the stored offset is larger, so
                    // within one gap the part with the smaller offset wins.
                    if (!columnIndex.Contains(nRowIndex))
                    {
                        stiffenerDataCol[nRowIndex, 0] = dPosOfStiff1Sec;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dColumnStiff1Thickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                        columnIndex.Add(nRowIndex);
                    }
                    else if (stiffenerDataCol[nRowIndex, 0] > dPosOfStiff1Sec)
                    {
                        stiffenerDataCol[nRowIndex, 0] = dPosOfStiff1Sec;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dColumnStiff1Thickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                    }
                }
            }
            // Stiffener 2 is skipped unless nColumnStiffeningType is 0, whereas the Morris and rib
            // blocks below require it to be 1.
            if (fillerData.nColumnStiff2Type != 0 && fillerData.nColumnStiffeningType == 0)
            {
                int nRowIndex = 0;
                // The height is m_dSecBeamHeight + m_dTopSecOff less the full thickness.
                // nJustification2 then adds half or the whole thickness, the opposite direction to
                // stiffener 1, so justification 2 ends half a thickness past m_dSecBeamHeight +
                // m_dTopSecOff within the gap.
                double dPosOfStiff2Sec = m_dSecBeamHeight + m_dTopSecOff - fillerData.dColumnStiff2Thickness;
                double dDisFromPlateTop = BoltPattern.IntermedDistRows[0];
                if (dDisFromPlateTop < dPosOfStiff2Sec)
                {
                    for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                    {
                        dDisFromPlateTop += BoltPattern.IntermedDistRows[i1];
                        if (dDisFromPlateTop > dPosOfStiff2Sec)
                        {
                            dDisFromPlateTop -= BoltPattern.IntermedDistRows[i1];
                            nRowIndex = i1;
                            break;
                        }
                    }
                }
                dPosOfStiff2Sec = dPosOfStiff2Sec - dDisFromPlateTop + fillerData.dColumnStiff2Thickness / 2;
                switch (fillerData.nJustification2)
                {
                    case 1:
                        dPosOfStiff2Sec += fillerData.dColumnStiff2Thickness / 2;
                        break;
                    case 2:
                        dPosOfStiff2Sec += 1.0 * fillerData.dColumnStiff2Thickness;
                        break;
                }
                if (!columnIndex.Contains(nRowIndex))
                {
                    stiffenerDataCol[nRowIndex, 0] = dPosOfStiff2Sec;
                    stiffenerDataCol[nRowIndex, 1] = fillerData.dColumnStiff2Thickness;
                    stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                    columnIndex.Add(nRowIndex);
                }
                else if (stiffenerDataCol[nRowIndex, 0] > dPosOfStiff2Sec)
                {
                    stiffenerDataCol[nRowIndex, 0] = dPosOfStiff2Sec;
                    stiffenerDataCol[nRowIndex, 1] = fillerData.dColumnStiff2Thickness;
                    stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                }
            }
            if (fillerData.nColumnStiff3Type != 0)
            {
                int nRowIndex = 0;
                // Stiffener 3 repeats stiffener 2's search and justification one m_dHaunchHeight
                // further down the running sum, with no stiffening-type condition.
                double dPosOfStiff3Sec = m_dSecBeamHeight + m_dTopSecOff + m_dHaunchHeight - fillerData.dColumnStiff3Thickness;
                double dDisFromPlateTop = BoltPattern.IntermedDistRows[0];
                if (dDisFromPlateTop < dPosOfStiff3Sec)
                {
                    for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                    {
                        dDisFromPlateTop += BoltPattern.IntermedDistRows[i1];
                        if (dDisFromPlateTop > dPosOfStiff3Sec)
                        {
                            dDisFromPlateTop -= BoltPattern.IntermedDistRows[i1];
                            nRowIndex = i1;
                            break;
                        }
                    }
                }
                dPosOfStiff3Sec = dPosOfStiff3Sec - dDisFromPlateTop + fillerData.dColumnStiff3Thickness / 2;
                switch (fillerData.nJustification3)
                {
                    case 1:
                        dPosOfStiff3Sec += fillerData.dColumnStiff3Thickness / 2;
                        break;
                    case 2:
                        dPosOfStiff3Sec += 1.0 * fillerData.dColumnStiff3Thickness;
                        break;
                }
                if (!columnIndex.Contains(nRowIndex))
                {
                    stiffenerDataCol[nRowIndex, 0] = dPosOfStiff3Sec;
                    stiffenerDataCol[nRowIndex, 1] = fillerData.dColumnStiff3Thickness;
                    stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                    columnIndex.Add(nRowIndex);
                }
                else if (stiffenerDataCol[nRowIndex, 0] > dPosOfStiff3Sec)
                {
                    stiffenerDataCol[nRowIndex, 0] = dPosOfStiff3Sec;
                    stiffenerDataCol[nRowIndex, 1] = fillerData.dColumnStiff3Thickness;
                    stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                }
            }
            if (fillerData.nS2Present == 1)
            {
                int nRowIndex = 0;
                // Here the local dPosOfStiff3Sec holds the S2 height, dS2TopDistance +
                // m_dTopSecOff, not stiffener 3's.
                double dPosOfStiff3Sec = fillerData.dS2TopDistance + m_dTopSecOff;
                double dDisFromPlateTop = BoltPattern.IntermedDistRows[0];
                if (dDisFromPlateTop < dPosOfStiff3Sec)
                {
                    for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                    {
                        dDisFromPlateTop += BoltPattern.IntermedDistRows[i1];
                        if (dDisFromPlateTop > dPosOfStiff3Sec)
                        {
                            dDisFromPlateTop -= BoltPattern.IntermedDistRows[i1];
                            nRowIndex = i1;
                            break;
                        }
                    }
                }

                // nS2Side selects where S2 is recorded: 0 gives the column data only, 1 gives
                // plateIndex only, and any other value gives both.
                if (fillerData.nS2Side != 1)
                {
                    if (!columnIndex.Contains(nRowIndex))
                    {
                        // No justification is applied; the offset is height minus the length
                        // before the gap plus half of dS2Thickness.
                        stiffenerDataCol[nRowIndex, 0] = dPosOfStiff3Sec - dDisFromPlateTop + fillerData.dS2Thickness / 2;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dS2Thickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                        columnIndex.Add(nRowIndex);
                    }
                    else if (stiffenerDataCol[nRowIndex, 0] > dPosOfStiff3Sec - dDisFromPlateTop + fillerData.dS2Thickness / 2)
                    {
                        stiffenerDataCol[nRowIndex, 0] = dPosOfStiff3Sec - dDisFromPlateTop + fillerData.dS2Thickness / 2;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dS2Thickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                    }
                    // Set even when S2 lost the offset comparison, so it names the gap, not proof
                    // that S2 data is stored there.
                    nIntermStiffIndex = nRowIndex;
                }

                if (fillerData.nS2Side != 0)
                    plateIndex.Add(nRowIndex);
            }
            // Reset on every call, so it stays 0 unless the Morris block runs.
            m_dDistFromPlTopToMorrisStiff = 0;
            if (fillerData.nColumnStiffeningType == 1 && !Utils.Equals(fillerData.dMorrisThickness, 0))
            {
                // The top (true) and bottom (false) counts from getNumberOfOuterBolts pick one of
                // three rules: no top count, nMorrisStartFrom of 0, or a clamped start gap.
                int nAboveTopSec = getNumberOfOuterBolts(BoltPattern, true, false);
                int nBelowBotSec = getNumberOfOuterBolts(BoltPattern, false, false);
                int nRowIndex = 0;
                if (nAboveTopSec == 0)
                {
                    // The requested start gap is capped at nv - nBelowBotSec; e.g. nv 6 with 2
                    // below caps a request of 5 to 4.
                    if (fillerData.nMorrisStartFrom > BoltPattern.nv - nBelowBotSec)
                        nRowIndex = BoltPattern.nv - nBelowBotSec;
                    else
                        nRowIndex = fillerData.nMorrisStartFrom;

                    if (!columnIndex.Contains(nRowIndex))
                    {
                        // The Morris stiffener sits at mid-gap, half the gap's spacing.
                        stiffenerDataCol[nRowIndex, 0] = BoltPattern.IntermedDistRows[nRowIndex] / 2;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dMorrisThickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                        columnIndex.Add(nRowIndex);
                    }
                    else if (stiffenerDataCol[nRowIndex, 0] > BoltPattern.IntermedDistRows[nRowIndex] / 2)
                    {
                        stiffenerDataCol[nRowIndex, 0] = BoltPattern.IntermedDistRows[nRowIndex] / 2;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dMorrisThickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                    }
                    // The distance from the plate top is all earlier spacings plus half this one,
                    // with half the thickness added at the end; spacings 50, 80, 80, gap 2 and
                    // thickness 10 give 50 + 80 + 40 + 5 = 175.
                    for (int i1 = 0; i1 < nRowIndex; i1++)
                    {
                        m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[i1];
                    }
                    m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[nRowIndex] / 2;
                    nMorrisStiffIndex = nRowIndex;
                }
                else if (fillerData.nMorrisStartFrom == 0)
                {
                    // With nMorrisStartFrom 0 the stiffener follows m_dTopSecOff, and nothing is
                    // placed when m_dTopSecOff is zero or negative; nMorrisStiffIndex then stays
                    // -1, yet half the thickness is still added to the distance.
                    if (m_dTopSecOff > 0)
                    {
                        double dRowDistSum = BoltPattern.IntermedDistRows[0];
                        double dSingleRow = dRowDistSum;
                        if (dRowDistSum < m_dTopSecOff)
                        {

                            for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                            {
                                dRowDistSum += BoltPattern.IntermedDistRows[i1];
                                if (dRowDistSum > m_dTopSecOff)
                                {
                                    dRowDistSum -= BoltPattern.IntermedDistRows[i1];
                                    dSingleRow = BoltPattern.IntermedDistRows[i1];
                                    nRowIndex = i1;
                                    break;
                                }
                            }
                        }
                        if (!columnIndex.Contains(nRowIndex))
                        {
                            // Offset is the gap's spacing minus how far m_dTopSecOff lies into it;
                            // spacings 50, 80, 80 with m_dTopSecOff 100 give gap 1 and 80 - (100 -
                            // 50) = 30. The recorded plate-top distance still uses half the gap,
                            // 50 + 40.
                            stiffenerDataCol[nRowIndex, 0] = dSingleRow - (m_dTopSecOff - dRowDistSum);
                            stiffenerDataCol[nRowIndex, 1] = fillerData.dMorrisThickness;
                            stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                            columnIndex.Add(nRowIndex);
                        }
                        else if (stiffenerDataCol[nRowIndex, 0] > dSingleRow - (m_dTopSecOff - dRowDistSum)
                            || (nRowIndex == 0 && Math.Abs(stiffenerDataCol[nRowIndex, 0]) > dSingleRow - (m_dTopSecOff - dRowDistSum)))
                        {
                            // For gap 0 the absolute value of the stored offset is also compared,
                            // which catches the negative offset left by a cap plate.
                            stiffenerDataCol[nRowIndex, 0] = dSingleRow - (m_dTopSecOff - dRowDistSum);
                            stiffenerDataCol[nRowIndex, 1] = fillerData.dMorrisThickness;
                            stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                        }
                        for (int i1 = 0; i1 < nRowIndex; i1++)
                        {
                            m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[i1];
                        }
                        m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[nRowIndex] / 2;
                        nMorrisStiffIndex = nRowIndex;
                    }
                }
                else
                {
                    // Otherwise the start gap is clamped between nAboveSec and nBelowSec, with the
                    // lower bound tested first.
                    int nAboveSec = 1;
                    // nBelowSec is nv less both outer counts; if nAboveSec exceeds it, the first
                    // test wins and nAboveSec is used.
                    int nBelowSec = BoltPattern.nv - nAboveTopSec - nBelowBotSec;
                    double dRowDistSum = BoltPattern.IntermedDistRows[0];
                    if (dRowDistSum < m_dTopSecOff)
                    {
                        for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                        {
                            // nAboveSec becomes the first gap whose midpoint lies past
                            // m_dTopSecOff and stays 1 otherwise. Example: spacings 50, 80, 80,
                            // m_dTopSecOff 100 give 50, 90, 130, 170, so gap 2.
                            dRowDistSum += BoltPattern.IntermedDistRows[i1] / 2;
                            if (dRowDistSum > m_dTopSecOff)
                            {
                                nAboveSec = i1;
                                break;
                            }
                            dRowDistSum += BoltPattern.IntermedDistRows[i1] / 2;
                        }
                    }
                    if (fillerData.nMorrisStartFrom < nAboveSec)
                        nRowIndex = nAboveSec;
                    else if (fillerData.nMorrisStartFrom > nBelowSec)
                        nRowIndex = nBelowSec;
                    else
                        nRowIndex = fillerData.nMorrisStartFrom;

                    if (!columnIndex.Contains(nRowIndex))
                    {
                        stiffenerDataCol[nRowIndex, 0] = BoltPattern.IntermedDistRows[nRowIndex] / 2;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dMorrisThickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                        columnIndex.Add(nRowIndex);
                    }
                    else if (stiffenerDataCol[nRowIndex, 0] > BoltPattern.IntermedDistRows[nRowIndex] / 2)
                    {
                        stiffenerDataCol[nRowIndex, 0] = BoltPattern.IntermedDistRows[nRowIndex] / 2;
                        stiffenerDataCol[nRowIndex, 1] = fillerData.dMorrisThickness;
                        stiffenerDataCol[nRowIndex, 2] = fillerData.dWeldStiffFlange;
                    }
                    for (int i1 = 0; i1 < nRowIndex; i1++)
                    {
                        m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[i1];
                    }
                    m_dDistFromPlTopToMorrisStiff += BoltPattern.IntermedDistRows[nRowIndex] / 2;
                    nMorrisStiffIndex = nRowIndex;
                }
                // Added after any of the three rules, including the one that placed nothing.
                m_dDistFromPlTopToMorrisStiff += fillerData.dMorrisThickness / 2;
            }
            // Ribs require nCreateRib 1, a nonzero dRibThickness and stiffening type 1, and never
            // replace a part already in a gap.
            if (fillerData.nCreateRib == 1 && !Utils.Equals(fillerData.dRibThickness, 0) && fillerData.nColumnStiffeningType == 1)
            {
                if (!columnIndex.Contains(fillerData.nRibStartFrom))
                {
                    stiffenerDataCol[fillerData.nRibStartFrom, 0] = BoltPattern.IntermedDistRows[fillerData.nRibStartFrom] / 2;
                    stiffenerDataCol[fillerData.nRibStartFrom, 1] = fillerData.dRibThickness;
                    stiffenerDataCol[fillerData.nRibStartFrom, 2] = fillerData.dWeldStiffFlange;
                    columnIndex.Add(fillerData.nRibStartFrom);
                }

                // Ribs fill nRibNumber consecutive gaps from nRibStartFrom, each at mid-gap, and
                // the start gap is tried even when nRibNumber is 0 or 1. nRibStartFrom +
                // nRibNumber - 1 must stay within both IntermedDistRows and stiffenerDataCol, or
                // the indexing throws IndexOutOfRangeException.
                for (int i1 = 1; i1 < fillerData.nRibNumber; i1++)
                {
                    if (!columnIndex.Contains(fillerData.nRibStartFrom + i1))
                    {
                        stiffenerDataCol[fillerData.nRibStartFrom + i1, 0] = BoltPattern.IntermedDistRows[fillerData.nRibStartFrom + i1] / 2;
                        stiffenerDataCol[fillerData.nRibStartFrom + i1, 1] = fillerData.dRibThickness;
                        stiffenerDataCol[fillerData.nRibStartFrom + i1, 2] = fillerData.dWeldStiffFlange;
                        columnIndex.Add(fillerData.nRibStartFrom + i1);
                    }
                }
            }
            #region Create plateIndex array
            // plateIndex gets the gap holding m_dTopSecOff, or gap 0 when it is negative; only the
            // index is needed, so unlike the stiffener searches the sum is not rolled back.
            if (m_dTopSecOff < 0)
            {
                if (!plateIndex.Contains(0))
                    plateIndex.Add(0);
            }
            else
            {
                int nTopSecRow = 0;
                double dRowDistSum = BoltPattern.IntermedDistRows[0];
                if (dRowDistSum < m_dTopSecOff)
                {
                    for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                    {
                        dRowDistSum += BoltPattern.IntermedDistRows[i1];
                        if (dRowDistSum > m_dTopSecOff)
                        {
                            nTopSecRow = i1;
                            break;
                        }
                    }
                }
                if (!plateIndex.Contains(nTopSecRow))
                    plateIndex.Add(nTopSecRow);
            }

            int nLastRow = 0;
            // The next two searches add the gaps holding m_dSecBeamHeight + m_dTopSecOff -
            // m_dSecBeamFlangeThick and the haunch height less half m_dHaunchFlange; a height
            // beyond the last sum leaves index 0, and Contains keeps each gap once.
            double dRowDistSum2 = m_dSecBeamHeight + m_dTopSecOff - m_dSecBeamFlangeThick;
            double dRowSum = BoltPattern.IntermedDistRows[0];
            if (dRowSum < dRowDistSum2)
            {
                for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                {
                    dRowSum += BoltPattern.IntermedDistRows[i1];
                    if (dRowSum > dRowDistSum2)
                    {
                        nLastRow = i1;
                        break;
                    }
                }
            }
            if (!plateIndex.Contains(nLastRow))
                plateIndex.Add(nLastRow);

            int nFirstRow = 0;
            double dRowDistSum3 = m_dSecBeamHeight + m_dTopSecOff + m_dHaunchHeight - m_dHaunchFlange / 2;

            double dRowSum1 = BoltPattern.IntermedDistRows[0];
            if (dRowSum1 < dRowDistSum3)
            {
                for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                {
                    dRowSum1 += BoltPattern.IntermedDistRows[i1];
                    if (dRowSum1 > dRowDistSum3)
                    {
                        nFirstRow = i1;
                        break;
                    }
                }
            }
            if (!plateIndex.Contains(nFirstRow))
                plateIndex.Add(nFirstRow);
            
            // boltsIndex collects i1 + 1 for every running sum from the second onward that
            // Utils.dblValueBetween places between dTopLoc and dBottomLoc, without stopping at the
            // first match. Nothing is added when the first spacing already reaches dBottomLoc.
            double dTopLoc = m_dTopSecOff + m_dSecBeamHeight;
            double dBottomLoc = m_dSecBeamHeight + m_dTopSecOff + m_dHaunchHeight - m_dHaunchFlange;
            double dRowDistSumx = BoltPattern.IntermedDistRows[0];
            if (dRowDistSumx < dBottomLoc)
            {
                for (int i1 = 1; i1 < BoltPattern.IntermedDistRows.Length; i1++)
                {
                    dRowDistSumx += BoltPattern.IntermedDistRows[i1];

                    if (Utils.dblValueBetween(dRowDistSumx, dTopLoc, dBottomLoc))
                    {
                        boltsIndex.Add(i1 + 1);
                    }
                }
            }
            // Sorting puts both lists in ascending gap order, since they were filled in part
            // order; boltsIndex is already ascending because i1 only grows.
            plateIndex.Sort();
            columnIndex.Sort();
            #endregion
        }
    }
}
