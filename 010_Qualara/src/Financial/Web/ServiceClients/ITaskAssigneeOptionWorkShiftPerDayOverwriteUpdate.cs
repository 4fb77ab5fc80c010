/*
 * Polymorphic update model contract whose single member is a settable DayOfWeek.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System;
using Qualara.Core.Contract.Api;

public interface ITaskAssigneeOptionWorkShiftPerDayOverwriteUpdate : IPolymorphicModel
{
    DayOfWeek DayOfWeek { get; set; }
}
