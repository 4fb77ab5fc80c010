/*
 * Request for EAV fields, optionally narrowed to given ids; Validate performs no checks.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.EavFields.Requests;

public class GetFieldsRequest : Request
{
    public Optional<IList<int>> Ids { get; set; }

    public override void Validate()
    {
    }
}
