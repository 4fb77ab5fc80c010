/*
 * Outcome of SetUiListStateIsDefaultCommand: a success flag plus a result code.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class SetUiStateIsDefaultResult
{
    public bool IsSuccess
    {
        get;
        set;
    }
    public SetUiStateIsDefaultResultCode ResultCode
    {
        get;
        set;
    }
}
