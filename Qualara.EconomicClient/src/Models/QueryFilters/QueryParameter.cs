/*
 * Holds the name and value of one query-string parameter.
 */
namespace Qualara.EconomicClient.Models.QueryFilters
{
    public record QueryParameter(string Name, string Value);
}
