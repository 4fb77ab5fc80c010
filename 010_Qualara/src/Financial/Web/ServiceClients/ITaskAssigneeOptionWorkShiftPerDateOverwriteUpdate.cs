/*
 * Polymorphic update model contract whose single member is a settable DateTime Date.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System;
using Qualara.Core.Contract.Api;

public interface ITaskAssigneeOptionWorkShiftPerDateOverwriteUpdate : IPolymorphicModel
{
    DateTime Date { get; set; }
}
