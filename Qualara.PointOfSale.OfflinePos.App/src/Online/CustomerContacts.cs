using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Container;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>A <see cref="ContactField"/>'s value of a customer (a person, …).</summary>
public sealed record CustomerContact(int RelationId, int ActorId, string Name, string Phone, string Email)
{
  /// <summary>
  /// Explicit deconstruction in positional order, matching the record's parameters.
  /// </summary>
  public void Deconstruct(out int RelationId, out int ActorId, out string Name, out string Phone, out string Email)
  {
    RelationId = this.RelationId;
    ActorId = this.ActorId;
    Name = this.Name;
    Phone = this.Phone;
    Email = this.Email;
  }
}

/// <summary>A relation field a customer (a person, …) can carry, and the role side its values hold
/// — derived from the backend's role/relation-type/relation-role entities.</summary>
public sealed record ContactField(string Caption, int RelationTypeId, int RelationRoleId, string RoleSystemName)
{
  public void Deconstruct(out string Caption, out int RelationTypeId, out int RelationRoleId, out string RoleSystemName)
  {
    Caption = this.Caption;
    RelationTypeId = this.RelationTypeId;
    RelationRoleId = this.RelationRoleId;
    RoleSystemName = this.RoleSystemName;
  }
}

/// <summary>Reads and maintains a customer's (person) contacts — the actors a POS customer is
/// linked to. The relation field the contacts are created under is derived from the backend's
/// role entities.</summary>
public sealed class CustomerContacts
{
  private readonly RegisterAccess access;

  public CustomerContacts(RegisterAccess access)
  {
    this.access = access;
  }

  /// <summary>The relation field the customer's contacts are created under (derived from the
  /// backend) together with the customer's related actors under it; <c>null</c> when the actor
  /// isn't found or has no matching role.</summary>
  public async Task<(ContactField Field, IReadOnlyList<CustomerContact> Contacts)?> LoadAsync(int customerId)
  {
    (ContactField Field, IReadOnlyList<CustomerContact> Contacts)? result = await this.access.Session.CallAsync(Load);
    return result;

    async Task<(ContactField Field, IReadOnlyList<CustomerContact> Contacts)?> Load(IAppContainer clients)
    {
      IActorApiServiceAsyncClient actors = clients.Resolve<IActorApiServiceAsyncClient>();

      // The customer's roles give the relation field, its relations the actors a contact row
      // names.
      if ((await actors.GetActorAsync(new GetActorRequest
      {
        Id = customerId, PropertiesToLoad = ActorProperties.Roles | ActorProperties.Relations,
      })).UnwrapValue().GetValueOrDefault() is not { } customer || await FieldAsync(clients, customer) is not { } field)
      {
        return null;
      }

      // A relation may list the customer on either side, so the other side is taken; relations
      // where both sides are the customer are dropped so the customer never lists itself.
      IEnumerable<(int RelationId, int OtherId)> related = from it
        in customer.Relations ?? new List<ActorRelation>()
        where it.RelationTypeId == field.RelationTypeId
        select (RelationId: it.Id, OtherId: it.LeftActorId == customerId ? it.RightActorId : it.LeftActorId)
          into it
        where it.OtherId != customerId
        select it;
      List<(int RelationId, int OtherId)> relations = related.ToList();
      // With no matching relations the page request is skipped, and the field is still returned so
      // new contacts can be linked.
      if (relations.Count == 0)
      {
        return (field, System.Array.Empty<CustomerContact>());
      }

      // Count matches the number of relations rather than the distinct actor ids, so it is never
      // smaller than the id list even when two relations name the same actor.
      Dictionary<int, Actor> named = (await actors.GetActorsPageAsync(new GetActorsPageRequest
      {
        Offset = 0, Count = relations.Count, ActorIds = relations.Select(it => it.OtherId).Distinct().ToList(),
        PropertiesToLoad = ActorProperties.Phones | ActorProperties.Emails,
      })).UnwrapValue().Entries.ToDictionary(it => it.Id);
      // Relations whose actor the page didn't return are skipped, not failed; an actor linked
      // twice yields two rows, each with its own relation id.
      IReadOnlyList<CustomerContact> contacts = relations
        .Where(it => named.ContainsKey(it.OtherId)).Select(it => Contact(it.RelationId, named[it.OtherId]))
        .OrderBy(contact => contact.Name).ToList();
      return (field, contacts);
    }
  }

