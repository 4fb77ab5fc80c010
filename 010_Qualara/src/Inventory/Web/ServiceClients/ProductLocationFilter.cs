/*
 * Filters product locations by organizational unit, by name, note and general search patterns, by
 * priority kinds, by excluded ids and by where a stock item is available. Every criterion is
 * optional.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="ProductLocationFilter" />
    /// </summary>
    public class ProductLocationFilter
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// CurrentOrganizationalUnitId is a single id and is separate from the
        /// OrganizationalUnitIds list.
        /// </summary>
        public Optional<int> CurrentOrganizationalUnitId { get; set; }

        public Optional<string> DisplayNamePattern { get; set; }

        public Optional<IList<int>> ExcludedIds { get; set; }

        public Optional<string> NotePattern { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<IList<ProductLocationPriorityKind>> PriorityKinds { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public Optional<StockItem> StockItemAvailableIn { get; set; }

        #endregion
    }
}
