/*
 * Checks the stock list, the sell window, selling one or all materials, the 0.01 minimum and the
 * drift of prices. Stock and sell-window texts use tr-TR formats, with a dot for thousands and a
 * comma for decimals, while the money counter keeps the default format. Expected strings are
 * therefore built with the matching culture.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class StockTests : GameTest
{
	const string SellWindow = "Canvas/MaterialGraphWindow/MaterialGraphPanel/";
	static readonly CultureInfo Turkish = new CultureInfo ("tr-TR");

	static CompanyMaterials Stock (int materialId)
	{
		return Company.CMaterials.Single (m => m.MaterialID == materialId);
	}

	/// <summary>The number in a text such as "Sell All ($ 1.234,50)", read in the tr-TR format.</summary>
	static double Number (string text)
	{
		// Keeps only digits, dots and commas, so "$ 0,10" becomes "0,10" and parses as 0.1; the
		// trim removes separators left at either end.
		string digits = new string (text.Where (c => char.IsDigit (c) || c == '.' || c == ',').ToArray ()).Trim ('.', ',');
		return double.Parse (digits, NumberStyles.Number, Turkish);
	}

	[Fact]
	public void StockListShowsMaterialsFromOneHundredthWithAmountPriceAndTotal ()
	{
		Stock (3).AddMaterial (1234.5f);
		// 0.005 is below one hundredth, so material 16 gets no row and the list holds only
		// material 3.
		Stock (16).AddMaterial (0.005f);
		Tap ("StockTab");
		Assert.True (Shown ("Material_3"));
		Assert.False (Shown ("Material_16"));
		Assert.Single (Scene.Texts (), t => t.path.Contains ("StockContent") && t.path.EndsWith ("/Name"));
		Assert.StartsWith ("1.234,5", Text ("Material_3/Amount"));
		Assert.Equal (Stock (3).MaterialPrice, Number (Text ("Material_3/Price")), 0.001);
		double total = Company.CMaterials.Sum (m => m.MaterialCount * m.MaterialPrice);
		Assert.StartsWith ("Sell All", Text ("TotalSellPrice"));
		// The tolerance is 0.05 per unit held, about 61.7 for 1234.5 units, which covers a price
		// drift of up to 0.05 per unit.
		Assert.Equal (total, Number (Text ("TotalSellPrice")), 0.05 * 1234.5);

		Stock (3).AddMaterial (1000f);
		// The total refreshes within a second of a stock change.
		Wait (1);
		Assert.Equal (Company.CMaterials.Sum (m => m.MaterialCount * m.MaterialPrice), Number (Text ("TotalSellPrice")), 0.05 * 2234.5);
	}

	[Fact]
	public void SellingOneMaterialPaysCountTimesPriceAndEmptiesIt ()
	{
		Stock (3).AddMaterial (12.5f);
		Tap ("StockTab");
		Tap ("Material_3");
		// 12.5 units of coal show as 12,50, with price bounds of 0.10 to 1.00 and the current
		// price in tr-TR format.
		Assert.Equal ("12,50 x Coal", Text (SellWindow + "MaterialName"));
		Assert.Equal ("Required Mine  Level 1", Text (SellWindow + "NeedBuildingLevel"));
		Assert.Equal ("$ 0,10", Text (SellWindow + "MinPrice"));
		Assert.Equal ("$ 1,00", Text (SellWindow + "MaxPrice"));
		Assert.Equal ("$ " + Stock (3).MaterialPrice.ToString ("N2", Turkish), Text (SellWindow + "CurrentPrice"));
		float pay = 12.5f * Stock (3).MaterialPrice;
		Assert.Contains ("$ " + pay.ToString ("N2", Turkish), Text (SellWindow + "Sell/TotalPrice"));
		Tap ("Sell");
		// The payout reaches the money counter in the default format, and the stock is zeroed both
		// in memory and in the table.
		Assert.Equal ((50000f + pay).ToString ("N2"), Text ("Money"));
		Assert.Equal (0f, Stock (3).MaterialCount);
		Assert.Equal (0.0, Rows ("SELECT MaterialCount FROM CompanyMaterials WHERE MaterialID=3") [0] ["MaterialCount"]);
		Assert.False (Shown ("MaterialGraphPanel"));

		// Reopened with empty stock, the window has a disabled sell button, and a tap on it leaves
		// the window open.
		Tap ("Material_3");
		Assert.False (Scene.Find ("Sell").GetComponent<UnityEngine.UI.Button> ().IsInteractable ());
		Tap ("Sell");
		Assert.True (Shown ("MaterialGraphPanel"));
	}

	[Fact]
	public void ATilesMaterialOpensItsSellWindow ()
	{
		Tap ("Resume");
		Tap ("MapItem_D9");
		Tap ("ExploreSea");
		Tap ("ConfirmOK");
		// The second bar on the explored sea tile D9 holds a material with no stock, shown as
		// 0,00.
		string name = Text ("MaterialBar(Clone)[1]/Name");
		Tap ("MaterialBar(Clone)[1]");
		Assert.Equal ("0,00 x " + name, Text (SellWindow + "MaterialName"));
		Assert.StartsWith ("Required Oil Platform or Oil Well", Text (SellWindow + "NeedBuildingLevel"));
	}

	[Fact]
	public void SellAllSellsEveryStockAtItsPrice ()
	{
		Stock (1).AddMaterial (100f);
		Stock (23).AddMaterial (40f);
		Stock (24).AddMaterial (2f);
		// Sell All pays count times price for each stock, here 100, 40 and 2 units, and zeroes
		// every count.
		float pay = 100f * Stock (1).MaterialPrice + 40f * Stock (23).MaterialPrice + 2f * Stock (24).MaterialPrice;
		Tap ("StockTab");
		Tap ("SellAll");
		Assert.Equal (50000f + pay, Company.CompanyMoney, 0.01);
		Assert.All (Company.CMaterials, m => Assert.Equal (0f, m.MaterialCount));
	}

	[Fact]
	public void StockBelowOneHundredthIsNotSold ()
	{
		Stock (3).AddMaterial (0.005f);
		// Neither the single sale nor Sell All moves the 0.005, and money stays at 50,000.
		Company.SellMaterial (Stock (3));
		Company.SellAllMaterials ();
		Assert.Equal (0.005f, Stock (3).MaterialCount);
		Assert.Equal ("50,000.00", Text ("Money"));
		Stock (3).AddMaterial (0.005f);
		Tap ("StockTab");
		Tap ("Material_3");
		Assert.False (Scene.Find ("Sell").GetComponent<UnityEngine.UI.Button> ().IsInteractable ());
	}

	[Fact]
	public void PricesDriftByAtMostFiveCentsWithinTheirBoundsAndTheOpenWindowFollows ()
	{
		Stock (3).AddMaterial (10f);
		Tap ("StockTab");
		Tap ("Material_3");
		// Material 24 is pinned at its maximum, so the first drift must move it down.
		Stock (24).MaterialPrice = Stock (24).MaxPrice;
		float[] last = Company.CMaterials.Select (m => m.MaterialPrice).ToArray ();
		int drifts = 0;
		// 280 frames at 1/14 second cover 20 seconds. Every price must stay within its bounds and
		// move at most 0.05 per frame, with a little slack for float error.
		for (int frame = 0; frame < 20 * 14; frame++) {
			Wait (1.0 / 14);
			float[] now = Company.CMaterials.Select (m => m.MaterialPrice).ToArray ();
			if (!now.SequenceEqual (last) && ++drifts == 1)
				Assert.True (Stock (24).MaterialPrice < Stock (24).MaxPrice);
			Assert.All (Company.CMaterials.Select ((m, i) => (m, i)), p => {
				Assert.InRange (p.m.MaterialPrice, p.m.MinPrice, p.m.MaxPrice);
				Assert.InRange (p.m.MaterialPrice - last [p.i], -0.0501f, 0.0501f);
			});
			last = now;
		}
		// Five to nine drifts occur in the 20 seconds; the final price is saved to its Materials
		// row and shown in the open window.
		Assert.InRange (drifts, 5, 9);
		Assert.Equal (Stock (24).MaterialPrice, (double)Rows ("SELECT MaterialPrice FROM Materials WHERE MaterialID=24") [0] ["MaterialPrice"], 0.0001);
		Assert.Equal ("$ " + Stock (3).MaterialPrice.ToString ("N2", Turkish), Text (SellWindow + "CurrentPrice"));
	}
}
