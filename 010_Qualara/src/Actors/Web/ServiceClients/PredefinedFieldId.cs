using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Numbers are stable ids and have gaps such as 9, 13, 19 and 24; never reuse or renumber them,
    /// and add new fields at the end.
    /// </summary>
    public enum PredefinedFieldId
    {
        /// <summary>
        ///     Addresses
        /// </summary>
        Addresses = 1,

        /// <summary>
        ///     Phones
        /// </summary>
        Phones = 2,

        /// <summary>
        ///     WebAddresses
        /// </summary>
        WebAddresses = 3,

        /// <summary>
        ///     Emails
        /// </summary>
        Emails = 4,

        /// <summary>
        ///     PersonState
        /// </summary>
        PersonState = 5,

        /// <summary>
        ///     PersonFirstName
        /// </summary>
        PersonFirstName = 6,

        /// <summary>
        ///     PersonMiddleName
        /// </summary>
        PersonMiddleName = 7,

        /// <summary>
        ///     PersonLastName
        /// </summary>
        PersonLastName = 8,

        /// <summary>
        ///     PersonBirthDate
        /// </summary>
        PersonBirthDate = 10,

        /// <summary>
        ///     PersonDeathDate
        /// </summary>
        PersonDeathDate = 11,

        /// <summary>
        ///     PersonSsn
        /// </summary>
        PersonSsn = 12,

        /// <summary>
        ///     PersonNationalityId
        /// </summary>
        PersonNationalityId = 14,

        /// <summary>
        ///     PersonOccupation
        /// </summary>
        PersonOccupation = 15,

        /// <summary>
        ///     OrganizationalIdentifier
        /// </summary>
        OrganizationalIdentifier = 16,

        /// <summary>
        ///     OrganizationalUnitIdentifier
        /// </summary>
        OrganizationalUnitIdentifier = 17,

        /// <summary>
        ///     OrganizationName
        /// </summary>
        OrganizationName = 18,

        /// <summary>
        ///     OrganizationLegalClassificationCode
        /// </summary>
        OrganizationLegalClassificationCode = 20,

        /// <summary>
        ///     OrganizationEstablishedDate
        /// </summary>
        OrganizationEstablishedDate = 21,

        /// <summary>
        ///     OrganizationDissolvedDate
        /// </summary>
        OrganizationDissolvedDate = 22,

        /// <summary>
        ///     OrganizationVatTaxRegistrationIdentifier
        /// </summary>
        OrganizationVATTaxRegistrationIdentifier = 23,

        /// <summary>
        ///     User
        /// </summary>
        User = 25,

        /// <summary>
        ///     Avatar
        /// </summary>
        Avatar = 26,

        /// <summary>
        ///     RelatedActors
        /// </summary>
        RelatedActors = 27,

        /// <summary>
        ///     BankAccount
        /// </summary>
        BankAccount = 28,

        /// <summary>
        ///     Gender
        /// </summary>
        Gender = 29,

        /// <summary>
        ///     Membership
        /// </summary>
        Membership = 30,

        /// <summary>
        ///     ResourceName
        /// </summary>
        ResourceName = 31,

        /// <summary>
        ///     ResourceDescription
        /// </summary>
        ResourceDescription = 32,

        /// <summary>
        ///     WorkingHours
        /// </summary>
        WorkingHours = 33,

        /// <summary>
        ///     RepresentativeOfOrganizationalUnit
        /// </summary>
        RepresentativeOfOrganizationalUnit = 34,

        /// <summary>
        ///     BankName
        /// </summary>
        BankName = 35,

        /// <summary>
        ///     InternationalBankAccountNumber
        /// </summary>
        InternationalBankAccountNumber = 36,

        /// <summary>
        ///     BankIdentifierCode
        /// </summary>
        BankIdentifierCode = 37,

        /// <summary>
        ///     MobilePay
        /// </summary>
        MobilePay = 38,

        /// <summary>
        ///     PreferredCommunicationSelect
        /// </summary>
        PreferredCommunicationSelect = 39,

        /// <summary>
        ///     FiIdentifier
        /// </summary>
        FiIdentifier = 40,

        /// <summary>
        ///     SmsSenderPhone
        /// </summary>
        SmsSenderPhone = 41,

        /// <summary>
        ///     EconomicsCustomerNumber
        /// </summary>
        EconomicsCustomerNumber = 42,

        /// <summary>
        ///     FikAccount
        /// </summary>
        FikAccount = 43,

        /// <summary>
        ///     External
        /// </summary>
        External = 44,

        /// <summary>
        ///     CultureName
        /// </summary>
        CultureName = 45,

        /// <summary>
        ///     PersonInitials
        /// </summary>
        PersonInitials = 46,

        /// <summary>
        ///     PersonBirthName
        /// </summary>
        PersonBirthName = 47,

        /// <summary>
        ///     PersonSalutation
        /// </summary>
        PersonSalutation = 48,

        /// <summary>
        ///     PersonLastNamePrefix
        /// </summary>
        PersonLastNamePrefix = 49,

        /// <summary>
        ///     TaxAccountingBasis
        /// </summary>
        TaxAccountingBasis = 50,

        /// <summary>
        ///     TaxEntity
        /// </summary>
        TaxEntity = 51,

        /// <summary>
        ///     TaxType
        /// </summary>
        TaxType = 52,

        /// <summary>
        ///     TaxAuthority
        /// </summary>
        TaxAuthority = 53,

        /// <summary>
        ///     TaxVerificationDate
        /// </summary>
        TaxVerificationDate = 54,

        /// <summary>
        ///     BankAccountName
        /// </summary>
        BankAccountName = 55,

        /// <summary>
        ///     BankAccountSortCode
        /// </summary>
        BankAccountSortCode = 56,

        /// <summary>
        ///     BankAccountCurrencyCode
        /// </summary>
        BankAccountCurrencyCode = 57,

        /// <summary>
        ///     PersonTitle
        /// </summary>
        PersonTitle = 58,

        /// <summary>
        ///     SMS Signature
        /// </summary>
        SmsSignature = 59,

        /// <summary>
        ///     Email Signature
        /// </summary>
        EmailSignature = 60,

        /// <summary>
        ///     Receipt bottom text
        /// </summary>
        ReceiptBottomText = 61,

        /// <summary>
        ///     Customer Reference Number
        /// </summary>
        CustomerReferenceNumber = 62,
    }
}
