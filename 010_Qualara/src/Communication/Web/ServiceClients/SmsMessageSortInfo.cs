using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// SortInfo variant of the SMS log page query (GetSmsLogPageRequest), mapped to a lambda expression by generated code.
    /// </summary>
    [GenerateAbstractionMethodMapping(MappingType = MappingType.LambdaExpression)]
    [GeneratePropertyMappingToVariantPolymorphicParent(PropertyName = "SortInfo", ParentType = typeof(GetSmsLogPageRequest))]
    public class SmsMessageSortInfo
    {
        public required SmsMessageSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
