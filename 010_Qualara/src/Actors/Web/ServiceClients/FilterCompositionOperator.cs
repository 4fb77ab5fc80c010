namespace Qualara.Actors.Web.ServiceClients
{
    public enum FilterCompositionOperator
    {
        /// <summary>
        /// All filters must satisfy criteria.
        /// </summary>
        And = 1,
        /// <summary>
        /// Not all filters are required to satisfy criteria in order to find all matching actors.
        /// </summary>
        Or = 2,
    }
}
