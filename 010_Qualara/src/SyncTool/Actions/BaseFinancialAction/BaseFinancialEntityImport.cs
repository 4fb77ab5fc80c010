/*
 * Base for imports that read financial records from an OLE DB data record into
 * ExternalFinancialEntity objects and enrich them through service clients before subclasses map
 * them to TEntity. Init loads every currency and payment term once. FetchInstances and
 * FetchCustomers then take a batch of source entities, gather the distinct product instance and
 * customer identifiers those entities reference, and request them, keeping only successful
 * results. Customers persists across batches as a cache keyed by identifier, so later batches
 * request only identifiers not yet seen, and GetCustomer reads from that cache. GetSourceData
 * fills one entity from a data record, substituting placeholder and default values.
 */
using System.Data;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Logging;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.BaseFinancialAction;

/// <summary>
/// Subclasses must call FetchInstances and FetchCustomers on a batch before relying on
/// ProductInstances or GetCustomer for that batch.
/// </summary>
public abstract class BaseFinancialEntityImport<TExternalEntity, TEntity> :
    BaseEntityImportV2<TExternalEntity, TEntity, BaseModificationInfo, BaseOleDbImportOptions>
    where TExternalEntity : ExternalFinancialEntity, new()
    where TEntity : new()
{
    protected readonly IActorApiServiceClient ActorApiServiceClient;
    protected readonly IProductInstanceApiServiceClient ProductInstanceApiService;
    /// <summary>
    /// Filled by Init and left unchanged by the methods here.
    /// </summary>
    protected IList<Currency> Currencies;
    protected IList<PaymentTerm> PaymentTerms;
    /// <summary>
    /// Replaced, not appended, on each FetchInstances call, so it holds only the current batch's
    /// instances.
    /// </summary>
    protected IList<ProductInstance> ProductInstances;
    /// <summary>
    /// Lazily caches the step setting, so it is read at most once per import instance.
    /// </summary>
    private bool? _readCustomerInfoFromMisavia;
    /// <summary>
    /// Grows across FetchCustomers calls and is never cleared here; it also skips identifiers
    /// already fetched.
    /// </summary>
    protected readonly Dictionary<string, Actor> Customers = [];

    protected BaseFinancialEntityImport(ModelController modelController, BaseOleDbImportOptions importOptions) :
        base(modelController, importOptions)
    {
        ActorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        ProductInstanceApiService = AppContainer.Resolve<IProductInstanceApiServiceClient>();
    }

    protected override void Init()
    {
        // The base initialisation runs before the lookup lists are loaded.
        base.Init();
        var currencyApiServiceClient = AppContainer.Resolve<ICurrencyApiServiceClient>();
        Currencies = currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest()).UnwrapValues().ToList();

        var paymentTermApiServiceClient = AppContainer.Resolve<IPaymentTermApiServiceClient>();
        PaymentTerms = paymentTermApiServiceClient.GetPaymentTerms(new GetPaymentTermsRequest()).UnwrapValues()
            .ToList();
    }

    protected void FetchInstances(List<TExternalEntity> sourceList)
    {
        // Empty or null identifiers are dropped and duplicates removed, so each instance is
        // requested once per batch.
        var productInstancesToFetch = sourceList.Where(sl => !string.IsNullOrEmpty(sl.RelatedProductInstanceIdentifier))
            .Select(sl => sl.RelatedProductInstanceIdentifier).Distinct().ToList();
        ProductInstances = GetProductInstances(productInstancesToFetch);
    }

    protected List<ProductInstance> GetProductInstances(List<string> productInstancesToFetch)
    {
        var fetchedProductInstances = new List<ProductInstance>();
        // Sends one request per chunk produced by Split(200) and concatenates the results; an
        // empty input produces no request.
        foreach (var chunk in productInstancesToFetch.Split(200))
        {
            var responseProductInstances =
                !productInstancesToFetch.Any()
                    ? []
                    : ProductInstanceApiService
                        .GetProductInstancesByIdentifiers(
                            new GetProductInstancesByIdentifiersRequest
                            {
                                Identifiers = chunk.ToList()
                            }).UnwrapValue().Where(res => res.ResultCode == GetResultCode.Success)
                        .Select(r => r.UnwrapValue()).ToList();
            fetchedProductInstances.AddRange(responseProductInstances);
        }

        return fetchedProductInstances;
    }

    protected IList<ProductInstance> GetProductInstances(List<int> productInstanceIdsToFetch)
    {
        // Returns early so an empty id list never triggers a service call.
        if (!productInstanceIdsToFetch.Any())
            return [];

        var responseProductInstances =
            ProductInstanceApiService
                .GetProductInstancesByIds(
                    new GetProductInstancesByIdsRequest
                    {
                        Ids = productInstanceIdsToFetch
                    }).UnwrapValue().Where(res => res.ResultCode == GetResultCode.Success)
                .Select(r => r.UnwrapValue()).ToList();
        return responseProductInstances;
    }

    protected void FetchCustomers(List<TExternalEntity> sourceList)
    {
        // Both the customer and the other payer identifiers are collected. For example, rows with
        // customers "A", "B" and other payer "A", with "B" already cached, result in a request
        // only for "A".
        var customerIdentifiesToFetch = sourceList.Select(sl => sl.CustomerIdentifier)
            .Union(sourceList.Select(sl => sl.OtherPayerIdentifier)).Where(sl => !string.IsNullOrEmpty(sl)).Distinct()
            .Except(Customers.Select(cc => cc.Key)).ToList();

        // When the setting is on, addresses, phones and emails are loaded too, because
        // ApplyCustomerInfoFromMisavia copies them onto the entities.
        var actorProperties = ReadCustomerInfoFromSapera
            ? ActorProperties.FieldSet | ActorProperties.FieldSet | ActorProperties.FieldSet |
              ActorProperties.Addresses | ActorProperties.Phones | ActorProperties.Emails
            : ActorProperties.FieldSet;

        // Only successful lookups enter the dictionary, so unknown identifiers simply stay absent
        // and are requested again on the next batch.
        var fetchedCustomers = !customerIdentifiesToFetch.Any()
            ? []
            : ActorIdentifiers.GetActorsByIdentifiersCompat(ActorApiServiceClient, new GetActorsByIdentifiersRequest
                {
                    Identifiers = customerIdentifiesToFetch,
                    PropertiesToLoad = actorProperties,
                    RoleSystemName = "Customer"
                })
                .UnwrapValue()
                .Where(a => a.ResultCode == GetResultCode.Success)
                .ToDictionary(a => a.Key, a => a.UnwrapValue());

        Customers.AddRange(fetchedCustomers);

        // Runs after the cache update so that customers fetched in earlier batches also feed the
        // enrichment.
        ApplyCustomerInfoFromMisavia(sourceList);
    }

    protected bool ReadCustomerInfoFromSapera => _readCustomerInfoFromMisavia ??=
        Model.Settings.GetActiveStepBooleanParameterValue(
            BaseFinancialEntityImportAction.ReadCustomerInfoFromSapera, false);

    private void ApplyCustomerInfoFromMisavia(List<TExternalEntity> sourceList)
    {
        // With the setting off, the values read from the source record are kept as they are.
        if (!ReadCustomerInfoFromSapera)
            return;

        foreach (var item in sourceList)
        {
            // Only CustomerIdentifier is used here; other payers are fetched but not copied onto
            // the entity.
            var customer = GetCustomer(item.CustomerIdentifier);
            if (customer == null)
                continue;

            // Every field is overwritten, including with null when the actor lacks that data, so
            // source values for a matched customer are discarded.
            item.CustomerFullName = GetCustomerFullName(customer);
            item.CustomerOrganizationIdentifier = customer.OrganizationFieldset?.OrganizationalIdentifier;
            item.CustomerOrganizationName = customer.OrganizationFieldset?.OrganizationName;
            item.CustomerEmail = customer.Emails?.FirstOrDefault()?.Email?.Address;
            item.CustomerPhone = customer.Phones?.FirstOrDefault()?.Phone?.Number;
            item.CustomerEan = GetCustomerEan(customer);

            // Only the first address, email and phone are used.
            var address = customer.Addresses?.FirstOrDefault();
            item.AddressLine1 = address?.AddressLine1;
            item.AddressLine2 = address?.AddressLine2;
            item.PostalCode = address?.PostalCode;
            item.PostalDistrict = address?.PostalDistrict;
            item.Country = address?.Country;
        }
    }

    protected static string? GetCustomerFullName(Actor customer)
    {
        // A null first or last name concatenates as empty, so FirstName "Ann" with no LastName
        // gives "Ann". With both missing, " " trims to "", which falls through to the organization
        // name and then to the resource name.
        var personName = customer.PersonFieldset != null
            ? (customer.PersonFieldset.FirstName + " " + customer.PersonFieldset.LastName).Trim()
            : null;
        return string.IsNullOrWhiteSpace(personName)
            ? customer.OrganizationFieldset?.OrganizationName ?? customer.ResourceFieldset?.Name
            : personName;
    }

    protected static string? GetCustomerEan(Actor? customer)
    {
        // Takes the first EAV field whose system name equals "EAN" ignoring case; a
        // whitespace-only value becomes null and any other value is trimmed.
        var eanText = customer?.EavFields?.FirstOrDefault(field =>
                string.Equals(field.EavFieldValue?.Field?.SystemName, "EAN", StringComparison.InvariantCultureIgnoreCase))
            ?.EavFieldValue?.StringValue;

        return string.IsNullOrWhiteSpace(eanText) ? null : eanText.Trim();
    }

    protected Actor? GetCustomer(string? sourceCustomerIdentifier)
    {
        // Guards the dictionary lookup, which would throw on a null key.
        if (sourceCustomerIdentifier == null)
            return null;

        return !Customers.TryGetValue(sourceCustomerIdentifier, out var customerEntity) ? null : customerEntity;
    }

    protected static bool GetSourceData(TExternalEntity externalFinancialEntity, IDataRecord reader,
        int? forceIdentifierLargerThan)
    {
        var identifier = reader.GetIntOrNull(BaseFinancialEntityImportAction.Identifier);
        // The untouched source value is kept in PreviousIdentifier before the helper adjusts it;
        // nothing is forced when either value is null.
        if (forceIdentifierLargerThan != null && identifier != null)
        {
            externalFinancialEntity.PreviousIdentifier = identifier;
            identifier = FinancialImportHelper.ForceIdentifierLargerThan(identifier, (int)forceIdentifierLargerThan);
        }

        // A null identifier leaves Identifier at its existing value, but the rest of the entity is
        // still filled.
        if (identifier != null)
            externalFinancialEntity.Identifier = (int)identifier;
        externalFinancialEntity.CustomerFullName =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerFullName);
        externalFinancialEntity.CustomerIdentifier =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerIdentifier);
        externalFinancialEntity.CustomerOrganizationIdentifier =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerOrganizationIdentifier);
        externalFinancialEntity.CustomerOrganizationName =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerOrganizationName);
        externalFinancialEntity.CustomerEmail = reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerEmail);
        externalFinancialEntity.CustomerPhone = reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerPhone);
        externalFinancialEntity.CustomerEan =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerEan)?.Trim();
        externalFinancialEntity.AddressLine1 = reader.GetStringOrNull(BaseFinancialEntityImportAction.AddressLine1);
        externalFinancialEntity.AddressLine2 = reader.GetStringOrNull(BaseFinancialEntityImportAction.AddressLine2);
        externalFinancialEntity.PostalCode = reader.GetStringOrNull(BaseFinancialEntityImportAction.PostalCode);
        externalFinancialEntity.PostalDistrict =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.PostalDistrict);
        // These placeholder checks run before the AddressLine1 check below, so a row with only
        // PostalCode "8000" gets AddressLine1 "n/a" while PostalDistrict stays null.
        if (!string.IsNullOrEmpty(externalFinancialEntity.AddressLine1) &&
            string.IsNullOrEmpty(externalFinancialEntity.PostalCode))
            externalFinancialEntity.PostalCode = "0000";
        if (!string.IsNullOrEmpty(externalFinancialEntity.AddressLine1) &&
            string.IsNullOrEmpty(externalFinancialEntity.PostalDistrict))
            externalFinancialEntity.PostalDistrict = "n/a";
        if (string.IsNullOrEmpty(externalFinancialEntity.AddressLine1))
            if (!string.IsNullOrEmpty(externalFinancialEntity.AddressLine2) ||
                !string.IsNullOrEmpty(externalFinancialEntity.PostalCode) ||
                !string.IsNullOrEmpty(externalFinancialEntity.PostalDistrict))
                externalFinancialEntity.AddressLine1 = "n/a";
        externalFinancialEntity.Country = reader.GetStringOrNull(BaseFinancialEntityImportAction.Country);
        // A missing currency code falls back to "danish_krone".
        externalFinancialEntity.CurrencyCode = reader.GetStringOrNull(BaseFinancialEntityImportAction.CurrencyCode) ??
                                               "danish_krone";
        externalFinancialEntity.CurrencyRate =
            reader.GetDecimalOrNull(BaseFinancialEntityImportAction.CurrencyRate) ?? 100.0m;

        // A zero rate from the source is treated like a missing one and replaced by the same
        // default of 100.
        if (externalFinancialEntity.CurrencyRate == 0.0m)
            externalFinancialEntity.CurrencyRate = 100.0m;

        externalFinancialEntity.CustomerReferenceNumber =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.CustomerReferenceNumber);
        // Both notes are read as plain text and passed through TinyMceHtml.FromPlainText before
        // storage.
        externalFinancialEntity.InternalNote =
            TinyMceHtml.FromPlainText(reader.GetStringOrNull(BaseFinancialEntityImportAction.InternalNote));
        externalFinancialEntity.InvoiceDate =
            reader.GetDateTimeOrNull(BaseFinancialEntityImportAction.InvoiceDate);
        externalFinancialEntity.IsExemptVat = reader.GetBooleanOrNull(BaseFinancialEntityImportAction.IsExemptVat);
        externalFinancialEntity.OtherPayerIdentifier =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.OtherPayerIdentifier);
        externalFinancialEntity.PaymentTerm = reader.GetStringOrNull(BaseFinancialEntityImportAction.PaymentTerm);
        externalFinancialEntity.PublicNote =
            TinyMceHtml.FromPlainText(reader.GetStringOrNull(BaseFinancialEntityImportAction.PublicNote));
        externalFinancialEntity.RequisitionNumber =
            reader.GetStringOrNull(BaseFinancialEntityImportAction.RequisitionNumber);
        externalFinancialEntity.Subject = reader.GetStringOrNull(BaseFinancialEntityImportAction.Subject);
        externalFinancialEntity.RelatedProductInstanceIdentifier = reader.GetStringOrNull(BaseFinancialEntityImportAction.RelatedProductInstanceIdentifier);


        // The return value tells the caller whether the record carried an identifier, even though
        // every other field was filled regardless.
        return identifier.HasValue;
    }
}
