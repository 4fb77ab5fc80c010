namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

using System.Collections.Generic;
using System.Linq;

using Qualara.Actors.Web.ServiceClients;

/// <summary>The person↔customer relation of a contact person.</summary>
public static class ContactPersonRelation
{
    /// <summary>The create command for it.</summary>
    public static CreateActorRelationsCommand ToCustomer(int relationTypeId, int customerRelationRoleId, int customerId) =>
        new()
        {
            CurrentActorId = 0,
            Relations = new List<Relation>
            {
                new()
                {
                    // The relation type picks the person↔customer link, and the role states that
                    // the related actor is the customer.
                    RelationTypeId = relationTypeId,
                    RelationRoleId = customerRelationRoleId,
                    RelatedActorId = customerId
                }
            }
        };

    /// <summary>The ids of the persons already related to <paramref name="customer" />.</summary>
    public static IEnumerable<int> ContactPersonIds(Actor customer, int relationTypeId) =>
        (customer.Relations ?? new List<ActorRelation>())
            .Where(it => it.RelationTypeId == relationTypeId && it.LeftActorId == customer.Id)
            .Select(it => it.RightActorId)
            .Distinct();
}
