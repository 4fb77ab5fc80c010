/*
 * Runs the Customers import over a one-row semicolon CSV with every gateway call answered from
 * local lambdas, then inspects the createActor request the gateway recorded. The mappings tie four
 * import columns to CSV headers; the replies report no existing actor and a single
 * CustomerIdentifier EAV field, so the row leads to a create. The request body is deserialized
 * back to CreateActorCommand and checked for the e-mail, the identifier's EAV value and the
 * person's first and last names.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.ModelUpdates;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The customers import, run as a step: a new customer is created with the identifier and names its row maps.
/// </summary>
public class CustomerImportTests
{
    [Fact]
    public void NewCustomerIsCreatedWithItsIdentifierAndName()
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory("synctool-customers").FullName, "customers.csv");
        // Header row and one customer, separated by semicolons.
        File.WriteAllText(file, "No;First;Last;Mail\nC-1001;Anna;Berg;anna@example.test\n");
        var controller = SyncToolHost.ControllerFor(file,
            (BaseActorImportSupportedColumns.Identifier, "No"), (BaseActorImportSupportedColumns.FirstName, "First"),
            (BaseActorImportSupportedColumns.LastName, "Last"), (BaseActorImportSupportedColumns.Email, "Mail"));
        var step = controller.Model.Settings.ActiveStepSettings;
        // The file uses semicolons, so the step's delimiter must match.
        step.Delimiter = ";";
        // As a model file that does not name AllowUpdate: the columns are not updated on existing customers.
        foreach (var mapping in step.DestinationSourceMappings)
        {
            mapping.AllowUpdate = false;
        }
        controller.Model.ActiveSessionInfo.Token = "test-token";
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();

        var gateway = SyncToolHost.Gateway;
        // Builds the roles returned by getRoles; only Id and SystemName are filled.
        Role RoleOf(int id, string name) => new() { Id = id, SystemName = name };
        gateway.Reply("getOrganizationalUnits", _ => json.Serialize(Response<IList<OrganizationalUnit>>.Create([new OrganizationalUnit { Id = 1, DisplayName = "Main" }])));
        gateway.Reply("getStockSetup", _ => json.Serialize(Response<StockSetup>.Create(new StockSetup { StockOuSettings = [] })));
        gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        // Every lookup by system name is answered NotExists with a null role.
        gateway.Reply("getRoleBySystemName", _ => json.Serialize(Response<GetResult<Role>>.Create(new GetResult<Role>(GetResultCode.NotExists, null))));
        // Metadata records for OuId -1 and for unit 1, the id given to Main.
        gateway.Reply("getActorsMetadataRecordsByOrganizationalUnits", _ => json.Serialize(Response<IList<ActorMetadataRecordWithOuId>>.Create(
        [
            new ActorMetadataRecordWithOuId { OuId = -1, ActorMetadataRecord = new ActorsMetadataRecord { Id = 1 } },
            new ActorMetadataRecordWithOuId { OuId = 1, ActorMetadataRecord = new ActorsMetadataRecord { Id = 2 } },
        ])));
        gateway.Reply("getRoles", _ => json.Serialize(Response<IList<Role>>.Create(
            [RoleOf(1, "Person"), RoleOf(2, "Organization"), RoleOf(3, "Customer"), RoleOf(4, "CustomerPerson"), RoleOf(5, "CustomerOrganization"), RoleOf(6, "Supplier")])));
        // The only field is CustomerIdentifier, of String kind, which matches the
        // SetStringEavValueModelUpdate naming that field checked at the end.
        gateway.Reply("getFields", _ => json.Serialize(ResponseList<KeyedResult<int, IDataField>>.Create(
            new List<KeyedResult<int, IDataField>>
            {
                new(GetResultCode.Success, 11, new EavField { Id = 11, SystemName = "CustomerIdentifier", Type = new EavFieldType { SystemName = "String", Kind = EavFieldKind.String } }),
            })));
        gateway.Reply("getSalesPriceTypes", _ => json.Serialize(Response<IList<SalesPriceType>>.Create([])));
        gateway.Reply("getPaymentTerms", _ => json.Serialize(ResponseList<KeyedResult<int, PaymentTerm>>.Create(new List<KeyedResult<int, PaymentTerm>>())));
        gateway.Reply("getCreditorCategoriesByOrganizationalUnit", _ => json.Serialize(Response<IReadOnlyList<CreditorCategory>>.Create(new List<CreditorCategory>())));
        // An empty result for the identifier lookup means no customer has C-1001, so the row has
        // no existing actor.
        gateway.Reply("getActorsByIdentifiers", _ => json.Serialize(Response<IList<KeyedResult<string, Actor>>>.Create(new List<KeyedResult<string, Actor>>())));
        // The new actor's id in the createActor reply is 501.
        gateway.Reply("createActor", _ => json.Serialize(Response<int>.Create(501)));

        controller.Initialize();
        // The import is taken by its key in Actions, and all its parameters keep their defaults.
        var action = controller.Model.Actions["Customers"];
        controller.Model.SelectedAction = action;
        foreach (var parameter in action.GetParameters())
        {
            step.Parameters.Add(parameter);
        }
        // Cleared before Process; the assertions need a createActor request in gateway.Calls.
        controller.Model.OnlyCompare = false;
        action.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        // Of all recorded createActor requests, Single picks the one carrying this e-mail and
        // fails if none or several match.
        var create = gateway.Calls.Where(it => it.Path.EndsWith("/createActor"))
            .Select(it => json.Deserialize<CreateActorCommand>(it.Body)).Single(it => it.ModelUpdates.OfType<AddEmailUpdate>().Any(e => e.Address == "anna@example.test"));
        Assert.Equal("C-1001", create.ModelUpdates.OfType<SetStringEavValueModelUpdate>().Single(it => it.FieldSystemName == "CustomerIdentifier").Value);
        var person = create.ModelUpdates.OfType<ChangePersonFieldsetUpdate>().Single();
        Assert.Equal(("Anna", "Berg"), (person.FirstName.Value, person.LastName.Value));
    }
}
