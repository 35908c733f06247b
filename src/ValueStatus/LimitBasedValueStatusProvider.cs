/*
 * Classifies a value as Red, Yellow or Green against two limits fixed at construction, and reports
 * which limit was violated.
 */
using Common;
using Zenlelio.WELVIREL.PiWeb.Metrology.Limits;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus
{
    public class LimitBasedValueStatusProvider : IValueStatusProvider
    {
        #region private members
        private readonly Tolerance _RedRangeLimit;
        private readonly Tolerance _YellowRangeLimit;
        #endregion

        #region constructor
        public LimitBasedValueStatusProvider(Tolerance redRangeLimit, Tolerance yellowRangeLimit)
        {
            this._RedRangeLimit = redRangeLimit;
            this._YellowRangeLimit = yellowRangeLimit;
        }
        #endregion

        public MeasuredValueStatus GetStatus(double? value, out Tolerance violatedLimit)
        {
            // A missing value is None, not Green.
            if (!value.HasValue)
            {
                violatedLimit = Tolerance.Unbounded;
                return MeasuredValueStatus.None;
            }

            // Red is tested first, so a value outside both limits is Red and reports the red
            // limit.
            if(LimitAlgorithms.ValueIsOutOfLimit(value.Value, this._RedRangeLimit))
            {
                violatedLimit = _RedRangeLimit;
                return MeasuredValueStatus.Red;
            }

            if (LimitAlgorithms.ValueIsOutOfLimit(value.Value, this._YellowRangeLimit))
            {
                violatedLimit = _YellowRangeLimit;
                return MeasuredValueStatus.Yellow;
            }

            // With no violation, including when both limits are unbounded, the result is Green
            // with an unbounded violated limit.
            violatedLimit = Tolerance.Unbounded;
            return MeasuredValueStatus.Green;
        }

        public MeasuredValueStatus GetStatus(double? value)
        {
            return this.GetStatus(value, out _);
        }
    }
}
