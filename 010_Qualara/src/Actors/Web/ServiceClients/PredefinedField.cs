/*
 * IDataField implementation that describes a predefined field by its names, tooltip, FieldType,
 * system flag, optional length and PredefinedFieldId.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("DataField Id={Id} SystemName={SystemName}")]
public class PredefinedField : IDataField
{
    #region Properties

    public string DisplayName { get; set; }

    public int Id { get; set; }

    public bool IsSystem { get; set; }

    /// <summary>
    /// Nullable, so a field may have no length value at all.
    /// </summary>
    public int? Length { get; set; }

    public PredefinedFieldId PredefinedFieldId { get; set; }

    public string SystemName { get; set; }

    public string Tooltip { get; set; }

    public FieldType Type { get; set; }

    #endregion
}
