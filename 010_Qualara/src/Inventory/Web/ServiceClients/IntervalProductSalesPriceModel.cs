using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents a product interval sales price.
    /// </summary>
    public class IntervalProductSalesPriceModel
    {
        /// <summary>
        /// The amount. Will be only set if there is no recursively looked up sales price found and on LVL of <see cref="DefinedOnOrganizationalUnitId" />
        /// </summary>
        public decimal? Amount { get; set; }

        /// <summary>
        /// The ID of the organizational unit on which the sales price is defined.
        /// In case there is an intervalsales price defined on LVL but has limited sales prices on a upper LVL then <see cref="IsApplicable" /> is false.
        /// It is null if the <see cref="IntervalProductSalesPriceModel" /> is just a template.
        /// </summary>
        public int? DefinedOnOrganizationalUnitId { get; set; }

        /// <summary>
        /// is true if <see cref="Amount" /> can not be changed
        /// i.e. when applicable on another level
        /// </summary>
        public bool IsAmountImmutable { get; set; }

        /// <summary>
        /// True, if this interval sales price is applicable on the organizational unit for which it was fetched.
        /// Null if this sales price represents only a template, i.e., its properties should not be evaluated.
        /// </summary>
        public bool? IsApplicable { get; set; }

        /// <summary>
        /// Indicates weather the IntervalSalesPrice amount is currently set on another organizational unit
        /// </summary>
        public bool IsCurrentOnOtherLevel { get; set; }

        /// <summary>
        /// indicates if there is IntervalSalesPrice assigned for the ProductSalesPrice
        /// </summary>
        public bool IsIntervalSalesPriceActive { get; set; }

        /// <summary>
        /// Representing a decimal value limited to 8 digits. Only valid if <see cref="IsApplicable"/> is <see langword="true" />. The quantity must be larger than zero.
        /// </summary>
        public decimal? Quantity { get; set; }

        /// <summary>
        /// SalesPriceId of the interval sales price. Will be only set if there IS assigned interval sales price. Otherwise the ID will be -1
        /// </summary>
        public int SalesPriceId { get; set; }

        /// <summary>
        /// The type of this sales price.
        /// </summary>
        public SalesPriceType SalesPriceType { get; set; }

        /// <summary>
        /// Modification info for the last update.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
}
