/*
 * Command without a result that carries the schedule kinds, start date, display name and draft id
 * for a recurring appendix template.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateRecurringAppendixTemplateCommand : ICommand
{
    #region Properties

    public required RecurringAppendixDayOfMonthKind DayOfMonthKind { get; set; }
    public required string DisplayName { get; set; }

    public required int DraftId { get; set; }

    /// <summary>
    /// Required and not pre-filled by a constructor, so callers must supply the list themselves.
    /// </summary>
    public required IList<IModelUpdateContract<RecurringAppendixTemplate>> ModelUpdates { get; set; }

    public required RecurringAppendixPeriodKind PeriodKind { get; set; }

    public required DateTimeOffset StartDate { get; set; }

    #endregion
}
