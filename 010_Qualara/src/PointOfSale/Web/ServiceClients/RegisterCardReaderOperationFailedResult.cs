/*
 * Result of reporting the failure: a success flag, a result code and the operation's state before
 * the action.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

public class RegisterCardReaderOperationFailedResult
{
    public bool IsSuccess { get; set; }

    public CardReaderOperationState OperationStateBeforeAction { get; set; }

    public RegisterCardReaderOperationFailedResultCode ResultCode { get; set; }
}
