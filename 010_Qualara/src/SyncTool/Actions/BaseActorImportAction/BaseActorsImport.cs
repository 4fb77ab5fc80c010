/*
 * Imports external actors by loading the matching stored actors for a role and recording which
 * custom fields and relations differ. The generic base drives the import; this class supplies
 * client setup in Init, change detection in GetModificationInfo and GetFieldsModificationsInfo,
 * and destination loading in GetDestinationList. Init must run before GetDestinationList, because
 * the service client is only assigned there. Actors that load successfully are cached in
 * _existingActors by identifier, so later calls skip them instead of requesting them again.
 */
using Qualara.Core.Contract.Extensions;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public abstract class BaseActorsImport<TActorType, TDestinationType, TActorModificationModel, TImportOptions>(
    ModelController modelController,
    TImportOptions importOptions,
    string identifierFieldName,
    string roleName)
    : BaseEntityImportV2<
        TActorType,
        TDestinationType,
        TActorModificationModel,
        TImportOptions>(modelController, importOptions)
    where TActorType : ExternalActor, new()
    where TDestinationType : ExtendedActor, new()
    where TActorModificationModel : ModificationInfo, new()
    where TImportOptions : BaseActorImportOptions, new()
{
    /// <summary>
    /// Prepended to a field's system name to form the key passed to AddModificationInfo; for
    /// example, field "Color" is recorded as "AttributeColor".
    /// </summary>
    protected const string AttributePrefix = "Attribute";

    protected IActorApiServiceClient _actorClientServiceClient = null!;
    protected Dictionary<string, EavField> _fields = null!;
    protected Dictionary<string, RelatedActorField> _relatedActorFields = null!;
    protected string _identifierFieldName = identifierFieldName;
    protected string _role = roleName;
    protected Dictionary<string, Role> _roles = null!;
    /// <summary>
    /// Maps an identifier to its actor Id, only for actors whose lookup returned Success;
    /// GetDestinationList uses it to leave out identifiers already loaded.
    /// </summary>
    protected readonly Dictionary<string, int> _existingActors = [];
    protected int _rootMetadataRecordId;
    protected int _metadataRecordId;

    protected override void Init()
    {
        base.Init();

        // Assigned here rather than in the constructor, so until Init has run this field is null.
        _actorClientServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
    }

    /// <summary>
    /// Records field changes first, then adds a related-actor field from the source only when the
    /// destination has no relation with the same relation-type system name; a relation that already
    /// exists is not compared further, even if its value differs.
    /// </summary>
    protected override void GetModificationInfo(
        TActorType source,
        TDestinationType destination,
        TActorModificationModel baseModificationInfo)
    {
        GetFieldsModificationsInfo(source, destination.Actor.EavFields, baseModificationInfo);

        foreach (var relatedActorFieldInSource in source.RelatedActorFieldValues)
        {
            var matchingRelatedActorField = destination.Actor.Relations
                .FirstOrDefault(relation => relation.RelationType.SystemName ==
                                            relatedActorFieldInSource.Key.RelationType.SystemName);

            if (matchingRelatedActorField == null)
            {
                baseModificationInfo.ModifiedRelatedActorFields
                    .Add(relatedActorFieldInSource.Key, relatedActorFieldInSource.Value);
            }
        }
    }

    /// <summary>
    /// Checks only the fields whose update flag is true in CustomerFieldsAllowUpdate. For each one
    /// it finds the stored value, or an empty EavFieldValue when the actor lacks it, and the source
    /// value by system name. It parses the text by field kind and adds a new EavFieldValue holding
    /// just the changed typed value whenever AddModificationInfo reports a difference.
    /// </summary>
    protected void GetFieldsModificationsInfo(ExternalActor source,
        IList<ActorEavFieldValue> eavFields, ModificationInfo baseModificationInfo)
    {
        foreach (var fieldValue in _importOptions.CustomerFieldsAllowUpdate.Where(p => p.Value))
        {
            var existingFieldValue =
                GetFieldValue(eavFields, fieldValue.Key.SystemName)?.EavFieldValue ?? new EavFieldValue();
            // SingleOrDefault throws if the source holds two values with the same system name;
            // when there is none, the default pair has a null Key, which the check below detects.
            var customerField = source.FieldValues
                .SingleOrDefault(av => av.Key.SystemName == fieldValue.Key.SystemName);

            if (customerField.Key != null)
            {
                var value = customerField.Value!;
                var modifiedEavFieldValue = new EavFieldValue();
                var attributeValue = $"{AttributePrefix}{fieldValue.Key.SystemName}";
                var isModified = false;
                switch (fieldValue.Key.Type.Kind)
                {
                    case EavFieldKind.String:
                        if (baseModificationInfo.AddModificationInfo(attributeValue,
                                value,
                                existingFieldValue?.StringValue ?? string.Empty))
                        {
                            modifiedEavFieldValue.StringValue = value;
                            isModified = true;
                        }

                        break;
                    case EavFieldKind.Memo:
                        if (baseModificationInfo.AddModificationInfo(attributeValue,
                                value,
                                existingFieldValue?.MemoValue ?? string.Empty))
                        {
                            modifiedEavFieldValue.MemoValue = value;
                            isModified = true;
                        }

                        break;
                    case EavFieldKind.Decimal:
                        // Text that does not parse as a decimal is skipped, with no change
                        // recorded and no error raised.
                        if (decimal.TryParse(value, out var decimalValue) &&
                            baseModificationInfo.AddModificationInfo(attributeValue,
                                decimalValue, existingFieldValue?.DecimalValue, 0.1M))
                        {
                            modifiedEavFieldValue.DecimalValue = decimalValue;
                            isModified = true;
                        }

                        break;
                    case EavFieldKind.Int:
                        // The int is widened to decimal, so it is compared through the same
                        // decimal overload and argument as Decimal fields.
                        if (int.TryParse(value, out var intValue) &&
                            baseModificationInfo.AddModificationInfo(attributeValue,
                                (decimal)intValue, existingFieldValue?.IntValue, 0.1M))
                        {
                            modifiedEavFieldValue.IntValue = intValue;
                            isModified = true;
                        }

                        break;
                    case EavFieldKind.DateTime:
                        if (DateTimeOffset.TryParse(value, out var dateValue) &&
                            baseModificationInfo.AddModificationInfo(attributeValue,
                                dateValue, existingFieldValue?.DateValue))
                        {
                            modifiedEavFieldValue.DateValue = dateValue;
                            isModified = true;
                        }

                        break;
                    case EavFieldKind.Boolean:
                        // Matching is case-insensitive through ToLower, so "Yes" gives true and
                        // "NEJ" gives false. Other text falls back to bool.TryParse, which also
                        // accepts " true " with surrounding spaces. Anything else, such as
                        // "maybe", gives null and is skipped.
                        bool? booleanValue = value.ToLower() switch
                        {
                            "true" or "yes" or "ja" or "1" => true,
                            "nej" or "no" or "false" or "0" => false,
                            _ => bool.TryParse(value.ToLower(), out var result) ? result : null
                        };

                        if (booleanValue != null &&
                            baseModificationInfo.AddModificationInfo(attributeValue,
                                booleanValue, existingFieldValue?.BooleanValue))
                        {
                            modifiedEavFieldValue.BooleanValue = booleanValue;
                            isModified = true;
                        }

                        break;
                }

                // Only Field, FieldId and the one typed value are set; every other typed property
                // of the new value keeps its default.
                if (isModified)
                {
                    modifiedEavFieldValue.Field = fieldValue.Key;
                    modifiedEavFieldValue.FieldId = fieldValue.Key.Id;

                    baseModificationInfo.ModifiedEavFields.Add(modifiedEavFieldValue);
                }
            }
        }
    }

    /// <summary>
    /// Throws if two stored values share the system name, or if a value's Field is not a DataField.
    /// </summary>
    protected ActorEavFieldValue? GetFieldValue(IList<ActorEavFieldValue> fieldValues, string fieldSystemName)
    {
        return fieldValues.SingleOrDefault(av => ((DataField)av.EavFieldValue.Field).SystemName == fieldSystemName);
    }

    /// <summary>
    /// Returns only the actors loaded by this call. An empty input, or one where every identifier
    /// is already cached, returns an empty list without calling the service, so cached actors are
    /// never returned a second time.
    /// </summary>
    protected override IList<TDestinationType> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        var existingCustomers = new List<TDestinationType>();

        if (!identifiersToFetch.Any())
        {
            return existingCustomers;
        }

        var identifiersToLoad = identifiersToFetch.Where(existing => !_existingActors.ContainsKey(existing)).ToList();

        if (!identifiersToLoad.Any())
        {
            return existingCustomers;
        }

        // Loads actors for the configured role with the listed property groups; UnwrapValue is
        // applied to the overall response before the per-identifier results are inspected.
        var results = _actorClientServiceClient.GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest
        {
            Identifiers = identifiersToLoad,
            RoleSystemName = _role,
            PropertiesToLoad = ActorProperties.FieldSet
                               | ActorProperties.WebAddresses
                               | ActorProperties.Emails
                               | ActorProperties.Addresses
                               | ActorProperties.Fields
                               | ActorProperties.Groups
                               | ActorProperties.Phones
                               | ActorProperties.Roles
                               | ActorProperties.PaymentInfo
                               | ActorProperties.CommunicationPreferences
        }).UnwrapValue();

        // Per-identifier results other than Success are dropped, so those identifiers get no
        // destination and stay out of the cache; a later call requests them again.
        var customers = results.Where(keyedResult => keyedResult.ResultCode == GetResultCode.Success).ToList();

        // Caches each successful identifier with its actor Id before the actors are returned.
        _existingActors.AddRange(customers.ToList(keyedResult => new KeyValuePair<string, int>(keyedResult.Key,
            keyedResult.UnwrapValue().Id)));

        // ToHashSet drops actor entries that the actor type's equality treats as duplicates.
        var existingActors =
            customers.ToList(keyResult => keyResult.UnwrapValue()).ToHashSet();

        existingCustomers.AddRange(existingActors.ToList(act =>
        {
            // The new() constraint on TDestinationType allows a fresh wrapper to be built around
            // each loaded actor.
            var item = new TDestinationType();
            item.Actor = act;

            return item;
        }));

        return existingCustomers;
    }
}
