/*
 * Creates a product category with its account numbers and returns an int.
 * AdditionStockAccountNumber, SubstractionStockAccountNumber, CostOfSalesAccountNumber,
 * DiscountAccountNumber, SalesAccountNumber, SalesAccountWithoutVatNumber and
 * UsedSalesAccountNumber are required ints. The deprecation, rent, subscription, overprice
 * regulation, service and other Used accounts are Optional. Display name, identifier, parent
 * category and several flags complete the shape.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductCategoryCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required int AdditionStockAccountNumber { get; set; }

        /// <summary>
        /// AutoUpdateCostPrice and IsAbstract are plain bools that are not required, so leaving
        /// them out gives false, whereas IsEnabled must be set and CannotBeBooked,
        /// IsAutoBookStockAllowed and IsSystem are Optional.
        /// </summary>
        public bool AutoUpdateCostPrice { get; set; }

        public Qualara.Core.Contract.Api.Optional<bool> CannotBeBooked { get; set; }

        public required int CostOfSalesAccountNumber { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultSalesPriceTypeId { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> DeprecationAccountNumber { get; set; }

        public required int DiscountAccountNumber { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> DiscountAccountWithoutVatNumber { get; set; }

        public required string DisplayName { get; set; }

        public required string Identifier { get; set; }

        public bool IsAbstract { get; set; }

        public Qualara.Core.Contract.Api.Optional<bool> IsAutoBookStockAllowed { get; set; }

        public required bool IsEnabled { get; set; }

        public Qualara.Core.Contract.Api.Optional<bool> IsSystem { get; set; }

        /// <summary>
        /// Starts as an empty list of ProductCategory update contracts, so a freshly built command
        /// carries none.
        /// </summary>
        public List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductCategory>> ModelUpdates { get; set; }
            = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductCategory>>();

        public Qualara.Core.Contract.Api.Optional<int> OverpriceRegulationAccountNumber { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> ParentCategoryId { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> RentAccountNumber { get; set; }

        public required int SalesAccountNumber { get; set; }

        public required int SalesAccountWithoutVatNumber { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> ServiceAdditionAccountNumber { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> ServiceSalesAccountNumber { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> ServiceSalesAccountWithoutVatNumber { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> SubscriptionAccountNumber { get; set; }

        public required int SubstractionStockAccountNumber { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> UsedAdditionStockAccountNumber { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> UsedCostOfSalesAccountNumber { get; set; }
        /// <summary>
        /// Among the Used accounts, UsedSalesAccountNumber alone is required; the other three are
        /// Optional.
        /// </summary>
        public required int UsedSalesAccountNumber { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> UsedSubstractionStockAccountNumber { get; set; }
    }
}
