using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Reads and saves Sapera sales orders and quotes.
/// </summary>
public sealed partial class OrderEditing
{
    private SaperaSession _session;
    private IOrderCache? _cache;

    public OrderEditing(SaperaSession session, IOrderCache? cache = null)
    {
        _session = session;
        _cache = cache;
    }

    /// <summary>
    /// Whether there is a cache to fall back to when the connection is lost.
    /// </summary>
    public bool WorksOffline => _cache != null;

    /// <summary>
    /// The last cached copy of an order, or null when none is cached.
    /// </summary>
    public OrderEdit? Cached(int orderId)
    {
        var json = _cache?.Get($"order:{orderId}");

        // The cache key has the same form as the one LoadAsync writes, so the two read the same
        // entry.
        return json == null ? null : OrderJsonExtensions.FromOrderJson<OrderEdit>(json);
    }

    /// <summary>
    /// Fetches and keeps a copy of the result. Fetch failures propagate unchanged, other than
    /// losing connection, which falls back to the last copy.
    /// </summary>
    private async Task<T?> CachedAsync<T>(string key, Func<Task<T>> fetch)
    {
        try
        {
            var result = await fetch();
            // The cache is written only after a successful fetch, so a failed fetch never
            // overwrites the last good copy.
            _cache?.Put(key, OrderJsonExtensions.ToOrderJson(result));

            return result;
        }
        catch (OfflineException) when (_cache?.Get(key) is { } cached)
        {
            return OrderJsonExtensions.FromOrderJson<T>(cached);
        }
    }

    /// <summary>
    /// The editor's normal entry point: fetches the order and keeps a copy, falling back to the
    /// last copy when offline.
    /// </summary>
    public Task<OrderEdit?> LoadAsync(int id) => CachedAsync($"order:{id}", () => FetchAsync(id));

    private const string SettingsCategory = "SalesOrderCategory";
    private const string DefaultTaskTypeSetting = "SalesOrderDefaultTaskTypeIdSetting";
    private const string ShowParentOrderSetting = "SalesOrderShowParentSalesOrderSetting";
    private const string ShowOrganizationalUnitSetting = "SalesOrderShowOrganizationalUnitSetting";
    private const string SupportDescriptionSetting = "SupportDescription";
    private const string ProductSettingsCategory = "Product";
    private const string SupportProductInstancesSetting = "SupportProductInstances";
    private const string TaskTypeRequiredSetting = "SalesOrderTaskTypeRequiredSetting";
    private const string ShowItemStateSetting = "SalesOrderShowItemStateColumnSystemName";
    private const string AskOperatorSetting = "ShowOperatorSelectionAtCreation";
    private const string ForceOperatorSetting = "ForceOperatorSelectionAtCreation";

    private IReadOnlyList<QuoteCurrency>? _currencies;
    private IReadOnlyList<OrderUser>? _allUsers;

    /// <summary>
    /// The number of users fetched per page.
    /// </summary>
    private const int UserPageSize = 100;

    private static OrderTypeInfo Type(SalesOrderType type) => new(
        type.Id, type.DisplayName,
        type.DefaultActionCodeId, type.DefaultReportId,
        (type.Fields ?? []).Where(it => it.EavField != null).OrderBy(it => it.Order).Select(Field).ToList(),
        type.DefaultTaskTypeId,
        type.PreventManualDiscounts,
        type.IsTaskTypeRequired,
        (type.AllowedTaskTypes ?? []).Select(it => it.TaskTypeId).ToList(),
        type.SupportsClickAndCollect);

    private static OrderFieldInfo Field(SalesOrderTypeField field) => new(
        field.Uuid, field.EavField!.SystemName, field.EavField.DisplayName, Kind(field.EavField.Type?.Kind),
        field.IsMandatory,
        ((field.EavField as EavOptionsField)?.Options ?? [])
            .OrderBy(Projections.Instance.OptionOrder).Select(Projections.Instance.OptionIdAndName).ToList(),
        field.EavField.Id);

