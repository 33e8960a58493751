/*
 * Writes pass/fail checks into a design report: each method adds a paragraph built from a prompt
 * template keyed by sInequality and the compared values, then a verdict paragraph whose style
 * marks success, failure or warning. Every method returns eVerificationIsMet or
 * kVerificationNeeded, so callers can combine results. The non-strict forms count a value as
 * satisfying the bound when it is smaller or when Utils.Equals reports equality. Only the
 * two-value Inequality, InequalityWithMessage and two-value StrictInequality also pass the values
 * to ConnectionCapacity.setCapacity, together with the current chapter and section names.
 */
using AstDocReport;
using JointDesignUtils;
using System;

namespace EC3JointDesign
{
    public class JointDesignReport : JointDesignReportBase
    {

        /// <summary>
        ///  Constructor du rapport de dimensionnement des assemblages
        /// </summary>
        public JointDesignReport(UnitsManager UM) : base(UM, true)
        {
        }

        /// <summary>
        /// Faire une vérification avec 2 valeurs
        /// </summary>
        public CheckState Inequality(string sInequality, double dfVal1, double dfVal2)
        {
            // Starts as met and is downgraded only in the failing branch, so the return depends
            // solely on the comparison below.
            CheckState status = CheckState.eVerificationIsMet;

            // sInequality serves both as the prompt key for the sentence and as the selector for
            // the ratio branch, so it must match a key in Prompts.
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2));

