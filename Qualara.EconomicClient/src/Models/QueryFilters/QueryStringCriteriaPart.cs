/*
 * Base for one filter condition. Subclasses supply the operator and the formatted value.
 */
namespace Qualara.EconomicClient.Models.QueryFilters
{
    public abstract class QueryStringCriteriaPart
    {
        public abstract string Operator { get; }
        public abstract string FormattedValue { get; }

        protected QueryStringCriteriaPart(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }

        /// <summary>
        /// Builds "property$operator:value". For example, property id with operator in and value
        /// [1, 2] gives "id$in:[1, 2]".
        /// </summary>
        public string Query => PropertyName + "$" + Operator + ":" + FormattedValue;
    }
}
