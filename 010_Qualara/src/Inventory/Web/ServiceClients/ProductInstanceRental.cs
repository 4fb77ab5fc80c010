/*
 * Records one rental of a product instance to a customer actor over the From–To period. It also
 * holds the organizational unit, the sales amount, a cancellation flag, the source that produced
 * the rental and created and updated audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using System;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="ProductInstanceRental" />
    /// </summary>
    [DebuggerDisplay("ProductInstanceRental Id={Id}")]
    public class ProductInstanceRental
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// CreatedInfo and UpdatedInfo hold audit data for creation and the latest change.
        /// </summary>
        public ModificationInfo CreatedInfo { get; set; }

        /// <summary>
        ///     <see cref="Actor.Id" />
        /// </summary>
        public int CustomerActorId { get; set; }

        public string CustomerDisplayName { get; set; }

        public DateTimeOffset From { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Instance holds the loaded object and InstanceId holds its key. These are separate
        /// properties, and nothing in this class keeps them in step.
        /// </summary>
        public ProductInstance Instance { get; set; }

        public int InstanceId { get; set; }

        /// <summary>
        /// The cancellation state is kept on the record as a flag rather than by removing the
        /// rental.
        /// </summary>
        public bool IsCancelled { get; set; }

        public int OrganizationalUnitId { get; set; }

        public decimal SalesAmount { get; set; }

        /// <summary>
        ///     E.g. a sales order or a rental entry id
        /// </summary>
        public int SourceId { get; set; }

        /// <summary>
        /// SourceIdentifier and SourceType go with SourceId and together describe the record that
        /// produced the rental.
        /// </summary>
        public string SourceIdentifier { get; set; }

        public string SourceType { get; set; }

        /// <summary>
        /// StockEntry is another loaded object, held next to the rental's own fields.
        /// </summary>
        public StockEntry StockEntry { get; set; }

        public DateTimeOffset To { get; set; }

        public ModificationInfo UpdatedInfo { get; set; }

        #endregion
    }
}
