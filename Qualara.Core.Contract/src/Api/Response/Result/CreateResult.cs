/*
 * Holds the integer Id of a created entity; New builds one from that Id.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Response.Result;

[PublicModel]
[global::System.Diagnostics.DebuggerDisplay("CreateResult: Id={Id}")]
public class CreateResult
{
    public int Id { get; init; }

    public static CreateResult New(int id) => new CreateResult { Id = id };
}
