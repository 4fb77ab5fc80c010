namespace Qualara.SyncTool.Common.Analysis;

using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

using Microsoft.Data.SqlClient;

/// <summary>
///   Estimates how a price change moves the units sold, from the sales history of
/// each product in each shop.
///
///   The log of the units is regressed on the log of the price after the level of
/// every product in a shop and of every category in a month has been taken away,
/// so that what is left is the slope within the same product and shop over time.
/// </summary>
public static class PriceElasticity
{
	private const string SaleSourceTypes = "('InvoiceItem','SaleOrderItem','SaleItem')";

	/// <summary>
	///   Product-and-shop-months of sale, with the units sold and the average list,
	/// net and cost price per unit. The list price is the amount before discount,
	/// the net price the amount after it.
	/// </summary>
	public static async Task<IReadOnlyList<PriceMonth>> LoadAsync(
		string connectionString, string schema, DateTime from, DateTime to,
		CancellationToken cancellationToken)
	{
		// The schema name is pasted into the SQL text, not bound as a parameter, so only names of
		// the form Tenant_ followed by digits get through.
		if (!Regex.IsMatch(schema, "^Tenant_\\d+$"))
		{
			throw new ArgumentException("Not a tenant schema: " + schema);
		}

		List<PriceMonth> rows = [];

		await using SqlConnection connection = new(connectionString);
		await connection.OpenAsync(cancellationToken);

		await using SqlCommand command = new(
			$"""
			SELECT se.Product_Id, se.OrganizationalUnitId, MAX(p.CategoryId), DATEFROMPARTS(YEAR(se.StockDate), MONTH(se.StockDate), 1),
			       -SUM(se.[Count]), ABS(SUM(se.SalesAmountBeforeDiscount)), ABS(SUM(se.SalesAmount)), ABS(SUM(se.CostAmount))
			FROM {schema}.StockEntries se JOIN {schema}.Products p ON p.Id = se.Product_Id AND p.Kind = 1
			WHERE se.ExternalReference_SourceType IN {SaleSourceTypes} AND se.[Count] < 0 AND se.StockDate >= @from AND se.StockDate < @to
			GROUP BY se.Product_Id, se.OrganizationalUnitId, DATEFROMPARTS(YEAR(se.StockDate), MONTH(se.StockDate), 1)
			HAVING -SUM(se.[Count]) > 0 AND ABS(SUM(se.SalesAmount)) > 0
			""",
			connection) { CommandTimeout = 1800 };

		command.Parameters.AddWithValue("@from", from);
		command.Parameters.AddWithValue("@to", to);

		await using SqlDataReader reader = await command.ExecuteReaderAsync(cancellationToken);

		while (await reader.ReadAsync(cancellationToken))
		{
			// Units come back positive because sales are booked as negative counts and the query
			// negates their sum.
			double units = Double(reader, 4);

			// Every amount is divided by the units to give a price per unit; the query keeps only
			// months with units and a net amount above zero.
			rows.Add(new PriceMonth(
				reader.GetInt32(0), reader.GetInt32(1),
				reader.IsDBNull(2) ? null : reader.GetInt32(2), reader.GetDateTime(3),
				units, Double(reader, 5) / units, Double(reader, 6) / units, Double(reader, 7) / units));
		}

		return rows;
	}

	/// <summary>
	///   One estimate over all rows, and one for every group that has at least the
	/// minimum number of rows - using either the list price or the net price.
	/// </summary>
	public static IReadOnlyList<ElasticityEstimate> Estimate(
		IReadOnlyList<PriceMonth> rows, Func<PriceMonth, string> group, bool useListPrice, int minimumObservations = 300)
	{
		// The log is taken of both figures, so a zero units or zero price row would give minus
		// infinity.
		List<PriceMonth> usable = rows.Where(it => it.Units > 0 && (useListPrice ? it.ListPrice : it.NetPrice) > 0).ToList();

		List<ElasticityEstimate> result = [Fit("Alle", usable, useListPrice)];

		// The overall estimate is always fitted first; groups below the minimum are never fitted.
		result.AddRange(usable.GroupBy(group).Where(it => it.Count() >= minimumObservations).Select(it => Fit(it.Key, it.ToList(), useListPrice)));

		// Groups that came back with zero observations are left out, including the overall one.
		return result.Where(it => it.Observations > 0).ToList();
	}

