/*
 * Command asking to improve a text in a given way; both members are required.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class ImproveTextCommand : ICommand
{
    public required TextImproveKind Kind { get; set; }

    public required string Text { get; set; }
}
