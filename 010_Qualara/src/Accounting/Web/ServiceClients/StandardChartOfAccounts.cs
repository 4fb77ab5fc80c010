/*
 * Describes a standard chart of accounts with its accounts and VAT type groups, a Guid global id
 * next to the int Id, a current flag, a note, a nullable valid-from time and created and updated
 * modification info.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("StandardChartOfAccounts Id={" + nameof(Id) + "}")]
public class StandardChartOfAccounts
{
    /// <summary>
    /// Both collections start as empty lists, so a new instance can be filled without null checks.
    /// </summary>
    public IList<StandardAccount> Accounts { get; set; } = new List<StandardAccount>();
    public ModificationInfo CreatedInfo { get; set; }
    public Guid GlobalId { get; set; }
    public int Id { get; set; }
    public bool IsCurrent { get; set; }
    public string Note { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
    public DateTimeOffset? ValidFrom { get; set; }
    public IList<StandardVatTypeGroup> VatTypeGroups { get; set; } = new List<StandardVatTypeGroup>();
}
