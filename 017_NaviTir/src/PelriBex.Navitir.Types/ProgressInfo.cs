/*
 * Holds a progress count and a total, and reports a percentage that is either set explicitly or
 * computed from those two values.
 */
using System;

namespace PelriBex.Navitir.Types
{
    public class ProgressInfo
    {
        public ProgressInfo(int value, int totalValue)
        {
            Value = value;
            TotalValue = totalValue;
        }

        public ProgressInfo(int value, int totalValue, int percentage)
        {
            Value = value;
            TotalValue = totalValue;
            Percentage = percentage;
        }

        public int Value { get; set; }
        public int TotalValue { get; set; }

        /// <summary>
        /// The value -1 marks that no percentage was given, so the getter computes one; setting -1
        /// later switches back to computing.
        /// </summary>
        private int percentage = -1;
        public int Percentage
        {
            get
            {
                if (percentage == -1)
                {
                    // A zero total yields 0 instead of dividing by zero.
                    if (TotalValue == 0)
                    {
                        return 0;
                    }
                    // Convert.ToInt32 rounds to the nearest whole number, with halves going to
                    // even: 1 of 3 gives 33.3, so 33, and 1 of 8 gives 12.5, so 12.
                    return Convert.ToInt32(((Double)Value / (Double)TotalValue) * 100);
                }
                else
                {
                    return percentage;
                }
            }
            set
            {
                this.percentage = value;
            }
        }
    }
}
