/*
 * Request with no parameters, declared without a body, covering all actors.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class EnqueueUpdateLoyaltyPointCountsForAllActorsCommand : ICommand;
