/*
 * Flags for actor detail parts, made of sixteen single bits from 1 to 32768 that can be combined.
 */
namespace Qualara.Actors.Web.ServiceClients;

[Flags]
public enum ActorProperties
{
    None = 0,
    FieldSet = 1,
    WebAddresses = 2,
    Emails = 4,
    Addresses = 8,
    Fields = 16,
    Groups = 32,
    Phones = 64,
    Roles = 128,
    User = 256,
    Relations = 512,
    PaymentInfo = 1024,
    WorkingHours = 2048,
    ExternalDataRecord = 4096,
    IsEnabledRecords = 8192,
    CommunicationPreferences = 16384,
    TaxInfo = 32768,
    /// <summary>
    /// All ORs every flag together to give 65535. A new flag is left out of All unless it is added
    /// to this expression.
    /// </summary>
    All = FieldSet
        | WebAddresses
        | Emails
        | Addresses
        | Fields
        | Groups
        | Phones
        | Roles
        | User
        | Relations
        | PaymentInfo
        | WorkingHours
        | ExternalDataRecord
        | IsEnabledRecords
        | CommunicationPreferences
        | TaxInfo,
}
