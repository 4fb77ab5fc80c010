#pragma warning disable CS0618
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class StartDraftBookingCommand: ICommand {
    public required int DraftId { get; set; }
}

public class StartDraftBookingResult{
    public StartDraftBookingResultCode Code{ get; set; }
    public int? PendingRequisitionId { get; set; }
    public int? StartedRequisitionId { get; set; }
}
public class StartInterestCalculationCommand: ICommand {
    public required StartInterestCalculationCriteriaKind CriteriaKind { get; set; }
    public Optional<IList<int>> CustomerIds { get; set; }
    public Optional<string> DebtorCategorySystemName { get; set; }
    public required decimal DefaultRate { get; set; }
    public required int DraftId { get; set; }
    public Optional<bool> SkipCheckingPendingPayments { get; set; }
    public Optional<DateTimeOffset> ExcludeEntriesEarlierThan { get; set; }
    public required decimal MinimumAmount { get; set; }

  
}

public class StartInterestCalculationResult{
    public StartInterestCalculationResultKind Kind { get; set; }
    public IList<int> DebtorsWithPendingSettlements { get; set; }
    public int? RequisitionId { get; set; }

    public StartInterestCalculationResult()
    {
        // Starting with an empty list means a result built without setting
        // DebtorsWithPendingSettlements reports zero debtors instead of null.
        DebtorsWithPendingSettlements = new List<int>();
    }
}
public class StartUpdateVatSettlementsStatusCommand : ICommand
{
}
public class StockedProductInstance
{
    public int Id { get; set; }
    public string SerialNumber { get; set; }
}
#pragma warning restore CS0618
