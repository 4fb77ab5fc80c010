/*
 * Record carrying a single enum result code for a command's outcome.
 */
namespace Qualara.Core.Contract.Api.Response.Result;

using global::System;
using Attributes;

[PublicModel]
public record CommandResult<TResultCode>(TResultCode ResultCode) where TResultCode : global::System.Enum;
