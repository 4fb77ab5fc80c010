/*
 * Outcomes of validating an appendix by date, with Success as 1.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ValidateAppendixByDateResultCode
{
    Success = 1,
    AlreadyBooked,
    AmountDifference,
    InvalidWithAccountingPeriod,
    InvalidWithFinancialSetup,
    AccountingPeriodPartIsClosed,
    AmountIsEmpty,
    InvalidActor,
    BookingOnAccountIsNotAllowed,
    BookingNonZeroValueOnAccountIsNotAllowed,
    OrganizationalUnitIsEmpty,
    /// <summary>
    /// Members before this one take implicit values 1 to 11, so inserting one among them renumbers
    /// the rest. From here on, the values 13 to 22 are explicit. No member uses 12.
    /// </summary>
    ManualEntriesDisallowedForAccount = 13,
    ManualEntriesDisallowedForContraAccount = 14,
    ActorRequiredForAccount = 15,
    ActorRequiredForContraAccount = 16,
    AccountNotDefined = 17,
    OrganizationalUnitNotDefined = 18,
    ActorDebtorAccountNotUsed = 19,
    ActorCreditorAccountNotUsed = 20,
    ActorNotDefined = 21,
    ContraAccountNotDefined = 22,
}
