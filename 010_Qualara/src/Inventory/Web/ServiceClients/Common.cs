using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Set the attribute value for the product attribute. Any attribute value fields not provided are set to NULL.
    /// </summary>
    public class SetProductAttributeValueModelUpdate : ISetProductAttributeValueModelUpdateBase, IModelUpdateContract<ProductUpdateModel>
    {
        /// <summary>
        /// Same shape as the instance, variant and draft attribute updates; each targets a
        /// different model through IModelUpdateContract, so changes to one usually belong in all
        /// four.
        /// </summary>
        public Optional<bool> BoolValue { get; set; }
        public Optional<DateTimeOffset> DateValue { get; set; }
        public Optional<decimal> DecimalValue { get; set; }
        public Optional<int> EntityIdValue { get; set; }
        public Optional<int> IntValue { get; set; }
        public Optional<string> MemoValue { get; set; }
        public required int ProductAttributeId { get; set; }
        public Optional<string> StringValue { get; set; }
        public Optional<string> UrlValue { get; set; }
    }

    /// <summary>
    ///     Set the localized description of the product (ProductPartial entity) with the supplied language.
    /// </summary>
    public class SetProductDescriptionResourceUpdate : IModelUpdateContract<ProductUpdateModel>
    {
        /// <summary>
        ///     The culture name (e.g. `da-dk`)
        /// </summary>
        public required string CultureName { get; set; }
        /// <summary>
        ///     The description value
        /// </summary>
        public required string LocalizedValue { get; set; }
        /// <summary>
        ///     The organizational unit (languages live in the company language tree)
        /// </summary>
        public required int OuId { get; set; }
    }

    /// <summary>
    ///     Set the localized display name of the product (ProductPartial entity) with the supplied language.
    /// </summary>
    public class SetProductDisplayNameResourceUpdate : IModelUpdateContract<ProductUpdateModel>
    {
        /// <summary>
        ///     The culture name (e.g. `da-dk`)
        /// </summary>
        public required string CultureName { get; set; }
        /// <summary>
        ///     The display name value
        /// </summary>
        public required string LocalizedValue { get; set; }
        /// <summary>
        ///     The organizational unit (languages live in the company language tree)
        /// </summary>
        public required int OuId { get; set; }
    }

    /// <summary>
    /// Replaces the product's image order; list position gives each image's place, so duplicate or
    /// missing media ids change which images end up ordered.
    /// </summary>
    public class SetProductImagesOrderModelUpdate : IModelUpdateContract<ProductUpdateModel>
    {
        /// <summary>
        ///     The id's of the media for each image (unordered) and the order in which they are to be used by the product.
        /// </summary>
        public required IReadOnlyList<int> ProductImageOrderedMediaIds { get; set; }
    }

    /// <summary>
    /// All five address fields are required, so a partial address update still has to send every
    /// line, with empty strings where there is no value.
    /// </summary>
    public class SetProductInstanceAddressModelUpdate : IModelUpdateContract<ProductInstanceModel>
    {
        public required string AddressLine1 { get; set; }
        public required string AddressLine2 { get; set; }
        public required string Country { get; set; }
        public required string PostalCode { get; set; }
        public required string PostalDistrict { get; set; }
    }

    /// <summary>
    ///     Set the attribute value for the product attribute. Any attribute value fields not provided are set to NULL.
    /// </summary>
    public class SetProductInstanceAttributeValueModelUpdate : ISetProductAttributeValueModelUpdateBase, IModelUpdateContract<ProductInstanceModel>
    {
        /// <summary>
        /// Fields left unset on an Optional are written as NULL rather than left alone, so
        /// resending an attribute with only one field set clears the others.
        /// </summary>
        public Optional<bool> BoolValue { get; set; }
        public Optional<DateTimeOffset> DateValue { get; set; }
        public Optional<decimal> DecimalValue { get; set; }
        public Optional<int> EntityIdValue { get; set; }
        public Optional<int> IntValue { get; set; }
        public Optional<string> MemoValue { get; set; }
        public required int ProductAttributeId { get; set; }
        public Optional<string> StringValue { get; set; }
        public Optional<string> UrlValue { get; set; }
    }

    /// <summary>
    /// The owner is given as an EntityDescriptor rather than an id, so the owner's kind travels
    /// with the update.
    /// </summary>
    public class SetProductInstanceCurrentOwnerModelUpdate : IModelUpdateContract<ProductInstanceModel>
    {
        /// <summary>
        ///     The new current owner of the model.
        /// </summary>
        public required EntityDescriptor CurrentOwner { get; set; }
    }

    public class SetProductInstanceInitialCostModelUpdate : IModelUpdateContract<ProductInstanceModel>
    {
        public required decimal InitialCost { get; set; }
    }

    public class SetProductInstancePurchasePriceModelUpdate : IModelUpdateContract<ProductInstanceModel>
    {
        public required decimal PurchasePrice { get; set; }
    }

    /// <summary>
    ///     Set the sales price for an instance
    /// </summary>
    /// <remarks>
    ///     NB will not write to the model - use instance.SalesPriceType/SalesPriceAmount/SalesPriceIsApplicable
    ///     to read the sales price from the current stock entry or draft owned by this instance
    /// </remarks>
    public class SetProductInstanceSalesPriceCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<ProductInstanceCreateResult>
    {
        /// <summary>
        ///     Id of product instance to update sales price on
        /// </summary>
        public int ProductInstanceId { get; set; }
        /// <summary>
        /// The amount of the sales price in the company's default currency
        /// </summary>
        public required decimal SalesPrice { get; set; }
    }

    /// <summary>
    /// Model update form of the sales price; the command below carries the same amount but targets
    /// the instance by id and can depend on an earlier instance creation.
    /// </summary>
    public class SetProductInstanceSalesPriceUpdate : IModelUpdateContract<ProductInstanceModel>
    {
        public required decimal SalesPrice { get; set; }
    }

    /// <summary>
    /// May depend on an earlier ProductUpdateResult, so it can run in a batch after the product
    /// update it belongs to.
    /// </summary>
    public class SetProductSalesPricesCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<ProductUpdateResult>
    {
        /// <summary>
        /// If not specified the prices will be set at all allowed organizational units
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }
        /// <summary>
        /// The ID of the product to set the sales prices on
        /// </summary>
        public required int ProductId { get; set; }
        /// <summary>
        /// One entry per sales price type to set; an empty array sends no prices.
        /// </summary>
        public required SetSalePriceModel[] SetSalesPriceModels { get; set; }
    }

    /// <summary>
    ///     Set the attribute value for the product attribute. Any attribute value fields not provided are set to NULL.
    /// </summary>
    public class SetProductVariantAttributeValueModelUpdate : ISetProductAttributeValueModelUpdateBase, IModelUpdateContract<ProductVariantUpdateModel>
    {
        public Optional<bool> BoolValue { get; set; }
        public Optional<DateTimeOffset> DateValue { get; set; }
        public Optional<decimal> DecimalValue { get; set; }
        public Optional<int> EntityIdValue { get; set; }
        public Optional<int> IntValue { get; set; }
        public Optional<string> MemoValue { get; set; }
        public required int ProductAttributeId { get; set; }
        public Optional<string> StringValue { get; set; }
        public Optional<string> UrlValue { get; set; }
    }

    public class SetProductVariantsOrderCommand : ICommand
    {
        /// <summary>
        ///     Variant ids in the new order ( first to last )
        /// </summary>
        public required IList<int> OrderedVariantIds { get; set; }
        /// <summary>
        ///     Product id's variants are to be ordered
        /// </summary>
        public required int ProductId { get; set; }
    }
    /// <summary>
    /// Quantity is Optional of a nullable decimal, so "not sent" and "sent as null" are two
    /// distinct states.
    /// </summary>
    public class SetSalePriceModel 
    {
        public decimal Amount { get; set; }
        public Optional<bool> IsApplicable { get; set; }
        public Optional<decimal?> Quantity { get; set; }
        public int SalesPriceTypeId { get; set; }
    }
    /// <summary>
    /// AppendixIds and StockDraftEntryIds exclude each other; send only one of them as non-empty.
    /// </summary>
    public class SetStockFinancialDateCommand : ICommandWithResult<Unit>
    {
        /// <summary>
        /// Appendix ids to set financial date on. Must be omitted or empty if StockDraftEntryIds is specified.
        /// </summary>
        public Optional<IList<int>> AppendixIds { get; set; }
        /// <summary>
        /// The financial date to be set on all appendices and entries specified
        /// </summary>
        public required DateTimeOffset FinancialDate { get; set; }
        /// <summary>
        /// If higher imprecision than an entire appendix is required, only specified stock entries of the draft (not booked entries) will be affected. 
        /// Must be omitted or empty if AppendixIds is specified.
        /// </summary>
        public Optional<IList<int>> StockDraftEntryIds { get; set; }
    }

    public class SetStockProductInstanceDraftAttributeValueModelUpdate : ISetProductAttributeValueModelUpdateBase, IModelUpdateContract<StockProductInstanceDraft>
    {
        public Optional<bool> BoolValue { get; set; }
        public Optional<DateTimeOffset> DateValue { get; set; }
        public Optional<decimal> DecimalValue { get; set; }
        public Optional<int> EntityIdValue { get; set; }
        public Optional<int> IntValue { get; set; }
        public Optional<string> MemoValue { get; set; }
        public required int ProductAttributeId { get; set; }
        public Optional<string> StringValue { get; set; }
        public Optional<string> UrlValue { get; set; }
    }

    /// <summary>
    /// Both reserve source lists are Optional, so either can be left out and only the appendix id
    /// is required.
    /// </summary>
    public class SettleReservesCommand : ICommandWithResult<SettleReservesResultCode>
    {
        public Optional<IList<AllocateReserveSource>> AllocateReserveSources { get; set; }
        public Optional<IList<AllocateReturnReserveSource>> AllocateReturnReserveSources { get; set; }
        public required int StockAppendixId { get; set; }
    }

    public class SettleStockEntriesFinancialDateCommand : ICommand
    {
        public required DateTimeOffset FinancialDate { get; set; }
    }

    public class SetupUpdateBySourcePriceTypeCommand : ICommand
    {
        /// <summary>
        /// Optional of a nullable decimal keeps "leave unchanged" apart from an explicit null
        /// percent.
        /// </summary>
        public Optional<decimal?> AdditionalPercent { get; set; }
        public required int SalesPriceTypeId { get; set; }
        public required int SourceSalesPriceTypeId { get; set; }
    }
}
