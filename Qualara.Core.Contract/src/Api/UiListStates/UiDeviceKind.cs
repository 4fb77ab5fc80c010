namespace Qualara.Core.Contract.Api.UiListStates;

/// <summary>
/// The kind of device a UI list state is kept for.
/// </summary>
public enum UiDeviceKind
{
    Desktop,
    Mobile,
    Tablet
}