    private static OrderFieldKind Kind(EavFieldKind? kind) => kind switch
    {
        EavFieldKind.String => OrderFieldKind.Text,
        EavFieldKind.Memo => OrderFieldKind.Memo,
        EavFieldKind.Decimal => OrderFieldKind.Number,
        EavFieldKind.Int => OrderFieldKind.Integer,
        EavFieldKind.Boolean => OrderFieldKind.Boolean,
        EavFieldKind.DateTime => OrderFieldKind.Date,
        EavFieldKind.Options => OrderFieldKind.Options,
        _ => OrderFieldKind.Other
    };

    /// <summary>
    /// The VAT rate in percent, derived from the line's amounts; 25 when there is no amount
    /// without VAT, and none for an exempt line.
    /// </summary>
    private static decimal LineVatRate(SalesOrderItem item) => item.IsExemptVat
        ? 0
        : item.AmountWithoutVat == 0
            ? OrderLineEdit.DefaultVatRate
            : Math.Round((item.Amount - item.AmountWithoutVat) / item.AmountWithoutVat * 100, 2);

    /// <summary>
    /// The first value a field holds, by kind: boolean, decimal, date, memo, integer, else text.
    /// </summary>
    private static object Value(EavFieldValue value) => value?.BooleanValue is { } boolean
        ? boolean
        : value?.DecimalValue is { } money
            ? money
            : value?.DateValue is { } date
                ? (object)date
                : value?.MemoValue is { } memo
                    ? new OrderMemo(memo)
                    : value?.IntValue is { } number
                        ? number
                        : value.StringValue;

    /// <summary>
    /// Null unless the order has a street at all; the other parts are blanked when empty.
    /// </summary>
    internal static OrderAddress? Address(AddressDescriptor? address) =>
        string.IsNullOrWhiteSpace(address?.AddressLine1)
            ? null
            : new OrderAddress(
                address.AddressLine1, Blank(address.AddressLine2),
                address.PostalCode ?? "", Blank(address.PostalDistrict), Blank(address.Country));

    internal static AddressDescriptor? Descriptor(OrderAddress? address) => address == null ? null : new()
    {
        AddressLine1 = address.Line1,
        AddressLine2 = address.Line2,
        PostalCode = address.PostalCode,
        PostalDistrict = address.City,
        Country = address.Country
    };

    /// <summary>
    /// Loads a quote with its field values and lines.
    /// </summary>
    public async Task<OrderEdit?> FetchQuoteAsync(int id)
    {
        var o = await _session.CallAsync(async clients =>
                (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuoteAsync(
                        new GetSalesOrderQuoteRequest { Id = id }))
                .UnwrapValue().GetValueOrDefault(),
            nameof(FetchQuoteAsync));

        if (o == null)
        {
            return null;
        }

        // Maps field id to system name from the type definition, for values whose own Field is
        // missing.
        var systemNames = (o.Type?.Fields ?? [])
            .Where(it => it.EavField != null)
            .ToDictionary(it => it.EavField!.Id, it => it.EavField!.SystemName);

        return new()
        {
            IsQuote = true,
            QuoteState = o.State,
            Id = o.Id,
            Identifier = o.Identifier,
            StateName = Texts.L(QuoteStateNames.GetValueOrDefault(o.State.GetValueOrDefault(), o.State.ToString())),

            TypeId = o.Type?.Id ?? 0,
            OrganizationalUnitId = o.OrganizationalUnitId,

            CustomerId = o.Customer?.ActorId,
            CustomerName = o.Customer?.FullName,

            Email = o.Email,
            Phone = o.PhoneNumber,
            DeliveryAddress = Address(o.Address),

            RequisitionNumber = o.RequisitionNumber,
            CustomerReferenceNumber = o.CustomerReferenceNumber,

            ProductInstanceId = o.ProductInstance?.ProductInstanceId,
            ProductInstanceProductId = o.ProductInstance?.ProductId,
            ProductInstanceVariantId = o.ProductInstance?.ProductVariantId,
            ProductInstanceText = o.ProductInstance?.DisplayValue,

            Subject = o.Subject,
            PublicNote = o.PublicNoteSource ?? o.PublicNote,
            InternalNote = o.InternalNoteSource ?? o.InternalNote,

            IsExemptVat = o.IsExemptVat,

            CurrencyId = o.Currency?.CurrencyId,
            ExchangeRate = o.Currency?.Rate,

            Values = (o.EavFieldValues ?? [])
                .Where(it => systemNames.ContainsKey(it.FieldId) || it.Field != null)
                .ToDictionary(it => it.Field?.SystemName ?? systemNames[it.FieldId], Value),

            Lines = (o.SalesOrderQuoteItems ?? []).OrderBy(it => it.Order).Select(Projections.Instance.ToLineEdit).ToList()
        };
    }

