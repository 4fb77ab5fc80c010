/*
 * Auditable type names for actor data. All values but one come from nameof, so each string equals
 * its constant's identifier, and renaming a constant changes the text.
 */
namespace Qualara.Actors.Web.ServiceClients;
public static class ActorAuditableTypes
{
    /// <summary>
    /// This value is a literal rather than nameof, but the text still matches the identifier. It
    /// stays a separate name from EavFieldValue.
    /// </summary>
    public const string ActorEavFieldValue = "ActorEavFieldValue";
    public const string ActorEmail = nameof(ActorEmail);
    public const string ActorIsEnabledRecord = nameof(ActorIsEnabledRecord);
    public const string ActorPhone = nameof(ActorPhone);
    public const string ActorToRole = nameof(ActorToRole);
    public const string ActorWebAddress = nameof(ActorWebAddress);
    public const string Address = nameof(Address);
    public const string EavFieldValue = nameof(EavFieldValue);
    public const string Email = nameof(Email);
    public const string OrganizationFieldset = nameof(OrganizationFieldset);
    public const string PaymentInfo = nameof(PaymentInfo);
    public const string PersonFieldset = nameof(PersonFieldset);
    public const string Phone = nameof(Phone);
    public const string ResourceFieldset = nameof(ResourceFieldset);
    public const string WebAddress = nameof(WebAddress);
}
