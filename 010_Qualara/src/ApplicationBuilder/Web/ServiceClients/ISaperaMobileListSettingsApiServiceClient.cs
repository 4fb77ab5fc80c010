/*
 * Declares the blocking list settings client with create, three reads, remove and update. Create
 * yields a CreateResult, and remove and update yield Response<Unit>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ISaperaMobileListSettingsApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateListSettings(CreateListSettingsCommand command);

    [MustUseReturnValue]
    Response<GetDefaultListSettingsResult> GetDefaultListSettings(GetDefaultListSettingsRequest request);

    [MustUseReturnValue]
    Response<GetResult<ListSettings>> GetListSettings(GetListSettingsRequest request);

    [MustUseReturnValue]
    Response<GetListSettingsListResult> GetListSettingsList(GetListSettingsListRequest request);

    /// <summary>
    /// Removal is a command, like create and update, and returns Response&lt;Unit&gt; rather than a
    /// result code like the menu layout delete.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RemoveListSettings(RemoveListSettingsCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateListSettings(UpdateListSettingsCommand command);
}
