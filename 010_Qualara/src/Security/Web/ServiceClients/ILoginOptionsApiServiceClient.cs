using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Blocking client for login options, support reset password and the qualara login option.
    /// Single-item getters return a GetResult wrapper inside Response, so there are two layers to
    /// unwrap: the call outcome and the lookup result. GetAllLoginOptions takes a request object
    /// even though its documentation lists no parameter. Keeping that parameter lets fields be
    /// added later without changing the signature.
    /// </summary>
    public interface ILoginOptionsApiServiceClient
    {
        /// <summary>
        /// Gets login options for a user.
        /// </summary>
        /// <param name="request">Get login options for a user.</param>
        /// <returns>List of login options for a user.</returns>
        [MustUseReturnValue]
        Response<IList<LoginOptionResult>> GetLoginOptions(GetLoginOptionsRequest request);

        /// <summary>
        /// Gets seldatix login options.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Seldatix login options.</returns>
        [MustUseReturnValue]
        Response<GetResult<SeldatixLoginOption>> GetSeldatixLoginOption(GetSeldatixLoginOptionRequest request);

        /// <summary>
        /// Gets all login options.
        /// </summary>
        /// <returns>All login options.</returns>
        [MustUseReturnValue]
        Response<IList<LoginOption>> GetAllLoginOptions(GetAllLoginOptionsRequest request);

        /// <summary>
        /// Sets default login option.
        /// </summary>
        /// <param name="command">Set default login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> SetDefaultLoginOption(SetDefaultLoginOptionCommand command);

        /// <summary>
        /// Creates seldatix login option.
        /// </summary>
        /// <param name="command">Create seldatix login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<int> CreateSeldatixLoginOption(CreateSeldatixLoginOptionCommand command);

        /// <summary>
        /// Updates seldatix login option.
        /// </summary>
        /// <param name="command">Update seldatix login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> UpdateSeldatixLoginOption(UpdateSeldatixLoginOptionCommand command);

        /// <summary>
        /// Deletes seldatix login option.
        /// </summary>
        /// <param name="command">Delete seldatix login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> DeleteSeldatixLoginOption(DeleteSeldatixLoginOptionCommand command);

        /// <summary>
        /// Gets predefined user login options.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>predefined user login options.</returns>
        [MustUseReturnValue]
        Response<GetResult<PredefinedUserLoginOption>> GetPredefinedUserLoginOption(GetPredefinedUserLoginOptionRequest request);

        /// <summary>
        /// Creates predefined user login option.
        /// </summary>
        /// <param name="command">Create predefined user login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<int> CreatePredefinedUserLoginOption(CreatePredefinedUserLoginOptionCommand command);

        /// <summary>
        /// Updates predefined user login option.
        /// </summary>
        /// <param name="command">Update predefined user login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> UpdatePredefinedUserLoginOption(UpdatePredefinedUserLoginOptionCommand command);

        /// <summary>
        /// Deletes predefined user login option.
        /// </summary>
        /// <param name="command">Delete predefined user login option.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> DeletePredefinedUserLoginOption(DeletePredefinedUserLoginOptionCommand command);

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
        Response<Unit> EnableSupportResetPassword(EnableSupportResetPasswordCommand command);

        #endregion

        #region QualaraLoginOption

        /// <summary>
        /// Gets the qualara login option associated with the username.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Get qualara login option.</returns>
        [MustUseReturnValue]
        Response<GetResult<LoginOption>> GetQualaraLoginOption(GetQualaraLoginOptionRequest request);

        /// <summary>
        /// Updates the Qualara Login Option.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <returns>Result.</returns>
        [MustUseReturnValue]
        Response<Unit> UpdateQualaraLoginOption(UpdateQualaraLoginOptionCommand command);

        #endregion
    }
}
