/*
 * DataExistence result code; Success is 0 and the only member.
 */
namespace Qualara.Core.Contract.DataExistence;

public enum DataExistenceResultCode
{
    Success
}
