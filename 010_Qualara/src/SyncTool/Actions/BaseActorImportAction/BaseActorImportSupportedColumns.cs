/*
 * Names the built-in actor import columns as static string fields whose values equal their field
 * names, so City holds "City". They are static fields, not constants, so they are read at runtime
 * and can be reassigned.
 */
namespace Qualara.SyncTool.Actions.BaseActorImportAction {
    public class BaseActorImportSupportedColumns {
        /// <summary>
        /// None of these values begins with "Attribute", so PrepareSync's attribute lookup never
        /// matches a mapping to one of them.
        /// </summary>
        public static string Identifier = "Identifier";

        public static string FirstName = "FirstName";

        public static string LastName = "LastName";

        public static string AddressLine1 = "AddressLine1";

        public static string AddressLine2 = "AddressLine2";

        public static string ZipCode = "ZipCode";

        public static string City = "City";

        public static string Country = "Country";

        public static string Phone = "Phone";

        public static string Fax = "Fax";

        public static string CompanyTaxNumber = "CompanyTaxNumber";

        public static string Sex = "Sex";

        public static string Mobile = "Mobile";

        public static string Email = "Email";

        public static string InvoiceEmail = "InvoiceEmail";

        public static string Web = "Web";

        public static string Ssn = "Ssn";

        public static string Organization = "Organization";

        public static string Category = "Category";

        public static string PaymentTerm = "PaymentTerm";

        public static string PreferredCommunication = "PreferredCommunication";

        public static string Consent = "Consent";

        public static string BirthDay = "BirthDay";

        /// <summary>
        /// The plural Roles, Addresses, Emails and Phones are separate values from the singular
        /// Email and Phone columns.
        /// </summary>
        public static string Roles = "Roles";

        public static string Addresses = "Addresses";

        public static string Emails = "Emails";

        public static string Phones = "Phones";
    }
}
