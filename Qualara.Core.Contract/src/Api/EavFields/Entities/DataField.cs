/*
 * Abstract base holding the id, names, system flag and tooltip shared by data fields; the debugger
 * view shows the id and system name.
 */
using System.Diagnostics;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[DebuggerDisplay("DataField Id={Id} SystemName={SystemName}")]
public abstract class DataField : IDataField
{
    public int Id { get; set; }

    public string SystemName { get; set; }

    public string DisplayName { get; set; }

    public bool IsSystem { get; set; }

    public string Tooltip { get; set; }
}