	/// <summary>
	///   The level of each product in a shop and of each category in a month is
	/// removed from both the log units and the log price, and the slope of what is
	/// left is the elasticity.
	///
	///   A product with no change in its price shows nothing here, which is right:
	/// it says nothing about what a change would do.
	/// </summary>
	private static ElasticityEstimate Fit(string name, List<PriceMonth> rows, bool useListPrice)
	{
		// A change needs an other month to be measured against in the same product and
		// shop - the first row of every spell is a level, not a move.
		List<PriceMonth> priced = rows.GroupBy(it => (it.ProductId, it.OuId)).Where(it => it.Count() >= 2).SelectMany(it => it).ToList();

		// Fewer than 30 rows with a second month are reported as no estimate, with zero
		// observations, so Estimate drops them.
		if (priced.Count < 30)
		{
			return new ElasticityEstimate(name, double.NaN, double.NaN, 0, 0, 0);
		}

		double[] quantity = priced.Select(it => Math.Log(it.Units)).ToArray();
		double[] price = priced.Select(it => Math.Log(useListPrice ? it.ListPrice : it.NetPrice)).ToArray();
		(int product, int shop)[] spell = priced.Select(it => (it.ProductId, it.OuId)).ToArray();
		(int category, DateTime month)[] season = priced.Select(it => (it.CategoryId ?? 0, it.Month)).ToArray();

		// Regressing a demeaned variable on a demeaned variable is the same as
		// regressing the originals on the level effects removed - without building a
		// table with one column of indicators per shop in it.
		Demean(quantity, spell, season);
		Demean(price, spell, season);

		double products = 0, cross = 0;

		for (int i = 0; i < price.Length; i++)
		{
			products += price[i] * price[i];
			cross += price[i] * quantity[i];
		}

		// Below this threshold the demeaned prices are all close to zero and dividing by their
		// square sum would give a meaningless slope.
		if (products <= 1e-9)
		{
			// The level effects absorb all of the price variation, so there is no
			// slope left to read.
			return new ElasticityEstimate(name, double.NaN, double.NaN, priced.Count, priced.Select(it => it.ProductId).Distinct().Count(), 0);
		}

		double elasticity = cross / products, residual = 0;

		for (int i = 0; i < price.Length; i++)
		{
			residual += Math.Pow(quantity[i] - elasticity * price[i], 2);
		}

		// Every product-and-shop and every category-and-month absorbs one degree of freedom, and
		// the slope one more; with 40 rows, 10 spells and 12 seasons that leaves 17.
		int constant = spell.Select(it => it).Distinct().Count() + season.Select(it => it).Distinct().Count();
		// Clamped at 1 so a group with as many levels as rows still divides by a positive number.
		int degrees = Math.Max(1, priced.Count - constant - 1);

		// The spread of the demeaned log price; 0.05 means prices move about five percent around
		// their product-shop and category-month levels.
		double standardError = Math.Sqrt(residual / degrees / products), variation = Math.Sqrt(products / priced.Count);

		return new ElasticityEstimate(name, elasticity, standardError, priced.Count,
			priced.Select(it => it.ProductId).Distinct().Count(), variation);
	}

	/// <summary>
	///   Removes both sets of level effects without building the regression with
	/// one indicator column per level - only the slope is needed from it.
	/// </summary>
	private static void Demean<TA, TB>(double[] values, TA[] first, TB[] second)
	{
		// Subtracting one set of means disturbs the other set's, so the two are
		// subtracted in turn until the values stop moving, at most 30 times.
		for (int pass = 0; pass < 30; pass++)
		{
			// The sum of absolute means removed in one round of both sets; stopping once it falls
			// below 1e-8 per value means the group means are all near zero.
			if (Subtract(values, first) + Subtract(values, second) < 1e-8 * values.Length)
			{
				break;
			}
		}
	}

	private static double Subtract<T>(double[] values, T[] keys)
	{
		Dictionary<T, (double Sum, int N)> sums = [];

		for (int i = 0; i < values.Length; i++)
		{
			(double sum, int n) = sums.GetValueOrDefault(keys[i]);

			sums[keys[i]] = (sum + values[i], n + 1);
		}

		double moved = 0;

		for (int i = 0; i < values.Length; i++)
		{
			// Every key seen in the second loop was added in the first, so N is never zero.
			double mean = sums[keys[i]].Sum / sums[keys[i]].N;

			values[i] -= mean;
			// Shrinks towards zero as the values settle into having no mean per key.
			moved += Math.Abs(mean);
		}

		return moved;
	}

	private static double Double(SqlDataReader reader, int i) =>
		reader.IsDBNull(i) ? 0 : Convert.ToDouble(reader.GetValue(i), CultureInfo.InvariantCulture);
}

/// <summary>One product, one shop and one month: how many units went, at what net and
/// list price, and what it cost - the unit a price response is measured in is the
/// product in a shop, not the product everywhere at once.</summary>
public sealed record PriceMonth(int ProductId, int OuId, int? CategoryId, DateTime Month, double Units, double ListPrice, double NetPrice, double CostPrice);

public sealed record ElasticityEstimate(string Group, double Elasticity, double StandardError, int Observations, int Products, double PriceVariation);
