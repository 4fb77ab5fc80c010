/*
 * Combines one or more filter parts into a single query parameter named "filter".
 */
using System;
using System.Linq;

namespace Qualara.EconomicClient.Models.QueryFilters
{
    public class QueryStringCriteria
    {
        private readonly QueryStringCriteriaPart[] _filterParts;

        public QueryStringCriteria(params QueryStringCriteriaPart[] filterParts)
        {
            _filterParts = filterParts;
        }

        public QueryParameter CreateQueryParameter()
        {
            // Throws when the criteria were built with no parts, instead of producing an empty
            // filter.
            if(!_filterParts.Any()) {
                throw new InvalidOperationException("There are no filter parts");
            }

            // Joins each part's Query with "$and:". For example, parts a$eq:1 and b$in:[2] give
            // "a$eq:1$and:b$in:[2]".
            return new QueryParameter("filter", string.Join("$and:", _filterParts.Select(it => it.Query)) ?? "");
        }
    }
}
