/*
 * Parameterless request for the levels where number series are defined.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.NumberSeries.Requests;

[PublicModel]
public class GetNumberSeriesDefinedLevelsRequest : IRequest
{
}