  /// <summary>Searches actors with the given contact role whose names match.</summary>
  public async Task<IReadOnlyList<CustomerContact>> SearchAsync(ContactField field, string search)
  {
    IReadOnlyList<CustomerContact> results = await this.access.Session.CallAsync(async clients =>
    {
      IList<Actor> actors = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(
        new GetActorsPageRequest
        {
          Offset = 0, Count = 20, RoleSystemName = field.RoleSystemName, SearchPattern = search.Trim(),
          PropertiesToLoad = ActorProperties.Phones | ActorProperties.Emails,
        })).UnwrapValue().Entries;
      // Search results aren't linked yet, so their relation id is 0.
      return actors.Select(it => Contact(0, it)).ToList();
    });
    return results;
  }

  /// <summary>Links an existing contact to the customer under the relation field.</summary>
  public async Task AddAsync(int customerId, ContactField field, int contactId)
  {
    _ = await this.access.Session.CallAsync(async clients => (await clients
      .Resolve<IActorRelationApiServiceAsyncClient>()
      .CreateActorRelationsAsync(new CreateActorRelationsCommand
      {
        CurrentActorId = customerId,
        Relations =
        [
          new Relation
          {
            RelatedActorId = contactId, RelationRoleId = field.RelationRoleId,
            RelationTypeId = field.RelationTypeId,
          },
        ],
      })).UnwrapValue());
  }

  /// <summary>Creates a new contact — a person named <paramref name="name"/> — and links it to the
  /// customer under the relation field.</summary>
  public async Task CreateAsync(int customerId, ContactField field, string name, string phone, string email)
  {
    // The last space splits the name: "Anna Maria Berg" gives first name "Anna Maria" and last
    // name "Berg". A name without an inner space keeps it whole as the first name with no last
    // name.
    int space = name.Trim().LastIndexOf(' ');
    List<IModelUpdateContract<Actor>> updates =
    [
      new ChangePersonFieldsetUpdate
      {
        // The index comes from the trimmed name, so every substring is taken from the trimmed name
        // too.
        FirstName = space > 0 ? name.Trim().Substring(0, space).Trim() : name.Trim(),
        LastName = space > 0 ? name.Trim()[(space + 1)..].Trim() : null,
      },
    ];
    // Blank e-mail or phone adds no update, so the new person may carry only a name.
    if (!string.IsNullOrWhiteSpace(email))
    {
      updates.Add(new AddEmailUpdate { Address = email.Trim(), MakePrimary = true });
    }
    if (!string.IsNullOrWhiteSpace(phone))
    {
      updates.Add(new AddPhoneModelUpdate { PhoneKind = PhoneKind.Sms, PhoneNumber = phone.Trim() });
    }

    // The actor is created first because the relation needs its id; if linking then fails, the new
    // actor stays unlinked.
    int contactId = await this.access.Session.CallAsync(async clients => (await clients
      .Resolve<IActorApiServiceAsyncClient>()
      .CreateActorAsync(new CreateActorCommand
      {
        RoleNames = new List<string> { field.RoleSystemName }, ModelUpdates = updates,
      })).UnwrapValue());
    await this.AddAsync(customerId, field, contactId);
  }

  /// <summary>Removes the relation (the contact actor is left alone).</summary>
  public async Task RemoveAsync(int relationId)
  {
    _ = await this.access.Session.CallAsync(async clients => (await clients
      .Resolve<IActorRelationApiServiceAsyncClient>()
      .RemoveActorRelationAsync(new RemoveActorRelationCommand { ActorRelationId = relationId })).UnwrapValue());
  }

  private static async Task<ContactField?> FieldAsync(IAppContainer clients, Actor customer)
  {
    IRoleApiServiceAsyncClient roles = clients.Resolve<IRoleApiServiceAsyncClient>();
    // Only the customer's first role that carries a related-actor field with both a relation type
    // and a relation role is used; its field becomes the contact field, and later roles are never
    // looked up.
    foreach (string systemName in customer.Roles?.Select(it => it.Role?.SystemName).OfType<string>().Distinct() ??
      new List<string>())
    {
      RelatedActorField? relation = (await roles.GetRoleBySystemNameAsync(
          new GetRoleBySystemNameRequest { SystemName = systemName })).UnwrapValue().GetValueOrDefault()?.Fields?
        .Select(it => it.Field)
        .OfType<RelatedActorField>().FirstOrDefault(it => it.RelationType != null && it.RelationRole != null);
      if (relation != null)
      {
        // A blank display name falls back to the field's system name for the caption.
        return new ContactField(
          string.IsNullOrWhiteSpace(relation.DisplayName) ? relation.SystemName : relation.DisplayName!,
          relation.RelationType!.Id, relation.RelationRole!.Id, relation.RoleSystemName);
      }
    }
    return null;
  }

  private static CustomerContact Contact(int relationId, Actor actor)
  {
    CustomerListItem item = Customers.Item(actor);
    // Name, phone and e-mail come from the same projection the customer list uses.
    return new(relationId, actor.Id, item.Name, item.Phone, item.Email);
  }
}
