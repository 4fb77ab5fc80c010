/*
 * Collects fifteen role system names as string constants. Fourteen values match their identifiers
 * exactly, and being const they are compiled into callers, so editing a value needs those callers
 * rebuilt.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public static class RoleSystemNames
    {
        public const string Allotment = "Allotment";
        /// <summary>
        /// Unlike the others, this value differs from its identifier: the stored string is
        /// Kontaktperson, not ContactPerson.
        /// </summary>
        public const string ContactPerson = "Kontaktperson";
        public const string Customer = "Customer";
        public const string CustomerOrganization = "CustomerOrganization";
        public const string CustomerPerson = "CustomerPerson";
        public const string Department = "Department";
        public const string Employee = "Employee";
        public const string Member = "Member";
        public const string Organization = "Organization";
        public const string OrganizationalUnit = "OrganizationalUnit";
        public const string Person = "Person";
        public const string SecurityGroup = "SecurityGroup";
        public const string SecurityUser = "SecurityUser";
        public const string Supplier = "Supplier";
        public const string Union = "Union";
    }
}