            // A percentage ratio is printed only for these four keys; any other key goes straight
            // to the verdict.
            if (sInequality == "Inequality_Force" ||
               sInequality == "Inequality_Moment" ||
               sInequality == "Inequality_AxialForce" ||
               sInequality == "Inequality_Stress")
            {
                string sRatio;
                // A zero bound would make the ratio divide by zero, so a fixed "not calculated"
                // text is printed instead.
                if (Utils.Equals(dfVal2, 0.0))
                {
                    sRatio = GenericString.Format(Prompts.Instance["VerificationRatio_NotCalculated"]);

                }
                else
                {
                    // Absolute value of the usage percentage: 80 against 200 gives 40, and -50
                    // against 100 gives 50, even though the signed comparison below passes either
                    // way.
                    double dfRatio = Math.Abs(100.0 * dfVal1 / dfVal2);
                    sRatio = GenericString.Format(Prompts.Instance["Verification_Ratio"], dfRatio);
                }
                AddParagraph(sRatio, ParagraphStatus.PS_EMPHASIS1);
            }
            // Passes when dfVal1 is below dfVal2 or Utils.Equals treats them as equal, so a value
            // exactly at its limit counts as satisfied.
            if (dfVal1 < dfVal2 || Utils.Equals(dfVal1, dfVal2))
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_OK);
            }
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.PS_VERIFICATION_NOK);
                // A failed check marks the result as needing verification rather than throwing, so
                // later checks still run and print.
                status = CheckState.kVerificationNeeded;
            }
            // Records the check for capacity tracking even when it fails; it reads
            // DocReport.CurrentChapter and CurrentSection, so a chapter and section must be open
            // when this runs.
            ConnectionCapacity.setCapacity(sInequality, dfVal1, dfVal2, DocReport.CurrentChapter.Name, DocReport.CurrentSection.Name);
            return status;
        }
        public CheckState InequalityWithMessage(string sInequality, double dfVal1, double dfVal2, string message)
        {
            // Same steps as the two-value Inequality; the only difference is the extra text
            // appended to the first paragraph.
            CheckState status = CheckState.eVerificationIsMet;

            // The message is added after formatting, so braces inside it are not treated as
            // placeholders.
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2)+ message);

            if (sInequality == "Inequality_Force" ||
                sInequality == "Inequality_Moment" ||
               sInequality == "Inequality_AxialForce" ||
               sInequality == "Inequality_Stress")
            {
                string sRatio;
                if (Utils.Equals(dfVal2, 0.0))
                {
                    sRatio = GenericString.Format(Prompts.Instance["VerificationRatio_NotCalculated"]);

                }
                else
                {
                    double dfRatio = Math.Abs(100.0 * dfVal1 / dfVal2);
                    sRatio = GenericString.Format(Prompts.Instance["Verification_Ratio"], dfRatio);
                }
                AddParagraph(sRatio, ParagraphStatus.PS_EMPHASIS1);
            }
            if (dfVal1 < dfVal2 || Utils.Equals(dfVal1, dfVal2))
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_OK);
            }
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.PS_VERIFICATION_NOK);
                status = CheckState.kVerificationNeeded;
            }
            ConnectionCapacity.setCapacity(sInequality, dfVal1, dfVal2, DocReport.CurrentChapter.Name, DocReport.CurrentSection.Name);

            return status;
        }

        /// <summary>
        /// Faire une vérification avec 3 valeurs (x1 &lt;= x2 &lt;= x3)
        /// </summary>
        public CheckState Inequality(string sInequality, double dfVal1, double dfVal2, double dfVal3)
        {
            // Checks a chain: dfVal2 must lie between dfVal1 and dfVal3, with either end allowed
            // to be equal. With 5, 5, 7 both links hold and the check passes.
            CheckState status = CheckState.eVerificationIsMet;

            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2, dfVal3));

            // Both links must hold; failing either one, as in 3, 8, 7, fails the whole check.
            if ((dfVal1 < dfVal2 || Utils.Equals(dfVal1, dfVal2)) &&
                (dfVal2 < dfVal3 || Utils.Equals(dfVal2, dfVal3)))
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_OK);
            }
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.PS_VERIFICATION_NOK);
                status = CheckState.kVerificationNeeded;
            }

            // Unlike the two-value overload, no ratio is printed and nothing is passed to
            // ConnectionCapacity.
            return status;
        }

        /// <summary>
        /// Faire une vérification avec 2 valeurs
        /// </summary>
        public CheckState StrictInequality(string sInequality, double dfVal1, double dfVal2)
        {
            // Strict version of the two-value check: equal values fail, so 200 against 200 returns
            // kVerificationNeeded.
            CheckState status = CheckState.eVerificationIsMet;

            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2));

            // Plain less-than with no Utils.Equals fallback, so values that the non-strict form
            // would accept as equal fail here.
            if (dfVal1 < dfVal2)
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_OK);
            }
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.PS_VERIFICATION_NOK);
                status = CheckState.kVerificationNeeded;
            }
            // Recorded like the non-strict form, but without the ratio paragraph for any key.
            ConnectionCapacity.setCapacity(sInequality, dfVal1, dfVal2, DocReport.CurrentChapter.Name, DocReport.CurrentSection.Name);

            return status;
        }

        /// <summary>
        /// Faire une vérification avec 3 valeurs
        /// </summary>
        public CheckState StrictInequality(string sInequality, double dfVal1, double dfVal2, double dfVal3)
        {
            CheckState status = CheckState.eVerificationIsMet;

            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2, dfVal3));

            // Both links are strict; 4, 6, 6 fails because the second pair is equal.
            if (dfVal1 < dfVal2 && dfVal2 < dfVal3)
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_OK);
            }
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.PS_VERIFICATION_NOK);
                status = CheckState.kVerificationNeeded;
            }
            // Since we keep it just for a wrong check with the goal to highlight the increase of the beam height where it is possible, we do not memorise it.

            return status;
        }

        /// <summary>
        /// Faire une vérification de n'importe quelle valeurs avec 3 valeurs, vérifie x1 &lt; x2 &lt;= x3 (Utilisé pour affichage rouge du ratio si sup a 100%)
        /// </summary>
        public CheckState StrictInequality1(string sInequality, double dfVal1, double dfVal2, double dfVal3)
        {
            // Mixed chain: the first pair must be strictly ordered while the second may be equal,
            // so 4, 6, 6 passes but 6, 6, 8 fails.
            CheckState status = CheckState.eVerificationIsMet;

            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dfVal1, dfVal2, dfVal3));

            if (dfVal1 < dfVal2 && (dfVal2 < dfVal3 || Utils.Equals(dfVal2, dfVal3)))
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_OK);
            }
            else
            {
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.PS_VERIFICATION_NOK);
                status = CheckState.kVerificationNeeded;
            }

            return status;
        }

        /// <summary>
        /// Faire une vérification avec 2 valeurs, invalidation par un Warning uniquement - L'utilisateur peut encore faire des meta actions
        /// </summary>
        public CheckState WarningInequality(string sInequality, double dVal1, double dVal2)
        {
            // Both outcomes are written in the warning style, so a failure looks like a caution in
            // the report, yet the return value still reports kVerificationNeeded.
            CheckState status = CheckState.eVerificationIsMet;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dVal1, dVal2));

            if (dVal1 < dVal2 || Utils.Equals(dVal1, dVal2))
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_WARNING);
            }
            else
            {
                // Uses the warning-specific failure prompt rather than the normal failure text.
                AddParagraph(Prompts.Instance["WarningVerification_Failed"], ParagraphStatus.PS_VERIFICATION_WARNING);
                status = CheckState.kVerificationNeeded;
            }

            return status;
        }

        /// <summary>
        /// Faire une vérification Stricte avec 2 valeurs, invalidation par un Warning uniquement - L'utilisateur peut encore faire la  meta actions
        /// </summary>
        public CheckState WarningStrictInequality(string sInequality, double dVal1, double dVal2)
        {
            // Strict form of WarningInequality: equal values fail and get the warning-style
            // failure paragraph.
            CheckState status = CheckState.eVerificationIsMet;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dVal1, dVal2));

            if (dVal1 < dVal2)
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_WARNING);
            }
            else
            {
                AddParagraph(Prompts.Instance["WarningVerification_Failed"], ParagraphStatus.PS_VERIFICATION_WARNING);
                status = CheckState.kVerificationNeeded;
            }

            return status;
        }
        /// <summary>
        /// Faire una vérification avec 2 valeurs, invalidation par un Warning pour affichage en iuse des couleurs attention
        /// </summary>
        public CheckState InequalityWarningColors(string sInequality, double dVal1, double dVal2)
        {
            // Differs from Inequality in the report only by styling: success gets the normal OK
            // style, failure gets the warning style with the ordinary failure text. It prints no
            // ratio and records no capacity.
            CheckState status = CheckState.eVerificationIsMet;
            AddParagraph(GenericString.Format(Prompts.Instance[sInequality], dVal1, dVal2));

            if (dVal1 < dVal2 || Utils.Equals(dVal1, dVal2))
            {
                AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.PS_VERIFICATION_OK);
            }
            else
            {
                // The failure is still returned as kVerificationNeeded, so only its appearance in
                // the report is softened.
                AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.PS_VERIFICATION_WARNING);
                status = CheckState.kVerificationNeeded;
            }
 
            return status;
        }

    }
}
