using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous form of the login options client, extending the blocking interface. Create
    /// operations return an int while update and delete operations return Unit. The int is
    /// presumably the new option's id, which callers need to address that option later. Any method
    /// added here needs a matching blocking method in the base interface.
    /// </summary>
    public interface ILoginOptionsApiServiceAsyncClient : ILoginOptionsApiServiceClient
    {
        /// <summary>
        /// Gets login options for a user.
        /// </summary>
        /// <param name="request">Get login options for a user.</param>
        /// <returns>List of login options for a user.</returns>
        [MustUseReturnValue]
        Task<Response<IList<LoginOptionResult>>> GetLoginOptionsAsync(GetLoginOptionsRequest request);

        /// <summary>
        /// Gets seldatix login options.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Seldatix login options.</returns>
        [MustUseReturnValue]
        Task<Response<GetResult<SeldatixLoginOption>>> GetSeldatixLoginOptionAsync(GetSeldatixLoginOptionRequest request);

        /// <summary>
        /// Gets all login options.
        /// </summary>
        /// <returns>All login options.</returns>
        [MustUseReturnValue]
        Task<Response<IList<LoginOption>>> GetAllLoginOptionsAsync(GetAllLoginOptionsRequest request);

        /// <summary>
        /// Sets default login option.
        /// </summary>
        /// <param name="command">Set default login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> SetDefaultLoginOptionAsync(SetDefaultLoginOptionCommand command);

        /// <summary>
        /// Creates seldatix login option.
        /// </summary>
        /// <param name="command">Create seldatix login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<int>> CreateSeldatixLoginOptionAsync(CreateSeldatixLoginOptionCommand command);

        /// <summary>
        /// Updates seldatix login option.
        /// </summary>
        /// <param name="command">Update seldatix login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateSeldatixLoginOptionAsync(UpdateSeldatixLoginOptionCommand command);

        /// <summary>
        /// Deletes seldatix login option.
        /// </summary>
        /// <param name="command">Delete seldatix login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> DeleteSeldatixLoginOptionAsync(DeleteSeldatixLoginOptionCommand command);

        /// <summary>
        /// Gets predefined user login options.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>predefined user login options.</returns>
        [MustUseReturnValue]
        Task<Response<GetResult<PredefinedUserLoginOption>>> GetPredefinedUserLoginOptionAsync(GetPredefinedUserLoginOptionRequest request);

        /// <summary>
        /// Creates predefined user login option.
        /// </summary>
        /// <param name="command">Create predefined user login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<int>> CreatePredefinedUserLoginOptionAsync(CreatePredefinedUserLoginOptionCommand command);

        /// <summary>
        /// Updates predefined user login option.
        /// </summary>
        /// <param name="command">Update predefined user login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdatePredefinedUserLoginOptionAsync(UpdatePredefinedUserLoginOptionCommand command);

        /// <summary>
        /// Deletes predefined user login option.
        /// </summary>
        /// <param name="command">Delete predefined user login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> DeletePredefinedUserLoginOptionAsync(DeletePredefinedUserLoginOptionCommand command);

        #region SupportResetPassword

        /// <summary>
        /// Enables or disables support for reset password.
        /// This creates a login option based on the user login credentials
        /// and allows users to reset their password.
        /// NOTE, if you put credentials of an user already configured
        /// an exception will be thrown.
        /// </summary>
        /// <param name="command">Create support login.</param>
        /// <returns>ResetCode.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> EnableSupportResetPasswordAsync(EnableSupportResetPasswordCommand command);

        #endregion

        #region QualaraLoginOption

        /// <summary>
        /// Gets the qualara login option associated with the username.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Get qualara login option.</returns>
        [MustUseReturnValue]
        Task<Response<GetResult<LoginOption>>> GetQualaraLoginOptionAsync(GetQualaraLoginOptionRequest request);

        /// <summary>
        /// Updates the Qualara Login Option.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateQualaraLoginOptionAsync(UpdateQualaraLoginOptionCommand command);

        #endregion
    }
}
