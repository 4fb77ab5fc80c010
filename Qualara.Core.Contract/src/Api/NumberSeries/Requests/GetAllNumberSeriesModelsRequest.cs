/*
 * Parameterless request for all number series models.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.NumberSeries.Requests;

[PublicModel]
public class GetAllNumberSeriesModelsRequest : IRequest
{
}
