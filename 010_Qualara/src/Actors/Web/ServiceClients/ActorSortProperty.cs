/*
 * Sort keys for actors numbered 1 (Id) to 26 (AccountingCreditorCategory) in declaration order,
 * with no explicit values after the first, so inserting a member in the middle renumbers every key
 * after it.
 */
namespace Qualara.Actors.Web.ServiceClients;

public enum ActorSortProperty
{
    Id = 1,
    IdentifierSearch,
    FirstName,
    LastName,
    UserName,
    OrganizationalUnitId,
    AccountingTotalBookedAmount,
    OrganizationName,
    AddressLine1,
    AddressZipCode,
    AddressCountry,
    Phone,
    Email,
    AddressPostalDistrict,
    EavStringValue,
    AccountingReminderState,
    AccountingNextReminderDate,
    AccountingDebtorCategory,
    CreatedAt,
    UpdatedAt,
    LatestFinancialEntryDate,
    OverallLatestFinancialEntryDate,
    LatestStockEntryDate,
    OverallLatestStockEntryDate,
    LoyaltyPointsCount,
    AccountingCreditorCategory,
}
