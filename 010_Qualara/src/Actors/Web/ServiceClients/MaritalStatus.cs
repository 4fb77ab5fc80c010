using System;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Values are stored and sent as numbers; keep existing numbers unchanged and add new ones at
    /// the end.
    /// </summary>
    public enum MaritalStatus
    {
        /// <summary>
        ///     Ugift
        /// </summary>
        Single = 1,

        /// <summary>
        ///     Gift
        /// </summary>
        Married = 2,

        /// <summary>
        ///     Fraskilt
        /// </summary>
        Divorced = 3,

        /// <summary>
        ///     Enke
        /// </summary>
        WidowWidower = 4,

        /// <summary>
        ///     Registreret partnerskab
        /// </summary>
        RegisteredPartnership = 5,

        /// <summary>
        ///     Ophævet registreret partnerskab
        /// </summary>
        CancelledRegisteredPartnership = 6,

        /// <summary>
        ///     Længstlevende partner
        /// </summary>
        SurvivingPartner = 7,

        /// <summary>
        ///     Samlevende
        /// </summary>
        Partner = 8,

        /// <summary>
        ///     Død
        /// </summary>
        Dead = 9,
    }
}
