/*
 * Polymorphic model for work time updates, exposing only a settable DayOfWeek.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System;
using Qualara.Core.Contract.Api;

public interface ITaskAssigneeOptionWorkTimePerDayOverwriteUpdate : IPolymorphicModel
{
    DayOfWeek DayOfWeek { get; set; }
}
