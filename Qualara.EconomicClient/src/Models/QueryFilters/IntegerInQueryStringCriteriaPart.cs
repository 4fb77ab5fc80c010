/*
 * Builds an "in" filter part that matches a property against a list of integers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Qualara.EconomicClient.Models.QueryFilters
{
    public class IntegerInQueryStringCriteriaPart : QueryStringCriteriaPart
    {
        private readonly IList<int> _values;

        public IntegerInQueryStringCriteriaPart(string propertyName, IList<int> values) : base(propertyName)
        {
            // Keeps the caller's list itself, so later changes to that list show up in
            // FormattedValue.
            _values = values;
        }

        public override string Operator => "in";

        /// <summary>
        /// Formats each value in invariant culture and joins them with ", ". For example, 1, 2, 3
        /// give "[1, 2, 3]", and an empty list gives "[]".
        /// </summary>
        public override string FormattedValue => "[" + string.Join(", ", _values.Select(it => it.ToString(CultureInfo.InvariantCulture))) + "]";
    }
}
