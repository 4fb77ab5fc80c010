/*
 * Imports customers or suppliers from tabular source rows into actors through service clients,
 * either creating new actors or updating existing ones. Init loads lookup data (metadata record
 * ids, roles, EAV and related-actor fields, ordinal sales price types, payment terms, creditor
 * categories) that the later steps read. GetSourceData turns one row into an external customer or
 * supplier object, and GetDestinationList pulls the matching existing actors in parallel portions
 * together with their categories and payment terms. GetModificationInfo compares the two into a
 * modification model. PersistNew and PersistUpdated turn that model into model updates through
 * AddModelUpdates, then set category, payment term and price type. The _existingActors map from
 * identifier to actor id is shared between fetching and creating and is locked while parallel
 * fetches write to it.
 */
using System.Text.RegularExpressions;
using Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Collections.Concurrent;
using System.Data;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Addresses.ModelUpdates;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.ModelUpdates;
using Qualara.Core.Contract.Api.EavFields.Requests;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.CustomersImportAction;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.Extensions;


namespace Qualara.SyncTool.Actions.BaseActorImportAction;

/// <summary>
/// Shared import logic for actors that carry a customer or supplier role. TActorType is the parsed
/// source row, TSupplierOrCustomerActor wraps a destination Actor with its payment term, category
/// and bank data, TActorModificationModel collects the differences, and TImportOptions configures
/// the run. Init must run before rows are read, because GetSourceData, GetSourceRoles and
/// AddAttributeModelUpdate look values up in _fields, _relatedActorFields and _roles, which Init
/// fills.
/// </summary>
public abstract class BaseCustomersOrSuppliersImport<TActorType, TSupplierOrCustomerActor, TActorModificationModel, TImportOptions>
    : BaseActorsImport<TActorType, TSupplierOrCustomerActor, TActorModificationModel, TImportOptions>
    where TActorType : ExternalCustomerOrSupplierBase, new()
    where TSupplierOrCustomerActor : ExtendedCustomerOrSupplierActor, new()
    where TActorModificationModel : ModificationInfo, new()
    where TImportOptions : BaseActorImportOptions, new()
{
    /// <summary>
    /// System name of the EAV field whose value GetEanValue reads. A non-empty value marks a
    /// customer as an organization in IsOrganization.
    /// </summary>
    public const string EanFieldSystemName = "EAN";
    /// <summary>
    /// Postal code GetSourceData puts in when a row has a first address line but no postal code, so
    /// the address built later still has a postal code.
    /// </summary>
    public const string MissingPostalCode = "0000";
    /// <summary>
    /// Creditor categories of the current organizational unit, loaded once in Init.
    /// SetCategoryAndPreferenceIfNeeded searches them by SystemName, ignoring case, to resolve a
    /// supplier's new category.
    /// </summary>
    private IReadOnlyList<CreditorCategory> _creditorCategories;
    /// <summary>
    /// Payment terms loaded once in Init. SetCategoryAndPreferenceIfNeeded matches them by
    /// Identifier, ignoring case, against the NewPaymentTerm string from the source.
    /// </summary>
    private IEnumerable<PaymentTerm> _paymentTerms;
    public IList<DebtorCategory> DebtorCategories { get; set; }
    public IList<CreditorCategory> CreditorCategories { get; set; }
    /// <summary>
    /// Created in the constructor from AppContainer. It gives access to the price type, category
    /// and actor relation service clients used throughout the class.
    /// </summary>
    private readonly ApiResolver _apiResolver;
    /// <summary>
    /// Ordinal sales price types keyed by Id. FetchExistingActors uses the key to turn a stored
    /// default price type id into a system name, and SetCategoryAndPreferenceIfNeeded scans the
    /// values by SystemName to go the other way.
    /// </summary>
    private Dictionary<int, SalesPriceType> _salesPriceTypes;

    /// <summary>
    /// Email candidates longer than this many characters are skipped by ValidEmail, even when they
    /// match EmailRule.
    /// </summary>
    private const int MaxEmailLength = 50;

    // Batch size for the bulk GetActors*By* variants used to pre-load
    // existing customers' debtor/creditor category preferences per page.
    private const int CategoryBatchSize = 500;
    /// <summary>
    /// Created on the first fetch of destination identifiers and then kept, so the thread count it
    /// adapts to carries over from one GetDestinationList call to the next.
    /// </summary>
    private Qualara.SyncTool.Sync.AdaptiveParallel _readParallel;
    /// <summary>
    /// Identifiers already accepted by GetSourceData during the lifetime of this instance. A later
    /// row with the same normalized identifier is skipped with a warning.
    /// </summary>
    private readonly HashSet<string> _avoidDuplicatesInSourceList = new HashSet<string>();

    /// <summary>
    /// The arguments reach the base constructor in a different order from this signature:
    /// importOptions comes before identifierFieldName there.
    /// </summary>
    protected BaseCustomersOrSuppliersImport(ModelController modelController, string identifierFieldName, string roleName, TImportOptions importOptions) : base(modelController, importOptions, identifierFieldName, roleName)
    {
        // Resolved at construction, so AppContainer must already be usable when a subclass is
        // built.
        _apiResolver = new ApiResolver(AppContainer);
    }

    /// <summary>
    /// Calls base.Init first, then loads the lookup tables. Any failed service call stops the
    /// import here, because UnwrapValue/UnwrapValues are applied to each response.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        var roleApiServiceClient = AppContainer.Resolve<IRoleApiServiceClient>();
        var metaDataApiServiceClient = AppContainer.Resolve<IActorsMetadataRecordApiServiceClient>();
        var paymentTermApiServiceClient = AppContainer.Resolve<IPaymentTermApiServiceClient>();
        var fieldApiServiceClient = AppContainer.Resolve<IActorFieldApiServiceClient>();
        // Asks for both the OU id -1 and the current organizational unit in one request. The two
        // First calls below throw InvalidOperationException if either record is missing from the
        // response.
        var metaDataRequest =
            new GetActorsMetadataRecordsByOrganizationalUnitsRequest { OuIds = [-1, OrganizationalUnitId] };

        var metaDataRecords = metaDataApiServiceClient.GetActorsMetadataRecordsByOrganizationalUnits(metaDataRequest)
            .UnwrapValue();

        _rootMetadataRecordId = metaDataRecords.First(it => it.OuId == -1).ActorMetadataRecord.Id;
        _metadataRecordId = metaDataRecords.First(it => it.OuId == OrganizationalUnitId).ActorMetadataRecord.Id;

        // Roles are keyed by SystemName. GetSourceRoles indexes this dictionary directly, so a
        // role name missing from the response causes a KeyNotFoundException there, and duplicate
        // system names make ToDictionary throw here.
        _roles = roleApiServiceClient.GetRoles(new()).UnwrapValue()
            .ToDictionary(role => role.SystemName, role => role);

        // Materialized once so the single response can be split twice with OfType: plain EAV
        // fields go into _fields and related-actor fields into _relatedActorFields.
        var fields = fieldApiServiceClient.GetFields(new GetFieldsRequest()).UnwrapValues().ToList();

        // Keyed with the default string comparer, so TryGetValue in AddAttributeModelUpdate is
        // case-sensitive, while GetEavField(string) scans the keys ignoring case.
        _fields = fields.OfType<EavField>()
            .ToDictionary(field => field.SystemName, field => field);

        _relatedActorFields = fields.OfType<RelatedActorField>()
            .ToDictionary(field => field.SystemName, field => field);

        // Only the Ordinal kind is requested. A default price type whose id is of another kind is
        // not found in FetchExistingActors, and a name of another kind is not matched in
        // SetCategoryAndPreferenceIfNeeded.
        _salesPriceTypes = _apiResolver.SalesPriceTypeApiServiceClient.GetSalesPriceTypes(new GetSalesPriceTypesRequest
        {
            Kinds = new[] { SalesPriceTypeKind.Ordinal }.ToOptionalIfAny()
        }).UnwrapValue().ToDictionary(pt => pt.Id, pt => pt);


        _paymentTerms = paymentTermApiServiceClient.GetPaymentTerms(new GetPaymentTermsRequest()).UnwrapValues();

        // Creditor categories are loaded for the current organizational unit only. Debtor
        // categories are not loaded: the customer branch sends the category name through
        // unresolved.
        _creditorCategories = _apiResolver.CreditorCategoryApiServiceClient.GetCreditorCategoriesByOrganizationalUnit(
                new GetCreditorCategoriesByOrganizationalUnitRequest
                {
                    OrganizationalUnitId = OrganizationalUnitId.New()
                })
            .UnwrapValue();
    }

    /// <summary>
    /// Fills customerOrSupplier from one source row. It returns false when the row should be
    /// skipped: a null identifier, a duplicate identifier, or an identifier that ends up null or
    /// whitespace after validation. Subclasses can override it to read more columns.
    /// </summary>
    protected virtual bool GetSourceData(IDataRecord reader, ExternalCustomerOrSupplierBase customerOrSupplier)
    {
        // GetStringOrNull gives null only for a missing value. A whitespace-only cell trims to an
        // empty string, which passes this check and is rejected by the final return.
        var identifier = reader.GetStringOrNull(BaseActorImportSupportedColumns.Identifier)?.Trim();
        if (identifier == null)
        {
            Logger.Warn("Identifier er tom");
            return false;
        }

        // The import action normalizes the identifier. When GetImportAction returns null, the
        // null-conditional call leaves identifier null, and the final IsNullOrWhiteSpace check
        // returns false for it.
        identifier = ModelController.GetImportAction()?.GetValidatedIdentifier(identifier);

        // The duplicate check runs after normalization, so two raw values that the import action
        // maps to the same identifier count as duplicates, and only the first row is kept.
        if (!_avoidDuplicatesInSourceList.Add(identifier))
        {
            Logger.Warn($"Skipping duplicate row in source list {identifier}");
            return false;
        }

        customerOrSupplier.Identifier = identifier;
        customerOrSupplier.FirstName = reader.GetStringOrNull(BaseActorImportSupportedColumns.FirstName);
        customerOrSupplier.LastName = reader.GetStringOrNull(BaseActorImportSupportedColumns.LastName);
        customerOrSupplier.AddressLine1 = reader.GetStringOrNull(BaseActorImportSupportedColumns.AddressLine1);
        customerOrSupplier.AddressLine2 = reader.GetStringOrNull(BaseActorImportSupportedColumns.AddressLine2);
        if (string.IsNullOrWhiteSpace(customerOrSupplier.AddressLine1) && !string.IsNullOrEmpty(customerOrSupplier.AddressLine2))
        {
            customerOrSupplier.AddressLine1 = customerOrSupplier.AddressLine2;
            customerOrSupplier.AddressLine2 = null;
        }
        customerOrSupplier.ZipCode = reader.GetStringOrNull(BaseActorImportSupportedColumns.ZipCode)?.Trim();
        // The postal code placeholder is used only when there is a first address line. A row
        // without any address keeps a null or empty ZipCode.
        if (!string.IsNullOrWhiteSpace(customerOrSupplier.AddressLine1) && string.IsNullOrEmpty(customerOrSupplier.ZipCode))
        {
            customerOrSupplier.ZipCode = MissingPostalCode;
        }
        customerOrSupplier.City = reader.GetStringOrNull(BaseActorImportSupportedColumns.City)?.Trim();
        customerOrSupplier.Country = reader.GetStringOrNull(BaseActorImportSupportedColumns.Country);
        customerOrSupplier.Phone = reader.GetStringOrNull(BaseActorImportSupportedColumns.Phone);
        customerOrSupplier.Fax = reader.GetStringOrNull(BaseActorImportSupportedColumns.Fax);
        customerOrSupplier.CompanyTaxNumber =
            reader.GetStringOrNull(BaseActorImportSupportedColumns.CompanyTaxNumber);
        customerOrSupplier.Sex = reader.GetStringOrNull(BaseActorImportSupportedColumns.Sex);
        customerOrSupplier.MobilePhone = reader.GetStringOrNull(BaseActorImportSupportedColumns.Mobile);
        // ValidEmail can return null for a non-empty cell and then records a warning on the model.
        // Email and InvoiceEmail are validated separately, each with its own warning.
        customerOrSupplier.Email =
            ValidEmail(customerOrSupplier.Identifier, reader.GetStringOrNull(BaseActorImportSupportedColumns.Email));
        customerOrSupplier.InvoiceEmail = ValidEmail(customerOrSupplier.Identifier, reader.GetStringOrNull(BaseActorImportSupportedColumns.InvoiceEmail));
        customerOrSupplier.WebAddress = reader.GetStringOrNull(BaseActorImportSupportedColumns.Web);
        customerOrSupplier.Ssn = reader.GetStringOrNull(BaseActorImportSupportedColumns.Ssn);
        customerOrSupplier.OrganizationName =
            reader.GetStringOrNull(BaseActorImportSupportedColumns.Organization);
        customerOrSupplier.PaymentTerm =
            reader.GetStringOrNull(BaseActorImportSupportedColumns.PaymentTerm);
        // A missing Consent cell reads as false.
        customerOrSupplier.Consent = reader.GetBooleanOrDefault(BaseActorImportSupportedColumns.Consent, false);

        // Each plain EAV field is read from the column AttributePrefix plus its system name. The
        // identifier field takes the normalized identifier instead of its column, so the stored
        // identifier matches the one used for matching. Empty values are not added, so an empty
        // cell never clears an existing attribute.
        foreach (var field in _fields.Values)
        {
            var columnId = AttributePrefix + field.SystemName;
            var value = field.SystemName == _identifierFieldName
                ? identifier
                : reader.GetStringOrNull(columnId);
            if (!string.IsNullOrEmpty(value))
            {
                customerOrSupplier.FieldValues.Add(field, value);
            }
        }

        // Related-actor columns hold the identifier of another actor. SetRelatedActorsIfNeeded
        // resolves it to an actor id when a new actor is created.
        foreach (var field in _relatedActorFields.Values)
        {
            var value = reader.GetStringOrNull("RelatedActorAttribute" + field.SystemName);
            if (!string.IsNullOrEmpty(value))
            {
                customerOrSupplier.RelatedActorFieldValues.Add(field, value);
            }
        }

        // Returns false when normalization produced a null, empty or whitespace identifier, even
        // though the row has already been added to the duplicate set and partly filled.
        return !string.IsNullOrWhiteSpace(customerOrSupplier.Identifier);
    }

    /// <summary>
    /// Returns null. In this class, known destination identifiers are tracked in _existingActors,
    /// which FetchExistingActors and PersistNew fill.
    /// </summary>
    protected override Dictionary<string, int> GetDestinationIdentifiers()
    {
        return null;
    }

    /// <summary>
    /// Reads the identifier from the actor's EAV field named _identifierFieldName, ignoring case,
    /// and passes it through ActorIdentifiers.Plain. An actor without that field gives Plain a
    /// null.
    /// </summary>
    protected override string GetDestinationIdentifier(TSupplierOrCustomerActor dest)
    {
        return ActorIdentifiers.Plain(GetEavField(dest.Actor, _identifierFieldName)?.EavFieldValue?.StringValue);
    }

    /// <summary>
    /// Returns the first EAV field whose system name equals fieldName ignoring case, or null. It
    /// differs from the GetEavField(string) overload, which searches the loaded field definitions
    /// instead of an actor.
    /// </summary>
    private static ActorEavFieldValue? GetEavField(Actor dest, string fieldName)
    {
        return dest.EavFields.FirstOrDefault(eavField =>
            string.Equals(eavField.EavFieldValue.Field.SystemName, fieldName,
                StringComparison.InvariantCultureIgnoreCase));
    }

    protected override string GetSourceIdentifier(TActorType src)
    {
        return src.Identifier;
    }

    /// <summary>
    /// Builds the role set for a source row. The base role is Organization or Person depending on
    /// IsOrganization. A Customer import adds Customer plus CustomerOrganization or CustomerPerson,
    /// and a Supplier import adds Supplier. For example, a customer row with only first and last
    /// name gives {Person, CustomerPerson, Customer}, and a supplier row with a tax number gives
    /// {Organization, Supplier}. _role is compared case-sensitively, and another value yields only
    /// the base role.
    /// </summary>
    protected virtual HashSet<Role> GetSourceRoles(TActorType source)
    {
        HashSet<Role> roles = new();
        var isSourceRoleCustomer = _role == "Customer";
        var isSourceRoleSupplier = _role == "Supplier";
        var isSourceActorOrganization = IsOrganization(source);
        {
            roles.Add(isSourceActorOrganization ? _roles["Organization"] : _roles["Person"]);
            if (isSourceActorOrganization && isSourceRoleCustomer) 
            {
                roles.Add(_roles["CustomerOrganization"]);
            }
            if (!isSourceActorOrganization && isSourceRoleCustomer)
            {
                roles.Add(_roles["CustomerPerson"]);
            }
            if (isSourceRoleSupplier)
            {
                roles.Add(_roles["Supplier"]);
            }
            if (isSourceRoleCustomer)
            {
                roles.Add(_roles["Customer"]);
            }
        }

        return roles;
    }

    /// <summary>
    /// A row counts as an organization when any of company tax number, organization name or EAN is
    /// non-empty. EAN exists only for ExternalCustomer, so a supplier is an organization only
    /// through the first two.
    /// </summary>
    protected static bool IsOrganization(ExternalCustomerOrSupplierBase source)
    {
        var ean = GetEanValue(source);
        return !string.IsNullOrEmpty(source.CompanyTaxNumber) ||
               !string.IsNullOrEmpty(source.OrganizationName) ||
               !string.IsNullOrEmpty(ean);
    }


    private static readonly Regex EmailRule = new(@"^[^@]+@[^@]+\.[^@]{2,}$", RegexOptions.Compiled);
    private string ValidEmail(string? identifier, string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }
        var email = value.Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(it => it.Trim())
            .FirstOrDefault(it => it.Length <= MaxEmailLength && EmailRule.IsMatch(it));
        if (email == null)
        {
            Model.AddWarning($"{identifier}: e-mail '{value}' is not a valid address and is left out.");
        }

        return email;
    }

    /// <summary>
    /// Returns the EAN value of a customer row, or null for suppliers or when the field was not
    /// read. SingleOrDefault throws if more than one key has the EAN system name.
    /// </summary>
    private static string? GetEanValue(ExternalCustomerOrSupplierBase source)
    {
        if (source is not ExternalCustomer customer)
        {
            return null;
        }

        return customer.FieldValues.SingleOrDefault(fv => fv.Key.SystemName == EanFieldSystemName).Value;
    }

    /// <summary>
    /// Returns an empty set when the first address line is blank, otherwise a single address built
    /// from the row. ZipCode may be MissingPostalCode, set by GetSourceData.
    /// </summary>
    private HashSet<Address> GetSourceAddress(ExternalCustomerOrSupplierBase source)
    {
        HashSet<Address> hashSet = new HashSet<Address>();
        if (string.IsNullOrWhiteSpace(source.AddressLine1))
        {
            return hashSet;
        }

        var newAddress = new Address
        {
            AddressLine1 = source.AddressLine1!,
            AddressLine2 = source.AddressLine2,
            PostalCode = source.ZipCode!,
            PostalDistrict = source.City!,
            Country = source.Country
        };

        hashSet.Add(newAddress);
        return hashSet;
    }

    /// <summary>
    /// The mobile number becomes an Sms phone. The plain phone number becomes Office for
    /// organizations and Home for persons, so the same number can change kind when a row's
    /// organization fields change.
    /// </summary>
    public HashSet<ActorPhone> GetSourcePhones(ExternalCustomerOrSupplierBase source)
    {
        HashSet<ActorPhone> hashSet = new HashSet<ActorPhone>();
        var isOrganization = IsOrganization(source);

        if (!string.IsNullOrWhiteSpace(source.MobilePhone))
        {
            hashSet.Add(new ActorPhone
            {
                Kind = PhoneKind.Sms,
                Phone = new Phone { Number = source.MobilePhone }
            });
        }

        if (!string.IsNullOrWhiteSpace(source.Phone))
        {
            hashSet.Add(new ActorPhone
            {
                Kind = isOrganization ? PhoneKind.Office : PhoneKind.Home,
                Phone = new Phone { Number = source.Phone }
            });
        }

        return hashSet;
    }

    /// <summary>
    /// InvoiceEmail becomes an Invoice email and Email a Secondary one. When both cells hold the
    /// same address, the set gets two entries that differ in kind.
    /// </summary>
    public HashSet<ActorEmail> GetSourceEmails(ExternalCustomerOrSupplierBase source)
    {
        HashSet<ActorEmail> hashSet = new HashSet<ActorEmail>();
        if (!string.IsNullOrWhiteSpace(source.InvoiceEmail))
        {
            hashSet.Add(new ActorEmail
            {
                Kind = EmailKind.Invoice,
                Email = new Email { Address = source.InvoiceEmail }
            });
        }

        if (!string.IsNullOrWhiteSpace(source.Email))
        {
            hashSet.Add(new ActorEmail
            {
                Kind = EmailKind.Secondary,
                Email = new Email { Address = source.Email }
            });
        }

        return hashSet;
    }

    /// <summary>
    /// Compares a source row with its destination actor and records the differences. Name,
    /// organization and SSN fields are compared directly, payment term against
    /// destination.PaymentTerms, and roles only for existing actors. Addresses, phones and emails
    /// become added and removed sets, and a preferred Email channel is reset when the actor would
    /// have no email. GetNewValues calls this against a blank actor for new rows.
    /// </summary>
    protected override void GetModificationInfo(TActorType source, TSupplierOrCustomerActor destination,
        TActorModificationModel baseModificationInfo)
    {
        base.GetModificationInfo(source, destination, baseModificationInfo);

        var currentActor = destination.Actor;


        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.FirstName,
                source.FirstName,
                currentActor.PersonFieldset?.FirstName, isValuesCreateInstead: true);

        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.LastName,
                source.LastName,
                currentActor.PersonFieldset?.LastName, isValuesCreateInstead: true);

        // Null is turned into an empty string on both sides, so a missing organization name or tax
        // number on one side and an empty one on the other are not recorded as a change.
        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.Organization,
                source.OrganizationName ?? "",
                currentActor.OrganizationFieldset?.OrganizationName ?? "", isValuesCreateInstead: true);
        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.CompanyTaxNumber,
                source.CompanyTaxNumber ?? "",
                currentActor.OrganizationFieldset?.OrganizationalIdentifier ?? "", isValuesCreateInstead: true);

        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.Ssn,
                source.Ssn,
                currentActor.PersonFieldset?.Ssn, isValuesCreateInstead: true);

        // NewPaymentTerm is set only when AddModificationInfo reports a change.
        // SetCategoryAndPreferenceIfNeeded and PersistUpdated read it later. The destination value
        // is the payment term identifier that FetchExistingActors read from the debtor or creditor
        // preferences.
        if (baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.PaymentTerm,
                source.PaymentTerm,
                destination.PaymentTerms))
        {
            baseModificationInfo.NewPaymentTerm = source.PaymentTerm;
        }

        // Roles are compared only for existing actors. New actors get their roles through
        // RoleNames in the CreateActorCommand built in PersistNew.
        if (!baseModificationInfo.IsNew)
        {
            GetRolesModificationInfo(source, baseModificationInfo, currentActor.Roles.Select(r => r.Role).ToList());
        }

        // Holds the actor's non-delivery addresses as a list. Delivery addresses are left out, so
        // this comparison never adds or removes them.
        var isDestinationHasAddress = currentActor.Addresses.Where(it =>
            !DeliveryAddress.IsDelivery(it)).ToList();

        // City is not part of this test. If only ZipCode or Country is filled, the test is true
        // but GetSourceAddress returns an empty set, so each existing non-delivery address goes
        // into RemovedAddresses.
        var shouldCheckAddresses = !string.IsNullOrEmpty(source.AddressLine1) || !string.IsNullOrEmpty(source.AddressLine2) ||
                                   !string.IsNullOrEmpty(source.ZipCode) || !string.IsNullOrEmpty(source.Country);
        GetAddressModificationInfo(source, baseModificationInfo, isDestinationHasAddress, shouldCheckAddresses);

        // ActorPhoneCompare is used for the added and removed sets, and PhoneCompare for finding a
        // destination phone with the same number for the per-column comparison.
        var actorPhoneComparer = new ActorPhoneCompare();
        var phoneComparer = new PhoneCompare();

        // When the row has no phone numbers, both sets stay empty, so the actor's existing phones
        // are kept rather than removed.
        var shouldCheckPhones = !string.IsNullOrEmpty(source.MobilePhone) || !string.IsNullOrEmpty(source.Phone);
        var sourcePhones = shouldCheckPhones ? GetSourcePhones(source) : new HashSet<ActorPhone>();
        // Added holds source phones that ActorPhoneCompare finds nowhere among the actor's phones,
        // and Removed holds actor phones absent from the source. A phone that the comparer treats
        // as different on the two sides therefore appears in both sets.
        baseModificationInfo.AddedPhones = shouldCheckPhones ? sourcePhones.Except(currentActor.Phones, actorPhoneComparer).ToHashSet() : [];
        baseModificationInfo.RemovedPhones = shouldCheckPhones ? currentActor.Phones.Except(sourcePhones, actorPhoneComparer).ToHashSet() : [];

        // The per-column Phone and Mobile entries are recorded only when a destination phone with
        // an equal number exists. New numbers show up through the aggregated Phones entry instead.
        var sourcePhone = new Phone { Number = source.Phone };
        var destinationPhone = currentActor.Phones.Select(p => p.Phone).ToList()
            .FirstOrDefault(dp => phoneComparer.Equals(sourcePhone, dp));

        var sourceMobilePhone = new Phone { Number = source.MobilePhone };
        var destinationMobilePhone = currentActor.Phones.Select(p => p.Phone).ToList()
            .FirstOrDefault(dp => phoneComparer.Equals(sourceMobilePhone, dp));
        
        if (destinationPhone != null)
        {
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.Phone,
                    sourcePhone.Number,
                    destinationPhone.Number,
                    isValuesCreateInstead: true);
        }

        if (destinationMobilePhone != null)
        {
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.Mobile,
                    sourceMobilePhone.Number,
                    destinationMobilePhone.Number,
                    isValuesCreateInstead: true);
        }

        // The aggregated Phones entry has no source value. Its change flag is true when anything
        // is added or removed, so a changed phone list is reported even though no single column
        // differs.
        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.Phones,
                null,
                string.Join(",", destination.Actor.Phones),
                isValuesCreateInstead: true,
                baseModificationInfo.AddedPhones.Any() || baseModificationInfo.RemovedPhones.Any(),
                true);

        // Intersect returns elements of its first sequence. matchingSourceEmails therefore holds
        // the actor's own email objects and matchingDestinationEmails holds source objects. The
        // two Except calls then remove exactly those same objects from the other sets, which is
        // why they need no comparer.
        var emailCompare = new EmailCompare();

        var shouldCheckEmails = !string.IsNullOrEmpty(source.Email) || !string.IsNullOrEmpty(source.InvoiceEmail);
        var sourceEmails = shouldCheckEmails ? GetSourceEmails(source) : new HashSet<ActorEmail>();
        var matchingSourceEmails = shouldCheckEmails ? currentActor.Emails.Intersect(sourceEmails, new ActorEmailCompare()).ToHashSet() : [];
        var matchingDestinationEmails = shouldCheckEmails ? sourceEmails.Intersect(currentActor.Emails, new ActorEmailCompare()).ToHashSet() : [];
        baseModificationInfo.AddedEmails = shouldCheckEmails ? sourceEmails.Except(matchingDestinationEmails).ToHashSet() : [];
        baseModificationInfo.RemovedEmails = shouldCheckEmails ? currentActor.Emails.Except(matchingSourceEmails).ToHashSet() : [];

        // The per-column Email entry compares only the Email cell. InvoiceEmail changes appear
        // only in the aggregated Emails entry.
        var sourceEmail = new Email { Address = source.Email };
        var destinationEmail = currentActor.Emails.Select(p => p.Email).ToList()
            .FirstOrDefault(de => emailCompare.Equals(sourceEmail, de));

        if (destinationEmail != null)
        {
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.Email,
                    source.Email,
                    destinationEmail.Address,
                    isValuesCreateInstead: true);
        }

        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.Emails,
                null,
                string.Join(",", destination.Actor.Emails),
                isValuesCreateInstead: true,
                baseModificationInfo.AddedEmails.Any() || baseModificationInfo.RemovedEmails.Any(),
                true);


        // If the actor prefers Email but has no emails and none are being added,
        // NewPreferredCommunication is set to "NotSelected", which AddModelUpdates parses into a
        // preference change. The test uses the actor's current emails, not the ones left after
        // RemovedEmails.
        if (currentActor.CommunicationPreferences.Any(it =>
                it.PreferredCommunicationKind == PreferredCommunicationKind.Email) &&
            !currentActor.Emails.Any() &&
            !baseModificationInfo.AddedEmails.Any())
        {
            baseModificationInfo.NewPreferredCommunication = "NotSelected";
        }
    }

    /// <summary>
    /// Works like the email comparison but uses AddressCompare in the Except calls as well.
    /// Per-column address entries are recorded only when one destination address equals the source
    /// address under AddressCompare.
    /// </summary>
    private void GetAddressModificationInfo
        (
            TActorType source,
            TActorModificationModel baseModificationInfo,
            List<Address> destinationAddresses,
            bool shouldCheckAddresses)
    {
        // When addresses are not checked, the source set is empty and both Added and Removed are
        // forced empty, so the actor's addresses stay unchanged.
        var sourceAddresses = shouldCheckAddresses ? GetSourceAddress(source) : [];
        var addressCompare = new AddressCompare();
        var matchingDestinationAddresses = destinationAddresses.Intersect(sourceAddresses, addressCompare).ToHashSet();
        var matchingSourceAddresses = sourceAddresses.Intersect(destinationAddresses, addressCompare).ToHashSet();
        baseModificationInfo.AddedAddresses = shouldCheckAddresses ? sourceAddresses.Except(matchingDestinationAddresses, addressCompare).ToHashSet() : [];
        baseModificationInfo.RemovedAddresses = shouldCheckAddresses ? destinationAddresses.Except(matchingSourceAddresses, addressCompare).ToHashSet() : [];

        // Built even when the row has no address, only to find a destination address with the same
        // content for the per-column entries.
        var sourceAddress = new Address
        {
            AddressLine1 = source.AddressLine1!,
            AddressLine2 = source.AddressLine2,
            PostalCode = source.ZipCode!,
            PostalDistrict = source.City!,
            Country = source.Country
        };

        // SingleOrDefault throws InvalidOperationException if two destination addresses both equal
        // the source address under AddressCompare.
        var destinationAddress =
            destinationAddresses.SingleOrDefault(da => addressCompare.Equals(sourceAddress, da));
        if (destinationAddress != null)
        {
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.AddressLine1,
                    sourceAddress.AddressLine1,
                    destinationAddress.AddressLine1,
                    isValuesCreateInstead: true);
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.AddressLine2,
                    sourceAddress.AddressLine2,
                    destinationAddress.AddressLine2,
                    isValuesCreateInstead: true);
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.ZipCode,
                    sourceAddress.PostalCode,
                    destinationAddress.PostalCode,
                    isValuesCreateInstead: true);
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.City,
                    sourceAddress.PostalDistrict,
                    destinationAddress.PostalDistrict,
                    isValuesCreateInstead: true);
            baseModificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.Country,
                    sourceAddress.Country,
                    destinationAddress.Country,
                    isValuesCreateInstead: true);
        }

        // The aggregated Addresses entry reports a change when any address is added or removed.
        // The destination side is the joined list of the actor's non-delivery addresses.
        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.Addresses,
                null,
                string.Join(",", destinationAddresses),
                isValuesCreateInstead: true,
                (baseModificationInfo.AddedAddresses.Any() || baseModificationInfo.RemovedAddresses.Any()),
                true);
    }

    /// <summary>
    /// Roles are changed only when the row has an EAN, organization name, tax number, first name or
    /// last name. Otherwise both role lists are empty and nothing is added or removed. For example,
    /// a Customer row that changes from a first name to an organization name adds Organization,
    /// CustomerOrganization and removes Person, CustomerPerson.
    /// </summary>
    private void GetRolesModificationInfo(TActorType source, TActorModificationModel baseModificationInfo,
        List<Role> destRoles)
    {
        var shouldGetRoles =
            !string.IsNullOrEmpty(GetEanValue(source)) ||
            !string.IsNullOrEmpty(source.OrganizationName) ||
            !string.IsNullOrEmpty(source.CompanyTaxNumber) ||
            !string.IsNullOrEmpty(source.FirstName) ||
            !string.IsNullOrEmpty(source.LastName);

        var sourceRoles = shouldGetRoles ? GetSourceRoles(source) : [];
        var destinationRoles = shouldGetRoles ? destRoles : [];

        var addedRoles = shouldGetRoles
            ? sourceRoles.Except(destinationRoles, new RoleComparer()).ToHashSet()
            : [];
        baseModificationInfo.AddedRoles = addedRoles;
        // Has no shouldGetRoles guard of its own, but destinationRoles is empty when
        // shouldGetRoles is false, so RemovedRoles is empty too.
        baseModificationInfo.RemovedRoles =
            destinationRoles.Except(sourceRoles, new RoleComparer()).ToHashSet();

        // Roles are reported by display name, comma-joined. The change flag comes from the added
        // and removed sets, so a difference in display-name order alone is not a change.
        baseModificationInfo.AddModificationInfo(
                BaseActorImportSupportedColumns.Roles,
                string.Join(",", sourceRoles.ToList().Select(sr => sr.DisplayName)),
                string.Join(",", destinationRoles.ToList().Select(dr => dr.DisplayName)),
                isValuesCreateInstead: true,
                baseModificationInfo.AddedRoles.Any() || baseModificationInfo.RemovedRoles.Any(),
                true);
    }

    /// <summary>
    /// Creates actors one by one and returns a result per identifier. Each identifier is entered in
    /// _existingActors with 0 before the create call, so GetDestinationList does not fetch it. On
    /// success the entry gets the new id, then category, payment term, price type and related
    /// actors are set, since they need that id.
    /// </summary>
    protected override Dictionary<string, OperationResult> PersistNew(IList<TActorType> sources)
    {
        Dictionary<string, OperationResult> result = new();

        foreach (var source in sources)
        {
            var operationResult = new OperationResult();
            _existingActors.Add(source.Identifier, 0);
            result.Add(source.Identifier, operationResult);
            // Resolved again for each source row.
            var actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
            CreateActorCommand createActorCommand =
                new CreateActorCommand
                {
                    RoleNames = GetSourceRoles(source)
                        .ToList(it => it.SystemName)
                        .ToList()
                };
            var actorModelUpdates = createActorCommand.ModelUpdates;
            // The modification model must already exist for this identifier. It comes from the
            // earlier comparison step.
            var modificationModel = _currentModificationInfos[source.Identifier];
            if (!string.IsNullOrEmpty(_identifierFieldName))
            {
                // How the identifier is written depends on the field type. A String field gets it
                // added to ModifiedEavFields, so AddModelUpdates emits it. A NumberSeries field
                // gets a direct model update, and other field types get nothing here.
                var eavField = GetEavField(_identifierFieldName);
                if (eavField is not null)
                {
                    switch (eavField.Type.SystemName)
                    {
                        case "String":
                        {
                            modificationModel.ModifiedEavFields.Add(new EavFieldValue
                            {
                                Field = eavField,
                                FieldId = eavField.Id,
                                StringValue = source.Identifier
                            });
                            break;
                        }
                        case "NumberSeries":
                        {
                            // Only a canonical positive integer overrides the number series. "42"
                            // gives an override with 42. "042" parses to 42, but "42" differs from
                            // "042", so the value goes in as text. "0" fails the positive check
                            // and also goes in as text.
                            if (int.TryParse(source.Identifier, out var seq) && seq > 0 && seq.ToString() == source.Identifier)
                            {
                                actorModelUpdates.Add(new OverrideNumberSeriesEavValueModelUpdate
                                {
                                    FieldSystemName = _identifierFieldName,
                                    Value = seq
                                });
                            }
                            else
                            {
                                actorModelUpdates.Add(new SetActorEavNumberSeriesFieldValueModelUpdate
                                {
                                    FieldSystemName = _identifierFieldName,
                                    Value = source.Identifier
                                });
                            }

                            break;
                        }
                    }
                }
            }

            // Runs after the identifier updates, so any number series update comes before the
            // field, role, address, email and phone updates in the command.
            AddModelUpdates(modificationModel, source, actorModelUpdates);
            var serviceResult = actorApiServiceClient.CreateActor(createActorCommand);
            // On failure the error goes into this identifier's result and its _existingActors
            // entry stays 0. No category or related-actor step runs.
            if (serviceResult.IsFailed)
            {
                operationResult.Add(serviceResult.ErrorOrValue.Error);
            }
            else
            {
                var newId = serviceResult.UnwrapValue();
                _existingActors[source.Identifier] = newId;
                // The role names are computed again from the source row. Category, payment term
                // and price type are applied for the roles the new actor was created with.
                SetCategoryAndPreferenceIfNeeded(GetSourceRoles(source).ToList(it => it.SystemName), newId, modificationModel,
                    operationResult);
                SetRelatedActorsIfNeeded(source, modificationModel, newId, operationResult);
            }
        }

        return result;
    }

    /// <summary>
    /// Looks up a loaded field definition by system name, ignoring case. SingleOrDefault throws if
    /// two keys differ only in case, and the default KeyValuePair gives null when none matches.
    /// </summary>
    private EavField? GetEavField(string fieldName) => _fields.SingleOrDefault(f => f.Key.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase)).Value;

    /// <summary>
    /// Creates relations for a new actor; PersistNew calls it and PersistUpdated does not. Each
    /// modified related-actor field carries the other actor's identifier, which is looked up within
    /// the field's role. Blank identifiers and actors that are not found are skipped. A failed
    /// relation adds its error to the result and the loop goes on with the next field.
    /// </summary>
    private void SetRelatedActorsIfNeeded(TActorType source, TActorModificationModel modificationModel, int newId, OperationResult operationResult)
    {
        foreach (var modifiedRelatedActorField in modificationModel.ModifiedRelatedActorFields)
        {
            var actorIdentifier = modifiedRelatedActorField.Value;
            if (string.IsNullOrEmpty(actorIdentifier))
            {
                continue;
            }

            var relatedActor = ActorIdentifiers.GetActorsByIdentifiersCompat(_actorClientServiceClient,
                new GetActorsByIdentifiersRequest
                {
                    Identifiers = [actorIdentifier],
                    RoleSystemName = modifiedRelatedActorField.Key.RoleSystemName
                })?.UnwrapValue().FirstOrDefault()?.GetValueOrDefault();

            if (relatedActor == null)
            {
                continue;
            }

            var createRelationResult = _apiResolver.ActorRelationApiService.CreateActorRelation(
                new CreateActorRelationCommand
                {
                    CurrentActorId = newId,
                    RelatedActorId = relatedActor.Id,
                    RelationTypeId = modifiedRelatedActorField.Key.RelationType.Id,
                    RelationRoleId = modifiedRelatedActorField.Key.RelationRole.Id
                });

            if (createRelationResult.IsFailed)
            {
                operationResult.Add(createRelationResult.Error);
            }
        }
    }

    /// <summary>
    /// Sets category, payment term and default price type after an actor is created or updated. It
    /// returns at once when there is no new payment term, no new category and no price type change.
    /// Suppliers get a creditor category update and customers a debtor category update, and an
    /// actor with both roles gets both. Failures become warnings rather than errors.
    /// </summary>
    private void SetCategoryAndPreferenceIfNeeded(IList<string> roles, int actorId, ModificationInfo info, OperationResult result)
    {
        List<int> actorIds = [];
        if (info.NewPaymentTerm == null && info.NewCategory == null && 
            !info.IsFieldModified(CustomersImportSupportedColumnNames.DefaultSalesPriceType))
        {
            return;
        }
        
        actorIds.Add(actorId);
        // An unknown payment term gives null here, and the paymentTermMode below is then null, so
        // no payment term is sent.
        var destPaymentTerm = _paymentTerms.FirstOrDefault(pt => string.Equals(pt.Identifier, info.NewPaymentTerm,
            StringComparison.InvariantCultureIgnoreCase));

        // The category is resolved against the creditor categories only, and is used in the
        // supplier branch. The customer branch sends NewCategory as given.
        var destCategory = info.IsFieldModified(BaseActorImportSupportedColumns.Category) && !string.IsNullOrEmpty(info.NewCategory)
            ? _creditorCategories.FirstOrDefault(cc => string.Equals(cc.SystemName, info.NewCategory,
                StringComparison.InvariantCultureIgnoreCase))
            : null;

        // A found payment term is sent with inheritance from the category turned off, so it
        // overrides the category's payment term.
        var paymentTermMode =
            info.NewPaymentTerm != null && destPaymentTerm != null
                ? new PaymentTermOverrideMode { InheritPaymentTermFromCategory = false, PaymentTermId = destPaymentTerm.Id }
                : null;

        if (roles.Contains("Supplier"))
        {
            var updateResult = _apiResolver.CreditorCategoryApiServiceClient.UpdateActorsCreditorCategory(
                new UpdateActorsCreditorCategoryCommand
                {
                    ActorIds = actorIds,
                    CreditorCategorySystemName = destCategory != null ? destCategory.SystemName.New() : null,
                    PaymentTerm = paymentTermMode != null ? paymentTermMode.New() : null,
                    OrganizationalUnitId = OrganizationalUnitId
                });

            if (updateResult.IsFailed)
            {
                result.Warnings.Add($"Cannot update payment terms: {updateResult.Error.Message}");
            }
        }
            
        if (roles.Contains("Customer"))
        {
            // A modified price type column always sends an override mode. If no ordinal type has
            // that system name, the mode goes out without the two properties set below.
            var defaultSalesPriceType = info.IsFieldModified(CustomersImportSupportedColumnNames.DefaultSalesPriceType) ? new DefaultSalesPriceTypeIdOverrideMode() : null;
            var salesPriceType = defaultSalesPriceType == null ? null : _salesPriceTypes.Values.SingleOrDefault(spt => spt.SystemName == info.NewDefaultPriceType);
            if (salesPriceType != null)
            {
                defaultSalesPriceType.InheritFromCategory = false;
                defaultSalesPriceType.DefaultSalesPriceTypeId = salesPriceType.Id;
            }
            var updateResult = _apiResolver.DebtorCategoryApiServiceClient.UpdateActorsDebtorCategory(
                new UpdateActorsDebtorCategoryCommand
                {
                    ActorIds = actorIds,
                    PaymentTerm = paymentTermMode != null ? paymentTermMode.New() : null,
                    DebtorCategorySystemName = info.NewCategory != null ? info.NewCategory.New() : null,
                    OrganizationalUnitId = OrganizationalUnitId,
                    DefaultSalesPriceType = defaultSalesPriceType == null ? null : defaultSalesPriceType.ToOptional()
                });

            if (updateResult.IsFailed)
            {
                result.Warnings.Add($"Cannot update payment terms: {updateResult.Error.Message}");
            }
        }
    }


    /// <summary>
    /// Applies the modification model to an existing actor. The update call is made only when
    /// AddModelUpdates produced updates. Category, payment term and price type follow unless that
    /// call failed, and a failed call puts its error in the result instead.
    /// </summary>
    protected override OperationResult PersistUpdated(TActorModificationModel modificationModel, TActorType source, TSupplierOrCustomerActor destination)
    {
        var result = new OperationResult();
        var actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        UpdateActorCommand updateActorCommand = new UpdateActorCommand { EntityId = destination.Actor.Id };
        var actorModelUpdates = updateActorCommand.ModelUpdates;
       
        AddModelUpdates(modificationModel, source, actorModelUpdates); 

        var actorResult = updateActorCommand.ModelUpdates.Any()
            ? actorApiServiceClient.UpdateActor(updateActorCommand)
            : null;
        var isFailedActorResult = actorResult != null && actorResult.IsFailed;
        var isPaymentTermUpdated = !string.IsNullOrEmpty(modificationModel.NewPaymentTerm);
        var isCategoryUpdated = !string.IsNullOrEmpty(modificationModel.NewCategory);
        var isDefaultPriceTypeUpdated = !string.IsNullOrEmpty(modificationModel.NewDefaultPriceType);
        // The three flags read the New* strings, while SetCategoryAndPreferenceIfNeeded decides
        // again using NewPaymentTerm, NewCategory and whether the DefaultSalesPriceType column was
        // modified.
        if (!isFailedActorResult && (isCategoryUpdated || isPaymentTermUpdated || isDefaultPriceTypeUpdated))
        {
            var sourceRoles = GetSourceRoles(source).ToList(role => role.SystemName).ToList();
            SetCategoryAndPreferenceIfNeeded(sourceRoles, destination.Actor.Id, modificationModel, result);
        } else if (actorResult != null && actorResult.IsFailed)
        {
            result.Add(actorResult.ErrorOrValue.Error);
        }

        return result;
    }

    /// <summary>
    /// Does nothing and returns an empty result, so destination actors missing from the source are
    /// left in place.
    /// </summary>
    protected override OperationResult Delete(TSupplierOrCustomerActor destination)
    {
        return new OperationResult();
    }

    /// <summary>
    /// Compares the row with a blank actor, so the whole source row becomes the set of new values
    /// and additions.
    /// </summary>
    protected override void GetNewValues(TActorType source, TActorModificationModel baseModificationInfo)
    {
        base.GetNewValues(source, baseModificationInfo);
        var currentPerson = new TSupplierOrCustomerActor { Actor = new Actor() };
        GetModificationInfo(source, currentPerson, baseModificationInfo);
    }

    /// <summary>
    /// Turns the modification model into actor model updates, appended in this order: attributes,
    /// consent and preferred communication, organization or person fieldset, a preferred
    /// communication reset, roles (removals first), addresses (removals first), emails (removals
    /// first), and phones (additions first). Both PersistNew and PersistUpdated use it, and
    /// subclasses can add more updates.
    /// </summary>
    protected virtual void AddModelUpdates(TActorModificationModel modificationModel, TActorType source, List<IModelUpdateContract<Actor>> modelUpdates)
    {
        //Добавляем изменённые атрибуты
        foreach (var modifiedEavField in modificationModel.ModifiedEavFields)
        {
            AddAttributeModelUpdate(modifiedEavField.Field.SystemName, modifiedEavField, modelUpdates);
        }

        //Коммуникационные настройки

        if (modificationModel.IsFieldModified(BaseActorImportSupportedColumns.PreferredCommunication) ||
            modificationModel.IsFieldModified(BaseActorImportSupportedColumns.Consent))
        {
            // Each part is set only when its column was modified. An unparseable preferred
            // communication value, matched ignoring case, leaves the kind null while consent can
            // still be sent.
            var optionalIsConsentReceived = modificationModel.IsFieldModified(BaseActorImportSupportedColumns.Consent) ? source.Consent.New() : null;
            var optionalPreferredCommunicationKind =
                modificationModel.IsFieldModified(BaseActorImportSupportedColumns.PreferredCommunication) &&
                Enum.TryParse<PreferredCommunicationKind>(source.PreferredCommunication, true,
                    out var preferredCommunicationKind)
                    ? preferredCommunicationKind.New()
                    : null;
            modelUpdates.Add(new ChangePreferredCommunicationUpdate
            {
                IsConsentReceived = optionalIsConsentReceived,
                PreferredCommunicationKind = optionalPreferredCommunicationKind
            });
        }

        // The organization fieldset is updated only for organizations whose name or tax number
        // changed. Any other case, including an organization with unchanged organization fields,
        // falls through to the person fieldset test on first name, last name and SSN.
        var isOrganization = IsOrganization(source);
        if (isOrganization && 
            (modificationModel.IsFieldModified(BaseActorImportSupportedColumns.Organization) || modificationModel.IsFieldModified(BaseActorImportSupportedColumns.CompanyTaxNumber)))
        {
            var updateOrganizationFieldset =
                new ChangeOrganizationFieldsetUpdate
                {
                    OrganizationName = modificationModel.IsFieldModified(BaseActorImportSupportedColumns.Organization) ? source.OrganizationName.New() : null,
                    OrganizationalIdentifier = modificationModel.IsFieldModified(BaseActorImportSupportedColumns.CompanyTaxNumber) ? source.CompanyTaxNumber.New() : null
            };

            modelUpdates.Add(updateOrganizationFieldset);
        }
        else if (
                modificationModel.IsFieldModified(BaseActorImportSupportedColumns.FirstName) ||
                modificationModel.IsFieldModified(BaseActorImportSupportedColumns.LastName) ||
                modificationModel.IsFieldModified(BaseActorImportSupportedColumns.Ssn)
            )
        {
            var updatePersonFieldset = new ChangePersonFieldsetUpdate
            {
                FirstName = modificationModel.IsFieldModified(BaseActorImportSupportedColumns.FirstName) ? source.FirstName.New() : null,
                LastName = modificationModel.IsFieldModified(BaseActorImportSupportedColumns.LastName) ? source.LastName.New() : null,
                Ssn = modificationModel.IsFieldModified(BaseActorImportSupportedColumns.Ssn) ? source.Ssn.New() : null,
                BirthDateUtc = source is ExternalCustomer { BirthDay: not null } customer
                                       ? customer.BirthDay.New()
                                       : null
            };
            modelUpdates.Add(updatePersonFieldset);
        }


        // Applies the "NotSelected" reset set by GetModificationInfo. The name is parsed
        // case-sensitively, and no update is added if it does not parse.
        if (!string.IsNullOrEmpty(modificationModel.NewPreferredCommunication) &&
            Enum.TryParse<PreferredCommunicationKind>(modificationModel.NewPreferredCommunication,
                out var updatedPreferredCommunicationKind))
        {
            modelUpdates.Add(
                    new ChangePreferredCommunicationUpdate { PreferredCommunicationKind = updatedPreferredCommunicationKind.New() }
                );
        }

        foreach (var removedRole in modificationModel.RemovedRoles)
        {
            var removeRoleFromActorModelUpdate = new RemoveRoleFromActorModelUpdate { RoleId = removedRole.Id };
            modelUpdates.Add(removeRoleFromActorModelUpdate);
        }

        foreach (var addedRole in modificationModel.AddedRoles)
        {
            var addRoleToActorModelUpdate = new AddRoleToActorModelUpdate { RoleId = addedRole.Id };
            modelUpdates.Add(addRoleToActorModelUpdate);
        }

        // Removals use the Id of the destination address, so these entries must come from the
        // fetched actor.
        foreach (var removedAddress in modificationModel.RemovedAddresses)
        {
            var removeAddressModelUpdate = new RemoveAddressModelUpdate
                { AddressId = removedAddress.Id };
            modelUpdates.Add(removeAddressModelUpdate);
        }

        foreach (var addedAddress in modificationModel.AddedAddresses)
        {
            // An empty or whitespace postal code is sent as null, and the address type id is 1 for
            // organizations and 2 otherwise.
            var addAddressModelUpdate = new AddAddressModelUpdate
            {
                AddressLine1 = addedAddress.AddressLine1,
                AddressLine2 = new Optional<string>
                {
                    Value = addedAddress.AddressLine2
                },
                Country = new Optional<string> { Value = addedAddress.Country },
                PostalCode = !string.IsNullOrWhiteSpace(addedAddress.PostalCode) ? addedAddress.PostalCode : null,
                PostalDistrict = new Optional<string> { Value = addedAddress.PostalDistrict },
                AddressTypeId = isOrganization ? 1 : 2
            };
            modelUpdates.Add(addAddressModelUpdate);
        }

        foreach (var removedEmail in modificationModel.RemovedEmails)
        {
            var removeAddressModelUpdate = new RemoveEmailUpdate
            { EmailId = removedEmail.Id };
            modelUpdates.Add(removeAddressModelUpdate);
        }

        // Invoice emails are flagged as invoice, and the Secondary email from the Email column is
        // asked to become primary.
        foreach (var addedEmail in modificationModel.AddedEmails)
        {
            var addEmailUpdate = new AddEmailUpdate
            {
                Address = addedEmail.Email.Address,
                IsInvoice = (addedEmail.Kind == EmailKind.Invoice).New(),
                MakePrimary = addedEmail.Kind == EmailKind.Secondary,

            };
            modelUpdates.Add(addEmailUpdate);
        }

        foreach (var addedPhone in modificationModel.AddedPhones)
        {
            var addPhoneUpdate = new AddPhoneModelUpdate
            {
                PhoneKind = addedPhone.Kind,
                PhoneNumber = addedPhone.Phone.Number,
            };
            modelUpdates.Add(addPhoneUpdate);
        }

        foreach (var removedPhone in modificationModel.RemovedPhones)
        {
            var removePhoneUpdate = new RemovePhoneModelUpdate
            {
                ActorPhoneId = removedPhone.Id,
            };
            modelUpdates.Add(removePhoneUpdate);
        }
    }

    /// <summary>
    /// Emits one update for the first populated value, checked in this order: string, memo, int,
    /// decimal, date, boolean. A string value on a field whose system name contains "Memo"
    /// (case-sensitive) goes out as a memo without truncation, and other strings pass through
    /// Truncate(255). Fields not in _fields, and values with none of these set, add nothing.
    /// </summary>
    private void AddAttributeModelUpdate(string attributeSystemName, EavFieldValue eavFieldValue,
        List<IModelUpdateContract<Actor>> modelUpdates)
    {
        if (!_fields.TryGetValue(attributeSystemName, out var field)) return;

        if (!string.IsNullOrWhiteSpace(eavFieldValue.StringValue))
        {
            if (field.SystemName.Contains("Memo"))
            {
                modelUpdates.Add(new SetMemoEavFieldValueModelUpdate
                {
                    FieldSystemName = attributeSystemName,
                    Value = eavFieldValue.StringValue
                });
            }
            else
            {
                modelUpdates.Add(new SetStringEavValueModelUpdate
                {
                    FieldSystemName = attributeSystemName,
                    Value = eavFieldValue.StringValue.Truncate(255)
                });
            }

            return;
        }

        if (!string.IsNullOrWhiteSpace(eavFieldValue.MemoValue))
        {
            modelUpdates.Add(new SetMemoEavFieldValueModelUpdate
            {
                FieldSystemName = attributeSystemName,
                Value = eavFieldValue.MemoValue
            });
            return;
        }

        if (eavFieldValue.IntValue.HasValue)
        {
            modelUpdates.Add(new SetIntEavValueModelUpdate
            {
                FieldSystemName = attributeSystemName,
                Value = eavFieldValue.IntValue.Value
            });
            return;
        }

        if (eavFieldValue.DecimalValue.HasValue)
        {
            modelUpdates.Add(new SetDecimalEavValueModelUpdate
            {
                FieldSystemName = attributeSystemName,
                Value = eavFieldValue.DecimalValue.Value
            });
            return;
        }

        if (eavFieldValue.DateValue.HasValue)
        {
            modelUpdates.Add(new SetDateTimeEavValueModelUpdate
            {
                FieldSystemName = attributeSystemName,
                Value = eavFieldValue.DateValue.Value
            });
            return;
        }

        if (eavFieldValue.BooleanValue.HasValue)
        {
            modelUpdates.Add(new SetBooleanEavValueModelUpdate
            {
                FieldSystemName = attributeSystemName,
                Value = eavFieldValue.BooleanValue!.Value
            });
        }
    }

    /// <summary>
    /// The four Read* helpers split the ids into batches of CategoryBatchSize and make one call per
    /// batch; for example, 1200 ids give calls of 500, 500 and 200. The results are flattened into
    /// a dictionary keyed by actor id, which throws if an id comes back twice. The preferences
    /// requests carry no organizational unit, while the category requests pass the current one.
    /// </summary>
    private Dictionary<int, DebtorCategoryPreferences?> ReadDebtorPreferences(IReadOnlyCollection<int> actorIds) =>
        actorIds.Split(CategoryBatchSize)
            .SelectMany(batch => _apiResolver.DebtorCategoryApiServiceClient.GetActorsDebtorPreferences(
                    new GetActorsDebtorPreferencesRequest
                    {
                        Actors = batch.ToList(id => new ActorToOrganizationalUnit { ActorId = id })
                    })
                .UnwrapValue())
            .ToDictionary(it => it.Key.ActorId, it => it.GetValueOrDefault());

    private Dictionary<int, string?> ReadDebtorCategories(IReadOnlyCollection<int> actorIds) =>
        actorIds.Split(CategoryBatchSize)
            .SelectMany(batch => _apiResolver.DebtorCategoryApiServiceClient.GetActorsDebtorCategory(
                    new GetActorsDebtorCategoryRequest
                    {
                        Actors = batch.ToList(id => new ActorToOrganizationalUnit
                        {
                            ActorId = id,
                            OrganizationalUnitId = OrganizationalUnitId.ToOptional()
                        })
                    })
                .UnwrapValue())
            .ToDictionary(it => it.Key.ActorId, it => it.GetValueOrDefault()?.SystemName);

    private Dictionary<int, CreditorCategoryPreferences?> ReadCreditorPreferences(IReadOnlyCollection<int> actorIds) =>
        actorIds.Split(CategoryBatchSize)
            .SelectMany(batch => _apiResolver.CreditorCategoryApiServiceClient.GetActorsCreditorPreferences(
                    new GetActorsCreditorPreferencesRequest
                    {
                        Actors = batch.ToList(id => new ActorToOrganizationalUnit { ActorId = id })
                    })
                .UnwrapValue())
            .ToDictionary(it => it.Key.ActorId, it => it.GetValueOrDefault());

    private Dictionary<int, string?> ReadCreditorCategories(IReadOnlyCollection<int> actorIds) =>
        actorIds.Split(CategoryBatchSize)
            .SelectMany(batch => _apiResolver.CreditorCategoryApiServiceClient.GetActorsCreditorCategory(
                    new GetActorsCreditorCategoryRequest
                    {
                        Actors = batch.ToList(id => new ActorToOrganizationalUnit
                        {
                            ActorId = id,
                            OrganizationalUnitId = OrganizationalUnitId.ToOptional()
                        })
                    })
                .UnwrapValue())
            .ToDictionary(it => it.Key.ActorId, it => it.GetValueOrDefault()?.SystemName);

    /// <summary>
    /// Has two modes. With identifiers, it fetches only those not yet in _existingActors, in
    /// parallel portions, with categories and payment terms attached. With an empty set, it loads
    /// every actor with the import role in a single call, without categories, payment terms,
    /// communication preferences or _existingActors entries.
    /// </summary>
    protected override IList<TSupplierOrCustomerActor> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        var result = new List<TSupplierOrCustomerActor>();

        if (identifiersToFetch.Any())
        {
            List<string> actorsToFetch;
            // Locked because FetchExistingActors adds to _existingActors from parallel workers
            // under the same lock.
            lock (_existingActors)
            {
                actorsToFetch = identifiersToFetch.Where(existing => !_existingActors.ContainsKey(existing)).ToList();
            }

            if (!actorsToFetch.Any())
            {
                return result;
            }

            // Portions of 100 identifiers; for example, 250 identifiers give portions of 100, 100
            // and 50.
            var portions = actorsToFetch.Split(100).ToList(it => it.ToList());

            // Results are stored by portion index, so the returned list follows portion order
            // whatever order the workers finish in.
            ConcurrentDictionary<int, List<TSupplierOrCustomerActor>> fetched = [];
            _readParallel ??= new(8);
            // Parallelism is capped at the smaller of 8 and the model's cap. A change is applied
            // to the shared runner and logged.
            var readParallel = Math.Min(8, Model.MaxParallelCallsCap);
            if (readParallel != _readParallel.MaxThreads)
            {
                _readParallel.MaxThreads = readParallel;
                Info($"Max parallel Sapera calls: {_readParallel.MaxThreads}");
            }
            // The starting thread count is recorded on the model and kept so a change made by the
            // adaptive runner during this fetch can be logged afterwards.
            var parallelCalls = _readParallel.Threads; Model.ParallelCalls = parallelCalls;

            try
            {
                _readParallel.ForEach(Enumerable.Range(0, portions.Count).ToList(), index =>
                    {
                        fetched[index] = FetchExistingActors(portions[index]);
                    }, Model.CancellationToken);
            }
            catch (OperationCanceledException)
            {
                // On cancellation ThrowIfCancelRequest handles a cancelled token first. Otherwise
                // the original exception is rethrown.
                ThrowIfCancelRequest(Model.CancellationToken);
                throw;
            }
            catch (AggregateException ex) when (ex.InnerExceptions.Count == 1)
            {
                // A single inner exception is rethrown with its original stack trace. Aggregates
                // with several inner exceptions propagate unchanged.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException!).Throw();
            }

            if (_readParallel.Threads != parallelCalls)
            {
                Info($"Parallel Sapera calls: {_readParallel.Threads}");
            }

            // Concatenates the portions in index order. Identifiers that were not found simply add
            // no actor.
            return Enumerable.Range(0, portions.Count).SelectMany(index => fetched[index]).ToList();
        }

        // Loads without IsEnabledRecords and CommunicationPreferences, unlike FetchExistingActors.
        var existingActors = _actorClientServiceClient.GetActors(new GetActorsRequest
        {
            RoleSystemName = new Optional<string> { Value = _role },
            PropertiesToLoad =
                ActorProperties.FieldSet | ActorProperties.WebAddresses | ActorProperties.Emails | ActorProperties.Addresses |
                ActorProperties.Fields | ActorProperties.Groups | ActorProperties.Phones | ActorProperties.Roles | ActorProperties.PaymentInfo
        }).UnwrapValue().ToList();

        result = existingActors.ToList(a => new TSupplierOrCustomerActor { Actor = a });
        return result;
    }

    /// <summary>
    /// Fetches one portion of destination actors by identifier together with
    /// their categories, payment terms and default price types.
    /// </summary>
    private List<TSupplierOrCustomerActor> FetchExistingActors(List<string> ids)
    {
        // Only keyed results with a Success code are kept. Identifiers that fail or are not found
        // are left out of the returned list and of _existingActors.
        var result = new List<TSupplierOrCustomerActor>();
        var requestedActors = ActorIdentifiers.GetActorsByIdentifiersCompat(_actorClientServiceClient, new GetActorsByIdentifiersRequest
        {
            Identifiers = ids,
            RoleSystemName = _role,
            PropertiesToLoad =
                ActorProperties.FieldSet | ActorProperties.WebAddresses | ActorProperties.Emails | ActorProperties.Addresses |
                ActorProperties.Fields | ActorProperties.Groups | ActorProperties.Phones | ActorProperties.Roles | ActorProperties.PaymentInfo |
                ActorProperties.IsEnabledRecords | ActorProperties.CommunicationPreferences
        }).UnwrapValue().Where(keyedResult => keyedResult.ResultCode == GetResultCode.Success).ToList();

        // Found actors are entered in _existingActors under the same lock GetDestinationList uses,
        // so later calls skip them.
        lock (_existingActors)
        {
            _existingActors.AddRange(requestedActors.ToList(keyedResult => new KeyValuePair<string, int>(keyedResult.Key, keyedResult.UnwrapValue().Id)));
        }

        HashSet<Actor> actors = requestedActors.ToList(keyResult => keyResult.UnwrapValue()).ToHashSet();
        // Loads the address type data for the fetched actors before they are wrapped, since the
        // address comparison works on these addresses.
        ActorAddressesWithTypes.Load(_actorClientServiceClient, actors);

        // An actor with both roles is treated as a customer only. It is excluded from supplierIds,
        // so its creditor data is not read.
        var customerIds = actors.Where(it => it.Roles.Any(role => role.Role.SystemName == "Customer")).ToList(it => it.Id);
        var supplierIds = actors.Where(it => it.Roles.Any(role => role.Role.SystemName == "Supplier") && !customerIds.Contains(it.Id)).ToList(it => it.Id);

        var debtorPreferences = ReadDebtorPreferences(customerIds);
        var debtorCategories = ReadDebtorCategories(customerIds);
        var creditorPreferences = ReadCreditorPreferences(supplierIds);
        var creditorCategories = ReadCreditorCategories(supplierIds);

        //Проставляем категории и PaymentTerms владеющим ролями
        foreach (var actor in actors)
        {
            var destinationActor = new TSupplierOrCustomerActor
            {
                Actor = actor
            };
            var currentRoles = actor.Roles.ToList(role => role.Role.SystemName);
            // For customers, the payment term comes from the debtor preferences, the default price
            // type is turned into an ordinal system name when the wrapper is an
            // ExtendedCustomerActor, and the category system name is read. Actors missing from a
            // dictionary get null values.
            if (currentRoles.Contains("Customer"))
            {
                var customerDebtor = debtorPreferences.GetValueOrDefault(actor.Id);
                destinationActor.PaymentTerms = customerDebtor?.PaymentTerm?.Identifier;
                if (customerDebtor?.DefaultSalesPriceTypeId is { } defaultSalesPriceTypeId &&
                    _salesPriceTypes.TryGetValue(defaultSalesPriceTypeId, out var salesPriceType) &&
                    destinationActor is ExtendedCustomerActor extendedCustomerActor)
                {
                    extendedCustomerActor.DefaultPriceType = salesPriceType.SystemName;
                }
                destinationActor.Category = debtorCategories.GetValueOrDefault(actor.Id);
            }
            else if (currentRoles.Contains("Supplier"))
            {
                destinationActor.PaymentTerms = creditorPreferences.GetValueOrDefault(actor.Id)?.PaymentTerm?.Identifier;
                destinationActor.Category = creditorCategories.GetValueOrDefault(actor.Id);
            }

            // Bank clearing and account numbers are copied for both roles, and stay null when the
            // actor has no payment info.
            destinationActor.BankRegistrationNumber = actor.PaymentInfo?.BankClearingNumber;
            destinationActor.BankAccountNumber = actor.PaymentInfo?.BankAccountNumber;

            result.Add(destinationActor);
        }

        return result;
    }

}
