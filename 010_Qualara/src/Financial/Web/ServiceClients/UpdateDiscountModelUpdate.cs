/*
 * Set of discount changes that can be placed in UpdateDiscountCommand.ModelUpdates, since it
 * implements IModelUpdateContract<Discount>. Every property is wrapped in Optional and none is
 * required, so an initializer may name only some fields, and several list fields hold
 * EntityDescriptor references such as categories, tags and workflow types.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateDiscountModelUpdate : IModelUpdateContract<Discount>
    {
        /// <summary>
        /// Several wrapped types are themselves nullable, such as int? here, ProductId, VariantId
        /// and DateTimeOffset? for FromDate and ToDate, so null can be carried as a value inside
        /// the Optional.
        /// </summary>
        public Optional<int?> ActorGroupId { get; set; }
        public Optional<PercentOrFixed> Amount { get; set; }
        public Optional<CalculationKind> CalculationKind { get; set; }
        public Optional<IList<EntityDescriptor>> CommunicationWorkflowTypes { get; set; }
        public Optional<IList<DiscountCustomerCategorySource>> CustomerCategories { get; set; }
        public Optional<string> DisplayName { get; set; }
        public Optional<IList<EntityDescriptor>> ExcludedProductCategories { get; set; }
        public Optional<DateTimeOffset?> FromDate { get; set; }
        public Optional<bool> IsAlwaysApplicable { get; set; }
        public Optional<bool> IsApplicableForIntervalPrice { get; set; }
        public Optional<bool> IsManual { get; set; }
        public Optional<DiscountKind> Kind { get; set; }
        public Optional<int?> PaymentQuantity { get; set; }
        public Optional<IList<EntityDescriptor>> ProductCategories { get; set; }
        public Optional<int?> ProductId { get; set; }
        public Optional<int?> QuantityCondition { get; set; }
        public Optional<IList<EntityDescriptor>> SearchTags { get; set; }
        public Optional<DateTimeOffset?> ToDate { get; set; }
        public Optional<int?> VariantId { get; set; }
    }
}
