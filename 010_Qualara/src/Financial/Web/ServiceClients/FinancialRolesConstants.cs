/*
 * Declares role, relation and field names for customer and contact-person records. Several members
 * are set to another const rather than to a literal: the layout, layout-group and relation-role
 * names take ContactPersonRole, and the customer relation-role and display names take
 * CustomerRole. Editing either of those two literals therefore changes every member that
 * references it; C# allows these references even where the referenced const is declared further
 * down.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialRolesConstants
    {
        public const string ContactPersonIdentifierSystemName = "ContactPersonIdentifier";
        public const string ContactPersonLayoutGroupSystemName = ContactPersonRole;
        public const string ContactPersonLayoutSystemName = ContactPersonRole;
        public const string ContactPersonRelationRoleSystemName = ContactPersonRole;
        /// <summary>
        /// This member, ContactPersonToCustomerFieldSystemName and
        /// RelationFieldOuContactPersonFieldDisplayName each repeat the literal "Kontaktpersoner"
        /// instead of sharing one const, so editing one does not change the others.
        /// </summary>
        public const string ContactPersonRelationTypeSystemName = "Kontaktpersoner";
        public const string ContactPersonRole = "Kontaktperson";
        public const string ContactPersonToCustomerFieldSystemName = "Kontaktpersoner";
        public const string CustomerOrganizationRole = "CustomerOrganization";
        public const string CustomerPersonRole = "CustomerPerson";
        public const string CustomerRelationRoleSystemName = CustomerRole;
        public const string CustomerRole = "Customer";
        public const string CustomerToContactPersonsFieldSystemName = "ContactPersonCustomer";
        public const string RelationFieldOuContactPersonFieldDisplayName = "Kontaktpersoner";
        public const string RelationFieldOuContactPersonSystemName = "OrganizationalUnitContactPersons";
        public const string RelationRoleCustomerDisplayName = CustomerRole;
        public const string RelationRoleCustomerSystemName = CustomerRole;
        /// <summary>
        /// The organizational-unit entries pair a display name with spaces and a system name
        /// without them, for example "Organizational Unit" and "OrganizationalUnit".
        /// </summary>
        public const string RelationRoleOuContactPersonDisplayName = "Organizational Unit Contact Person";
        public const string RelationRoleOuContactPersonSystemName = "OrganizationalUnitContactPerson";
        public const string RelationRoleOuDisplayName = "Organizational Unit";
        public const string RelationRoleOuSystemName = "OrganizationalUnit";
        public const string RelationTypeOuContactPersonDisplayName = "Organizational Unit - Contact Person";
        public const string RelationTypeOuContactPersonSystemName = "OrganizationalUnit_ContactPerson";
    }
}
