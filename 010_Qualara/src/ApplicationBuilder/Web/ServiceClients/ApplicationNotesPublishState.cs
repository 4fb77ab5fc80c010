/*
 * A flags enum in which Published is 1, Unpublished is 2, and All is their OR, 3, which matches
 * either state.
 */
using System;
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [Flags]
    public enum ApplicationNotesPublishState
    {
        Published = 1 << 0,
        Unpublished = 1 << 1,
        All = Published | Unpublished
    }
}