    /// <summary>
    /// Creates a quote in the given organizational unit with the header it asked for, then
    /// saves the rest of it, its lines included.
    /// </summary>
    public async Task CreateQuoteAsync(OrderEdit quote, int organizationalUnitId, ActionCodeLookup actionCodes)
    {
        var result = await _session.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().CreateSalesOrderQuoteAsync(
                    new CreateSalesOrderQuoteCommand
                    {
                        SalesOrderTypeId = quote.TypeId.ToOptional(),
                        OrganizationalUnitId = organizationalUnitId.ToOptional(),
                        UniqueId = quote.UniqueId.ToOptional(),

                        Operator = quote.OperatorUserId is { } operatorUserId
                            ? new OperatorDescriptor { UserId = operatorUserId }.ToOptional()
                            : null,

                        ModelUpdates = QuoteHeaderUpdates(new() { TypeId = quote.TypeId, IsQuote = true }, quote)
                    }))
                .UnwrapValue(),
            nameof(CreateQuoteAsync));

        // Success yields the new id; FoundDuplicates yields the id of the quote already
        // made under this UniqueId; any other code leaves id null so the next line throws with
        // that code.
        var id = result.Code switch
        {
            CreateSalesOrderQuoteResultCode.Success => result.Id,
            CreateSalesOrderQuoteResultCode.FoundDuplicates =>
                result.CheckDuplicatesResult?.DuplicateEntityId,
            _ => null
        };

        // From here on quote.Id is set, so a failure further down leaves a quote that exists in
        // Sapera but may lack some fields or lines.
        quote.Id = id ?? throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke tilbuddet: {0}", result.Code));

        // The quote is read back rather than built locally so that the diff in SaveQuoteAsync runs
        // against what Sapera actually stored after applying the header updates.
        var created = await FetchQuoteAsync(quote.Id.Value)
            ?? throw new InvalidOperationException(Texts.L("Tilbuddet Sapera oprettede kan ikke læses"));

        // Sapera assigns the identifier, state and organizational unit itself — take them
        // before filling in the rest.
        quote.Identifier = created.Identifier;
        quote.QuoteState = created.QuoteState;
        quote.StateName = created.StateName;
        quote.OrganizationalUnitId = created.OrganizationalUnitId;

        // Passing the read-back copy as the original means only fields and lines that differ from
        // what was created get sent again.
        await SaveQuoteAsync(created, quote, organizationalUnitId, actionCodes);
    }

    /// <summary>
    /// Applies the edits made to a quote — its detail fields and its lines — leaving the ones
    /// unchanged alone.
    /// </summary>
    public async Task SaveQuoteAsync(OrderEdit original, OrderEdit edited, int organizationalUnitId,
        ActionCodeLookup actionCodes)
    {
        if (edited.Id is not { } id)
        {
            throw new InvalidOperationException("The quote is not saved yet");
        }

        var updates = QuoteHeaderUpdates(original, edited);

        if (updates.Count > 0)
        {
            await UpdateQuoteAsync(id, updates);

            // The original takes the edited header only after the update succeeds, so a failed
            // update leaves it unchanged and the next save sends the same diff again.
            original.TakeHeaderFrom(edited);
        }

        // Lines are saved even when no header field changed; the edited quote is passed so line
        // saving can read its header values.
        await SaveQuoteLinesAsync(id, original.Lines, edited.Lines, organizationalUnitId, actionCodes, edited);
    }
}
