/*
 * Model update for a UiListState. It names one column and the device kind it applies to, and
 * carries Optional-wrapped filter items, visibility, order, sort state and user-defined width.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.UiListStates;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class AddUiColumnStateModelUpdate : IModelUpdateContract<UiListState>
{
    #region Public Properties

    /// <summary>
    /// The two required members must be set in every object initializer or the code does not
    /// compile. The Optional-wrapped members may be omitted.
    /// </summary>
    public required string                          ColumnSystemName  { get; set; }
    public          Optional<IList<UiColumnFilterItemModel>> FilterItems       { get; set; }
    public          Optional<bool>                          IsVisible         { get; set; }
    public          Optional<int>                           Order             { get; set; }
    public          Optional<UiColumnSortStateModel>        SortState         { get; set; }
    public required UiDeviceKind                            UiDeviceMode      { get; set; }
    public          Optional<int>                           UserDefinedWidthInPixels { get; set; }

    #endregion
}
