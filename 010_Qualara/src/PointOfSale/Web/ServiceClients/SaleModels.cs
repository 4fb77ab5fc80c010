/*
 * Sale sub-objects: conversion sources and target, the sale's customer, and a customer model whose
 * Optional members allow partial updates.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleConvertSource Id={Id}")]
public class SaleConvertSource
{
	public string Identifier { get; set; } = null!;

	public int? OperatorId { get; set; }

	public SaleConvertSourceKind SaleConvertSourceKind { get; set; }

	public int SourceId { get; set; }
}

/// <summary>
/// Points to the entity a sale was converted into, by id, identifier and kind.
/// </summary>
public class SaleConvertTarget
{
	public int EntityId { get; set; }

	public string EntityIdentifier { get; set; } = null!;

	public SaleConvertTargetKind Kind { get; set; }
}

[DebuggerDisplay("SaleCustomer Id={Id}")]
public class SaleCustomer
{
	public int CustomerId { get; set; }

	public string? DisplayName { get; set; }

	public int Id { get; set; }

	public string? Identifier { get; set; }

	public string OrganizationalIdentifier { get; set; } = null!;
}

/// <summary>
/// Unlike in SaleCustomer, Id and Identifier are plain here while DisplayName and
/// OrganizationalIdentifier are Optional, so only those two can be left out.
/// </summary>
public class SaleCustomerModel
{
	public Optional<string?> DisplayName { get; set; }

	public int Id { get; set; }

	public string? Identifier { get; set; }

	public Optional<string?> OrganizationalIdentifier { get; set; }
}
