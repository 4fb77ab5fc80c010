/*
 * Layout group whose Description and DisplayName are not stored on the group. Both are read from
 * the LayoutGroupResource that the inherited GetLocalizedOrDefault returns.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("LayoutGroup Id={Id} SystemName={SystemName}")]
public class LayoutGroup : LocalizableBase<LayoutGroupResource>
{
    #region Properties

    /// <summary>
    /// This is null when GetLocalizedOrDefault returns null, because of the null-conditional
    /// access; DisplayName below behaves the same way.
    /// </summary>
    public string Description => GetLocalizedOrDefault()?.Description;

    public string DisplayName => GetLocalizedOrDefault()?.DisplayName;

    public int Id { get; set; }

    public bool IsSystem { get; set; }

    public int Order { get; set; }

    public string SystemName { get; set; }

    #endregion
}
