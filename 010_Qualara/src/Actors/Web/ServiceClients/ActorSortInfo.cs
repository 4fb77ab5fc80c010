using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an actor entity sort info.
    /// </summary>
    public class ActorSortInfo
    {
        /// <summary>
        /// The eav field system name to sort by if <see cref="ActorSortProperty"/> is <see cref="ActorSortProperty.EavField"/>.
        /// </summary>
        public Optional<string> EavFieldSystemName { get; set; }

        /// <summary>
        /// The sorting direction.
        /// </summary>
        public SortDirection SortDirection { get; set; }

        /// <summary>
        /// The property to sort by.
        /// </summary>
        public ActorSortProperty SortProperty { get; set; }
    }
}
