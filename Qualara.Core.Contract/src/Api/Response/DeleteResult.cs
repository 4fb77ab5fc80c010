/*
 * Carries the outcome of a delete: a mark-as-deleted result code, always set, and a scramble
 * result code that stays null unless the caller passes one.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Core.Contract.Api.Response;

[PublicModel]
public class DeleteResult(
    MarkAsDeletedResultCode deletedResultCode,
    ScrambleEntityResultCode? scrambleResultCode = null)
{
    public MarkAsDeletedResultCode DeletedResultCode { get; } = deletedResultCode;

    public ScrambleEntityResultCode? ScrambleResultCode { get; } = scrambleResultCode;
}
