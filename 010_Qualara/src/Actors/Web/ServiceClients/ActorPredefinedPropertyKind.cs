/*
 * Predefined actor properties numbered 1 to 14 in declaration order. Adding members at the end
 * keeps the earlier values unchanged.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ActorPredefinedPropertyKind
{
    OrganizationName = 1,
    PersonFirstName,
    PersonLastName,
    AddressLine1,
    AddressZipCode,
    AddressCountry,
    Phone,
    Email,
    AddressPostalDistrict,
    PreferredCommunicationKind,
    IsConsentReceived,
    PersonBirthDate,
    OrganizationIdentifier,
    Ean,
}
