/*
 * Computes an L factor from eight integer measurements in two groups of four: LFh1, LFh2, PFh1,
 * PFh2 and LRh1, LRh2, PRh1, PRh2. Each setter checks its value against a mode-dependent upper
 * limit and, on failure, keeps the old value and raises HvalueLimitCheckNotification instead of
 * PropertyChanged. Calculate turns the stored values into LFactor as π times summed measurements;
 * FromCenter mode uses only the h1 values, the other mode the midpoint of each h1/h2 pair.
 * ChangeCalculation picks the mode and clears everything when it changes.
 */
using System;
using System.Linq;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using System.ComponentModel;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class LFactorCalculationModel : ILFactorCalculationModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the eight measurement properties; they change only through setters
        /// that pass the limit check.
        /// </summary>
        int lFactor = 0;
        int lFh1;
        int lFh2;
        int pFh1;
        int pFh2;
        int lRh1;
        int lRh2;
        int pRh1;
        int pRh2;
        double _hMin = 0;

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<string, int, double> HvalueLimitCheckNotification;

        const int LFACTOR_VALUE_MAX = 8031;
        const double H_VALUE_MAX = 10000;
        public Action<string> LFactorApplied { get; set; }

        public double hMin
        {
            get { return _hMin; }
            private set
            {
                _hMin = value;
                OnPropertyChanged("hMin");
            }
        }
        public double hMax { get { return H_VALUE_MAX; } }

        /// <summary>
        /// Raises PropertyChanged on every set, even with an unchanged value; Calculate and
        /// ResetValues write it through here.
        /// </summary>
        public int LFactor
        {
            get
            {
                return lFactor;
            }
            set
            {
                lFactor = value;
                OnPropertyChanged("LFactor");
            }
        }
        public int LFactorMax => LFACTOR_VALUE_MAX;
          
        // Application will deny from entering value into other textboxes if preceeding textbox value is out of the calculation limits.
        // It prevents from parital calculation and therefore from calculatingon wrong L factor value.
        public int LFh1
        {
            get { return lFh1; }
            set
            {
                // Passes the paired value so the circumference mode can limit the pair's sum; a
                // rejected value leaves the old one and raises no PropertyChanged.
                if (HValueIsOutsideLimit(value, "LFh1", LFh2)) return;
                lFh1 = value;
                OnPropertyChanged("LFh1");
            }
        }
        public int LFh2
        {
            get { return lFh2; }
            set
            {
                if (HValueIsOutsideLimit(value, "LFh2", LFh1)) return;
                lFh2 = value;
                OnPropertyChanged("LFh2");
            }
        }
        public int PFh1
        {
            get { return pFh1; }
            set
            {
                if (HValueIsOutsideLimit(value, "PFh1", PFh2)) return;
                pFh1 = value;
                OnPropertyChanged("PFh1");
            }
        }
        public int PFh2
        {
            get { return pFh2; }
            set
            {
                if (HValueIsOutsideLimit(value, "PFh2", PFh1)) return;
                pFh2 = value;
                OnPropertyChanged("PFh2");
            }
        }
        public int LRh1
        {
            get { return lRh1; }
            set
            {
                if (HValueIsOutsideLimit(value, "LRh1", LRh2)) return;
                lRh1 = value;
                OnPropertyChanged("LRh1");
            }
        }
        public int LRh2
        {
            get { return lRh2; }
            set
            {
                if (HValueIsOutsideLimit(value, "LRh2", LRh1)) return;
                lRh2 = value;
                OnPropertyChanged("LRh2");
            }
        }
        public int PRh1
        {
            get { return pRh1; }
            set
            {
                if (HValueIsOutsideLimit(value, "PRh1", PRh2)) return;
                pRh1 = value;
                OnPropertyChanged("PRh1");
            }
        }
        public int PRh2
        {
            get { return pRh2; }
            set
            {
                if (HValueIsOutsideLimit(value, "PRh2", PRh1)) return;
                pRh2 = value;
                OnPropertyChanged("PRh2");
            }
        }

        /// <summary>
        /// Changes only through ChangeCalculation, which clears all values whenever it switches.
        /// </summary>
        public EnumLFactorCalculationMethod CalculationMethod { get; private set; }

        /// <summary>
        /// Returns true when at least one group is complete and the rounded result is within
        /// LFACTOR_VALUE_MAX; a group with some but not all of its values positive returns false at
        /// once with LFactor untouched. Groups with no positive values are skipped, two complete
        /// groups are averaged, and if both are skipped LFactor is left as it was.
        /// </summary>
        public bool Calculate()
        {
            bool calculationCompleted = false;
            double leftWheelLFact = 0;      // left h1 + right h1 or (left h1 + left h2)/2 + (right h1 + right h2)/2
            double rightWheelLFact = 0;     // left h2 + right h2 or (left h1 + left h2)/2 + (right h1 + right h2)/2

            if (CalculationMethod == EnumLFactorCalculationMethod.FromCenter)
            {
                #region FromCenter calculation

                // Example: LFh1 400 and PFh1 410 give π × 810 ≈ 2544.69; with LRh1 and PRh1 both 0
                // the other group is skipped and LFactor becomes 2545.
                if (LFh1 > 0 && PFh1 > 0)
                {
                    leftWheelLFact = Math.PI * (LFh1 + PFh1);
                }
                else if (LFh1 > 0 || PFh1 > 0)
                {
                    return false;
                }

                if (LRh1 > 0 && PRh1 > 0)
                {
                    rightWheelLFact = Math.PI * (LRh1 + PRh1);
                }
                else if (LRh1 > 0 || PRh1 > 0)
                {
                    return false;
                }
                #endregion
            }
            else
            {
                #region FromCircumference calculation

                if (LFh1 > 0 && LFh2 > 0 && PFh1 > 0 && PFh2 > 0)
                {
                    // Each pair is reduced to its midpoint, e.g. LFh1 400 and LFh2 420 give 410;
                    // with PFh1 400 and PFh2 440 giving 420, the result is π × 830 ≈ 2607.52,
                    // rounded to 2608 if used alone.
                    var leftAxelHubToCircConv = (LFh2 - LFh1) / 2d + LFh1;
                    var rightAxelHubToCircConv = (PFh2 - PFh1) / 2d + PFh1;
                    leftWheelLFact = Math.PI * (leftAxelHubToCircConv + rightAxelHubToCircConv);
                }
                else if (!(LFh1 <= 0 && LFh2 <= 0 && PFh1 <= 0) || PFh2 > 0)
                {
                    return false;
                }

                if (LRh1 > 0 && LRh2 > 0 && PRh1 > 0 && PRh2 > 0)
                {
                    var leftAxelHubToCircConv = (LRh2 - LRh1) / 2d + LRh1;
                    var rightAxelHubToCircConv = (PRh2 - PRh1) / 2d + PRh1;
                    rightWheelLFact = Math.PI * (leftAxelHubToCircConv + rightAxelHubToCircConv);
                }
                else if (!(LRh1 <= 0 && LRh2 <= 0 && PRh1 <= 0) || PRh2 > 0)
                {
                    return false;
                }
                #endregion
            }

            if (leftWheelLFact > 0 && rightWheelLFact > 0)
            {
                LFactor = (int)Math.Round((leftWheelLFact + rightWheelLFact) / 2, 0);
                calculationCompleted = true;
            }
            else if (leftWheelLFact > 0 || rightWheelLFact > 0)
            {
                LFactor = leftWheelLFact > 0 ? (int)Math.Round(leftWheelLFact, 0) : rightWheelLFact > 0 ? (int)Math.Round(rightWheelLFact, 0) : 0;
                calculationCompleted = true;
            }
            else calculationCompleted = false;

            // LFactor keeps the oversized value, but the calculation is reported as not completed.
            if(LFactor > LFACTOR_VALUE_MAX)
            {
                calculationCompleted = false;
            }

            return calculationCompleted;
        }

        /// <summary>
        /// Returns false and keeps all values when the requested mode is already active; otherwise
        /// switches mode and clears every value and LFactor.
        /// </summary>
        public bool ChangeCalculation(bool toHubCentre)
        {
            EnumLFactorCalculationMethod newMethod = toHubCentre ? EnumLFactorCalculationMethod.FromCenter : EnumLFactorCalculationMethod.FromCircumference;
            if (newMethod == CalculationMethod) return false;

            CalculationMethod = newMethod;
            ResetValues();
            return true;
        }

        /// <summary>
        /// Returns true, after raising HvalueLimitCheckNotification with the broken limit, when the
        /// value is too large: in FromCenter mode the limit is a fixed ceiling, otherwise a fixed
        /// ceiling minus the paired value, e.g. with the partner at 1000 the limit is about 1556.35
        /// and 1600 is rejected. Only the upper bound is checked.
        /// </summary>
        bool HValueIsOutsideLimit(int value, string sourcePropertyName, int h_other)
        {
            double maxHvalue;

            if (CalculationMethod == EnumLFactorCalculationMethod.FromCenter)
            {
                maxHvalue = 1278.1733479710115;
                if (value > maxHvalue)
                {
                    OnHvalueLimitExceededNotification(sourcePropertyName, value, maxHvalue);
                    return true;
                }
            }
            else//FromCircumference
            {
                maxHvalue = 2556.346695942023 - h_other;
                if (value > maxHvalue)
                {
                    OnHvalueLimitExceededNotification(sourcePropertyName, value, maxHvalue);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Goes through the public setters, so each value is limit-checked against its partner in
        /// the new mode and raises PropertyChanged when accepted.
        /// </summary>
        void ResetValues()
        {
            LFh1 = 0;
            LFh2 = 0;
            PFh1 = 0;
            PFh2 = 0;
            LRh1 = 0;
            LRh2 = 0;
            PRh1 = 0;
            PRh2 = 0;
            LFactor = 0;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnHvalueLimitExceededNotification(string propertyName, int value, double currentLimit)
        {
            if (HvalueLimitCheckNotification != null)
            {
                HvalueLimitCheckNotification(propertyName, value, currentLimit);
            }
        }
    }
}
