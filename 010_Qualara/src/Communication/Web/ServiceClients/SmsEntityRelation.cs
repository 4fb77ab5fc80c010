/*
 * Links an SMS to an entity through the entity's id and a relation kind.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public class SmsEntityRelation
    {
        public int EntityId { get; set; }
        public SmsEntityRelationKind Kind { get; set; }
    }
}
