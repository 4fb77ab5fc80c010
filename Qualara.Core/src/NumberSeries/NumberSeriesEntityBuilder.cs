/*
 * Checks and assembles the values for a new number series entity. Start, optional end and system
 * name are set fluently, and Create validates them before calling NumberSeriesEntity.New.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.NumberSeries
{
    public class NumberSeriesEntityBuilder
    {
        /// <summary>
        /// Stays 0 when WithStartNumber is not called, which passes the start check.
        /// </summary>
        private int _startValue;
        private int? _endValue;
        private string _systemName;

        public NumberSeriesEntityBuilder WithStartNumber(int value)
        {
            _startValue = value;
            return this;
        }

        public NumberSeriesEntityBuilder WithEndNumber(int value)
        {
            _endValue = value;
            return this;
        }

        public NumberSeriesEntityBuilder WithSystemName(string systemName)
        {
            _systemName = systemName;
            return this;
        }

        /// <summary>
        /// Start must be at least 0, the end must be null or at least 0, and the end must be
        /// strictly greater than the start. Example: start 10 with end 10 throws, and start 10 with
        /// end 11 passes. With no end set the series has no upper bound check here.
        /// </summary>
        public NumberSeriesEntity Create()
        {
            Verify.Ensure(this, it => it._startValue).Satisfies(it => it >= 0);
            Verify.Ensure(this, it => it._endValue).Satisfies(it => it is null || it >= 0);
            Verify.Ensure(this, it => it._systemName).IsSystemName();

            if (_endValue is not null && _endValue <= _startValue)
            {
                throw new InvalidOperationException("End value should be bigger then start value");
            }

            return NumberSeriesEntity.New(_systemName, _startValue, _endValue);
        }
    }
}
