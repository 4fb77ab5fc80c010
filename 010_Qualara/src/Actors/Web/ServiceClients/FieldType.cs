/*
 * Actor field data types with explicit values from 1 to 24; the numbers, not declaration order,
 * fix each member.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public enum FieldType
    {
        Addresses = 1,
        Phones = 2,
        WebAddresses = 3,
        Emails = 4,
        Integer = 5,
        String = 6,
        ValueList = 7,
        DateTime = 8,
        /// <summary>
        /// No member takes 9; User continues at 10.
        /// </summary>
        User = 10,
        Image = 11,
        RelatedActors = 12,
        BankAccount = 13,
        Gender = 14,
        Membership = 15,
        Memo = 16,
        WorkingHours = 17,
        Cpr = 18,
        RepresentativeOfOrganizationalUnit = 19,
        PreferredCommunicationSelect = 20,
        SmsSenderPhone = 21,
        FikAccount = 22,
        External = 23,
        CultureName = 24,
    }
}
