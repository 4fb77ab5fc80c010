/*
 * Polymorphic model for work time updates, exposing only a settable DateTime Date.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System;
using Qualara.Core.Contract.Api;

public interface ITaskAssigneeOptionWorkTimePerDateOverwriteUpdate : IPolymorphicModel
{
    DateTime Date { get; set; }
}
