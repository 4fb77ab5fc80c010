/*
 * Imports customers' contact persons from an OLE DB source into the target system: source rows are
 * grouped by customer identifier, and each group is compared with the contact persons already
 * linked to that customer through the customer–contact person relation type. Init resolves the
 * contact person role and its related roles, the optional identifier field and the relation type,
 * and later steps use these ids. Customers and their linked contact persons are loaded in batches
 * of 100 into two caches that last for the run, and GetDestinationList reads only from these
 * caches. ContactPersonPlan decides which source rows to create and which existing persons to
 * update. PersistUpdated then creates the missing persons together with their customer relation in
 * one batch, and updates the others one call at a time; customers are never created and nothing is
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using ApplicationBuilderSettings = Qualara.ApplicationBuilder.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

/// <summary>
/// Contact persons of the customers: a customer's contact persons are compared as a whole,
/// missing ones are created and linked to the customer, existing ones are updated.
/// </summary>
public class CustomerContactPersonsImport : BaseEntityImportV2<ExternalCustomerContactPersons, ExtendedCustomerContactPersons, CustomerContactPersonsModificationInfo, BaseOleDbImportOptions>
{
    /// How many identifiers are asked of a load in one request.
    private const int IdsPerRequest = 100;

    /// <summary>
    /// Used for all reads and for the one-by-one updates; creations go through the batch client
    /// instead.
    /// </summary>
    private readonly IActorApiServiceClient _actorApiServiceClient;
    private readonly IActorsBatchApiServiceClient _actorsBatchApiServiceClient;

    /// <summary>
    /// Null when no role has a field named ContactPersonIdentifier; the null is then passed as it
    /// is to FromActor, ToCommand and ToCreateCommand.
    /// </summary>
    private string _identifierFieldSystemName;
    private int? _identifierFieldId;
    /// <summary>
    /// Both ids are set in Init from the relation type; the relation type's LeftRole is used as the
    /// customer's side when a new contact person is linked.
    /// </summary>
    private int _relationTypeId;
    private int _customerRelationRoleId;

    /// Both caches live for the whole run.
    private readonly Dictionary<string, Actor> _customers = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Keyed by customer actor id, not by identifier; a customer without linked persons gets an
    /// empty list, not a missing entry.
    /// </summary>
    private readonly Dictionary<int, List<ExistingContactPerson>> _contactPersons = new();

    /// The contact person's roles: the role itself and the roles it may additionally take on.
    private IList<string> _roleNames = new List<string>();

    public CustomerContactPersonsImport(ModelController modelController, BaseOleDbImportOptions importOptions)
        : base(modelController, importOptions)
    {
        // Resolved once here and kept for the life of the import.
        _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        _actorsBatchApiServiceClient = AppContainer.Resolve<IActorsBatchApiServiceClient>();
    }

    protected override void Init()
    {
        // The base initialisation runs before the lookups below.
        base.Init();

        // A non-blank setting replaces the default role name; a blank or missing setting falls
        // back to it.
        var roleName = ContactPersonRoleOverride() ?? "Kontaktperson";
        var roleResult = AppContainer.Resolve<IRoleApiServiceClient>()
            .GetRoleBySystemName(new GetRoleBySystemNameRequest { SystemName = roleName })
            .UnwrapValue();
        // A missing role stops the import, because every created contact person needs it.
        if (!roleResult.IsSuccess())
        {
            throw new InvalidOperationException($"Sapera has no contact person role '{roleName}'.");
        }

        var role = roleResult.UnwrapValue();
        // The main role comes first, then its related roles; a null RelatedRoles counts as none.
        var roles = new[] { role }.Concat(role.RelatedRoles ?? []).ToList();
        // Duplicate names are kept once, ignoring case: "Kontaktperson" and "kontaktperson" give
        // one entry.
        _roleNames = roles.Select(it => it.SystemName).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

        // Searches the fields of the main role first, then those of the related roles, and takes
        // the first match ignoring case; null fields are skipped.
        var identifierField = roles.SelectMany(it => it.Fields ?? []).Select(it => it.Field)
            .FirstOrDefault(it => string.Equals(it?.SystemName, "ContactPersonIdentifier", StringComparison.OrdinalIgnoreCase));
        _identifierFieldSystemName = identifierField?.SystemName;
        _identifierFieldId = identifierField?.Id;
        if (identifierField == null)
        {
            // Only a warning: the import still runs without the identifier field.
            Model.AddWarning($"The role '{roleName}' has no field 'ContactPersonIdentifier': the contact persons' numbers are not kept, so a new run finds them by name and e-mail only.");
        }

        var relationTypeResult = AppContainer.Resolve<IActorRelationTypeApiServiceClient>()
            .GetActorRelationTypeBySystemName(new GetActorRelationTypeBySystemNameRequest { SystemName = "Kontaktpersoner" })
            .UnwrapValue();
        if (!relationTypeResult.IsSuccess())
        {
            throw new InvalidOperationException("Sapera has no relation type 'Kontaktpersoner' between customer and contact person.");
        }

        _relationTypeId = relationTypeResult.UnwrapValue().Id;
        _customerRelationRoleId = relationTypeResult.UnwrapValue().LeftRole.Id;
    }

    /// The ContactPersonRoleSetting of Sapera, or null when it is unset.
    private string ContactPersonRoleOverride()
    {
        // Reads every setting value and takes the first one whose SystemName is exactly
        // ContactPersonRoleSetting.
        var roleName = AppContainer.Resolve<ApplicationBuilderSettings.ISettingsApiServiceClient>()
            .GetAllSettingValues(new ApplicationBuilderSettings.GetAllSettingValuesRequest())
            .UnwrapValue()
            .Select(it => it.SettingValue)
            .FirstOrDefault(it => it?.SystemName == "ContactPersonRoleSetting")
            ?.StringValue;
        // Trimmed, so " Contact " gives "Contact"; a whitespace-only value returns null, so Init
        // uses the default.
        return string.IsNullOrWhiteSpace(roleName) ? null : roleName.Trim();
    }

    protected override Dictionary<string, ExternalCustomerContactPersons> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
    {
        // Each record passes through ReadRow, and records for which it returns false are not kept;
        // moreRows is set by the retriever and handed back to the base class.
        var rows = _oleDbDataRetriever.Process(ReadRow, out moreRows);

        // Contact persons of a customer Sapera doesn't have are left out and reported.
        CacheCustomers(rows.Select(it => it.CustomerIdentifier).Distinct().ToList());
        // The cache is filled first, so the membership test only sees customers the target system
        // returned.
        var grouped = ExternalCustomerContactPersons.Group(rows, _customers.ContainsKey);
        if (grouped.UnknownCustomers.Any())
        {
            // At most 20 identifiers are listed, while the count gives the total.
            Model.AddWarning($"{grouped.UnknownCustomers.Count} customer(s) Sapera doesn't have, their contact persons are left out: {grouped.UnknownCustomers.Take(20).AsJoinedString()}");
        }

        if (grouped.OnSeveralCustomers.Any())
        {
            Model.AddWarning($"{grouped.OnSeveralCustomers.Count} contact person number(s) on more than one customer: each customer gets a contact person of its own: {grouped.OnSeveralCustomers.Take(20).AsJoinedString()}");
        }

        return grouped.ByCustomer;
    }

    private bool ReadRow(IDataRecord reader, ExternalCustomerContactPersons row)
    {
        // A record without a customer identifier, or with only whitespace, is rejected.
        var identifier = reader.GetStringOrNull("CustomerIdentifier")?.Trim();
        if (string.IsNullOrEmpty(identifier))
        {
            return false;
        }

        // Uses the import action's validated form of the identifier when there is one; otherwise
        // it uses the trimmed raw value.
        row.CustomerIdentifier = ModelController.GetImportAction()?.GetValidatedIdentifier(identifier) ?? identifier;

        var contactPersonIdentifier = reader.GetStringOrNull("ContactPersonIdentifier");
        var contactPerson = ContactPersonRow.FromRow(contactPersonIdentifier, reader.GetStringOrNull("FirstName"), reader.GetStringOrNull("LastName"), reader.GetStringOrNull("Name"), reader.GetStringOrNull("Email"), reader.GetStringOrNull("Phone"), reader.GetStringOrNull("Mobile"));
        // FromRow returns null when the record carries no name; the row is then dropped with a
        // warning.
        if (contactPerson == null)
        {
            Model.AddWarning($"{row.CustomerIdentifier}: contact person '{contactPersonIdentifier}' has no name and is left out.");
            return false;
        }

        // The contact person is still kept; only the rejected e-mail or phone is left out.
        if (contactPerson.RejectedEmail != null)
        {
            Model.AddWarning($"{row.CustomerIdentifier}: e-mail '{contactPerson.RejectedEmail}' of contact person {contactPerson} is not a valid address and is left out.");
        }

        if (contactPerson.RejectedPhone != null)
        {
            Model.AddWarning($"{row.CustomerIdentifier}: phone '{contactPerson.RejectedPhone}' of contact person {contactPerson} has no digits and is left out.");
        }

        // The identifier is added even when it is null; the row key is derived from it later.
        row.ContactPersons.Add(contactPerson);
        row.RowIdentifiers.Add(contactPersonIdentifier);
        return true;
    }

    /// Reads the actor, its relations and the contact persons' own data of the not yet cached customers.
    private void CacheCustomers(List<string> identifiers)
    {
        // Only identifiers not yet cached are asked for, 100 per request. Customers not found are
        // never cached, so a later call asks for them again.
        foreach (var batch in identifiers.Where(it => !_customers.ContainsKey(it)).ToList().Split(IdsPerRequest))
        {
            var loaded = _actorApiServiceClient.GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest
                {
                    Identifiers = batch.ToList(),
                    RoleSystemName = "Customer",
                    PropertiesToLoad = ActorProperties.None
                })
                .UnwrapValue();
            // Results other than Success, such as unknown identifiers, are dropped; Group later
            // reports those customers as unknown.
            var found = loaded.Where(it => it.ResultCode == GetResultCode.Success).ToList();
            foreach (var it in found)
            {
                // Stored under the result key in a dictionary that ignores case.
                _customers[it.Key] = it.UnwrapValue();
            }

            // The contact persons of each batch's found customers are loaded right away, so both
            // caches stay in step.
            CacheContactPersons(found.Select(it => it.UnwrapValue().Id).Distinct().ToList());
        }
    }

    private void CacheContactPersons(List<int> customerIds)
    {
        // Two passes: first the customers' relations give the linked person ids, then those
        // persons' own data is loaded.
        var relatedIds = new Dictionary<int, List<int>>();
        foreach (var batch in customerIds.Split(IdsPerRequest))
        {
            var actors = _actorApiServiceClient.GetActors(new GetActorsRequest
                {
                    Ids = Optional.New<IList<int>>(batch),
                    PropertiesToLoad = ActorProperties.Relations,
                    IncludeArchived = true.New()
                })
                .UnwrapValue();
            foreach (var it in actors)
            {
                // Only relations of the import's relation type are taken; the list replaces any
                // earlier one for that customer.
                relatedIds[it.Id] = ContactPersonRelation.ContactPersonIds(it, _relationTypeId).ToList();
            }
        }

        var persons = new Dictionary<int, ExistingContactPerson>();
        // Distinct, so a person linked to several customers is loaded once; archived actors are
        // included in both passes.
        foreach (var batch in relatedIds.Values.SelectMany(it => it).Distinct().ToList().Split(IdsPerRequest))
        {
            var actors = _actorApiServiceClient.GetActors(new GetActorsRequest
                {
                    Ids = Optional.New<IList<int>>(batch),
                    PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.Fields | ActorProperties.Phones,
                    IncludeArchived = true.New()
                })
                .UnwrapValue();
            foreach (var it in actors)
            {
                persons[it.Id] = ExistingContactPerson.FromActor(it, _identifierFieldId, _identifierFieldSystemName);
            }
        }

        foreach (var customerId in customerIds)
        {
            // Linked ids whose actor did not come back are skipped; a customer without any
            // relation gets an empty list.
            _contactPersons[customerId] = relatedIds.GetValueOrDefault(customerId, [])
                .Where(persons.ContainsKey)
                .Select(it => persons[it])
                .ToList();
        }
    }

    /// <summary>
    /// Identifiers not in the cache yield no destination entry; a customer without a cached list
    /// gets an empty one.
    /// </summary>
    protected override IList<ExtendedCustomerContactPersons> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // The customers are cached for the whole run.
        return identifiersToFetch
            .Where(it => _customers.ContainsKey(it))
            .Select(it => new ExtendedCustomerContactPersons
            {
                CustomerIdentifier = it,
                Actor = _customers[it],
                ContactPersons = _contactPersons.GetValueOrDefault(_customers[it].Id) ?? new()
            })
            .ToList();
    }

    protected override string GetDestinationIdentifier(ExtendedCustomerContactPersons dest) => dest.CustomerIdentifier;

    protected override string GetSourceIdentifier(ExternalCustomerContactPersons src) => src.CustomerIdentifier;

    /// <summary>
    /// One key per distinct source row, built by RowKey from the customer identifier and the row's
    /// contact person identifier.
    /// </summary>
    protected override List<string> GetSourceIdentifiersBeforeAggregation(ExternalCustomerContactPersons src) => src.RowIdentifiers.Select(it => ContactPersonRow.RowKey(src.CustomerIdentifier, it)).Distinct().ToList();

    protected override void GetModificationInfo(ExternalCustomerContactPersons source, ExtendedCustomerContactPersons destination, CustomerContactPersonsModificationInfo modificationInfo)
    {
        // The plan is stored on the modification info, so PersistUpdated applies exactly the plan
        // shown here and does not rebuild it.
        var plan = ContactPersonPlan.For(source.ContactPersons, destination.ContactPersons);
        modificationInfo.Plan = plan;
        // The planned creations are the new value and the current persons the old one, each joined
        // with "; ". The fifth argument is true only when there is something to create.
        modificationInfo.AddModificationInfo(
            CustomerContactPersonsSupportedColumns.NewContactPersons,
            plan.ToCreate.AsJoinedString(it => it.ToString(), "; "),
            destination.ContactPersons.AsJoinedString(it => it.ToString(), "; "),
            true, plan.ToCreate.Any(), true);
        // Updates have no old value; the fifth argument is true only when some update is planned.
        modificationInfo.AddModificationInfo(
            CustomerContactPersonsSupportedColumns.ContactPersonUpdates,
            plan.ToUpdate.AsJoinedString(it => it.ToString(), "; "),
            null,
            true, plan.ToUpdate.Any(), true);
    }

    protected override OperationResult PersistUpdated(CustomerContactPersonsModificationInfo modificationModel, ExternalCustomerContactPersons source, ExtendedCustomerContactPersons destination)
    {
        var operationResult = new OperationResult();
        var plan = modificationModel.Plan;
        // Without a plan there is nothing to write, and an empty result is returned.
        if (plan == null)
        {
            return operationResult;
        }

        if (plan.ToCreate.Any())
        {
            // Creations run before updates; a failed creation does not stop the updates.
            CreateContactPersons(plan.ToCreate, destination.Actor.Id, operationResult);
        }

        foreach (var it in plan.ToUpdate)
        {
            // Each update is its own call; a failure is recorded and the loop goes on with the
            // rest.
            var response = _actorApiServiceClient.UpdateActor(it.ToCommand(_identifierFieldSystemName));
            if (response.IsFailed)
            {
                operationResult.Add(response.Error);
            }
        }

        return operationResult;
    }

    /// A contact person and its customer relation are two commands of one batch: Sapera takes the
    /// relation on as a dependent command of the new contact person.
    private void CreateContactPersons(IReadOnlyList<ContactPersonRow> rows, int customerId, OperationResult result)
    {
        // One batch per customer holds every new person of that customer.
        var batch = new BatchCommand();
        foreach (var it in rows)
        {
            // The relation command is attached as dependent of the create command, so it refers to
            // the person that command creates.
            batch.AddCommandAndDependent(it.ToCreateCommand(_roleNames, _identifierFieldSystemName), [ContactPersonRelation.ToCustomer(_relationTypeId, _customerRelationRoleId, customerId)]);
        }

        var response = _actorsBatchApiServiceClient.ExecuteBatch(batch);
        if (response.IsFailed)
        {
            // If the whole batch fails, one error is recorded and no per-person results are read.
            result.Add(response.Error);
            return;
        }

        // Results come back in command order.
        foreach (var (row, sequenceResult) in rows.Zip(response.UnwrapValue()))
        {
            // Zip pairs rows with sequence results by position; when the create failed, its
            // relation result is not checked.
            if (sequenceResult.PrimaryCommandResponse.IsFailed)
            {
                result.Add(sequenceResult.PrimaryCommandResponse.Error);
                continue;
            }

            // Only the first failed dependent command is reported for a person.
            var relationFailure = sequenceResult.DependentCommandResponses.FirstOrDefault(it => it.IsFailed)?.Error;
            if (relationFailure != null)
            {
                // The error keeps the original code and data; only the message changes, so it
                // names the person who was created but left unlinked.
                result.Add(new Error(relationFailure.ErrorCode, $"Contact person {row} was created but not linked to the customer: {relationFailure.Message}", relationFailure.Data));
            }
        }
    }

    /// Contact persons are only added to customers Sapera already has.
    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCustomerContactPersons> sources) => [];

    /// The import never deletes: a contact person not in the source is left alone.
    protected override OperationResult Delete(ExtendedCustomerContactPersons destination) => throw new NotSupportedException("The contact person import never deletes.");
}
