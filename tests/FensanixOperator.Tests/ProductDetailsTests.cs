/*
 * Stopping a job or booking hours leads to serial and batch numbers for the produced product and
 * to the by-products screen. These tests enter them, then check the screen dumps and what is
 * posted and stored on the stub server. The helpers set up the data: AddSerialAndBatchByProducts
 * adds a serial and a batch by-product to operation 101-2 before a session, and Numbers turns a
 * posted product's numbers into comparable strings. Rows are checked against completed and total
 * quantities, and Next fails with a quantity error while they differ. A mismatch message can
 * instead accept the entered numbers as the produced quantity.
 */
using BradeRex;
using StubServer;
using Xunit;

using static FensanixOperator.Tests.Terminal;

namespace FensanixOperator.Tests
{
	// Serial (J11) and batch (J12) numbers of the produced product and the by-products (J13), reached through Stop Job or Book Hours.
	public class ProductDetailsTests
	{

		/// <summary>
		/// Each entry is "number:quantity" with up to two decimals and no trailing zeros, so 1
		/// gives "SN-2:1" and 0.3 gives "D-1:0.3".
		/// </summary>
		static List<string> Numbers(JobProduct p) => p.SerialBatchNumbers.Select(r => r.SerialBatchNumber + ":" + r.Quantity.ToString("0.##")).ToList();

		// Operation 101-2 gets a serial (B-CORE) and a batch (B-DUST) by-product beside B-SCRAP.
		static void AddSerialAndBatchByProducts(Store store)
		{
			// B-CORE is a serial item counted in pieces and B-DUST a batch item counted in kg,
			// both stored in warehouse 01.
			store.Data.Items.Add(new Item { Code = "B-CORE", Name = "Core", IsSerial = true, UoM = "pcs", DefaultWarehouseCode = "01" });
			store.Data.Items.Add(new Item { Code = "B-DUST", Name = "Dust", IsBatch = true, UoM = "kg", DefaultWarehouseCode = "01" });
			// The planned quantities appear as "0 of 1 pcs" and "0 of 0.2 kg" when one piece is
			// stopped.
			store.Data.Operations.Single(o => o.ID == "101-2").ByProducts.AddRange(new[] {
				new JobProduct { ProductCode = "B-CORE", PlannedQuantity = 1 }, new JobProduct { ProductCode = "B-DUST", PlannedQuantity = 0.2m } });
		}

		[Fact]
		public void ProductSerialNumbersArePostedWithTheJob()
		{
			using var t = new Terminal();
			// Stopping 2 pieces opens the serial screen at 0 of 2. Delete with no serial picked is
			// refused. After SN-1, SN-9, SN-2, a repeated SN-9 and a Delete, the list holds SN-1
			// and SN-2. Deleting row 0 leaves only SN-2, so Next fails. Adding SN-3 restores 2 and
			// leads to the by-products screen.
			string output = t.Run(t.Stop("101-2", "MC-PRESS-1", 2).Concat(new[] { "screen", "click ButtonDelete", "type TextSerial SN-1", "type TextSerial SN-9",
				"type TextSerial SN-2", "type TextSerial SN-9", "click ButtonDelete", "screen", "item ListSerials 0", "click ButtonDelete",
				"click ButtonNext", "screen", "type TextSerial SN-3", "click ButtonNext", "screen",
				"type TextProduct B-SCRAP", "type TextQuantity 0.4", "click ButtonUpdate", "click ButtonBack", "click ButtonNext", "click ButtonNext" }).Concat(Book).ToArray());
			Assert.Contains("ProductSerialNumbersScreen \"Product serial numbers\"", output);
			Assert.Contains("TextCompletedQty TextView \"0 pcs\"\nTextCompletedTotalQty TextView \"2 pcs\"", output);
			Assert.Contains("  [0] SN-1\n  [1] SN-2\nTextCompletedQty TextView \"2 pcs\"", output);
			Assert.Contains("toast: You should pick a serial number first.", output);
			Assert.Contains("toast: Serial/batch quantity error for P-100.", output);
			// B-SCRAP is neither a serial nor a batch item, so its quantity needs no numbers and
			// raises no error.
			Assert.DoesNotContain("Serial/batch quantity error for B-SCRAP.", output);
			Assert.Contains("  [0] SN-2\nTextCompletedQty TextView \"1 pcs\"", Last(output, "toast: Serial/batch"));
			Assert.Contains("ByProductsScreen \"By-products\"", output);
			Assert.Contains("toast: Booking has been modified.", output);
			var posted = t.Server.Store.Postings.Last().MainProduct;
			Assert.Equal(2, posted.CompletedQuantity);
			Assert.Equal(new[] { "SN-2:1", "SN-3:1" }, Numbers(posted));
			// Only SN-2 and SN-3 exist on the server afterwards; the deleted SN-1 and SN-9 were
			// never created.
			Assert.Equal(new[] { "SN-2", "SN-3" }, t.Server.Store.Data.Serials.Where(s => s.Item == "P-100" && s.Warehouse == "01" && s.Number.StartsWith("SN")).Select(s => s.Number));
		}

		[Fact]
		public void ProductBatchNumbersArePostedWithTheJob()
		{
			using var t = new Terminal();
			// Adding to LOT-A twice sums 20 + 10 = 30. LOT-B at 15 makes 45 of 50, so Next fails.
			// Updating LOT-B replaces 15 with 20, which reaches 50, and Next moves on.
			string output = t.Run(t.Stop("102-0", "MC-MIXER-1", 50).Concat(new[] { "type TextBatch LOT-A", "type TextBatchQuantity 20", "click ButtonAdd",
				"type TextBatchQuantity 10", "click ButtonAdd", "type TextBatch LOT-B", "type TextBatchQuantity 15", "click ButtonAdd", "screen", "click ButtonNext",
				"type TextBatch LOT-B", "type TextBatchQuantity 20", "click ButtonUpdate", "screen", "click ButtonNext", "screen" }).Concat(Book).ToArray());
			Assert.Contains("  [0] LOT-A | 30\n  [1] LOT-B | 15\nTextCompletedQty TextView \"45 l\"\nTextCompletedTotalQty TextView \"50 l\"", output);
			Assert.Contains("toast: Serial/batch quantity error for P-200.", output);
			Assert.Contains("  [0] LOT-A | 30\n  [1] LOT-B | 20\nTextCompletedQty TextView \"50 l\"", output);
			Assert.Contains("MaterialsScreen", Last(output, "ProductBatchNumbersScreen"));
			Assert.Contains("toast: Booking has been modified.", output);
			Assert.Equal(new[] { "LOT-A:30", "LOT-B:20" }, Numbers(t.Server.Store.Postings.Last().MainProduct));
			// The posted batches are also created in the server's batch table with the same
			// quantities.
			Assert.Equal(new[] { "LOT-A:30", "LOT-B:20" }, t.Server.Store.Data.Batches.Where(b => b.Item == "P-200" && b.Warehouse == "01" && b.Number.StartsWith("LOT"))
				.Select(b => b.Number + ":" + b.Quantity.ToString("0.##")));
		}

		[Fact]
		public void ByProductsAreEditedWithTheirSerialAndBatchNumbersAndPosted()
		{
			using var t = new Terminal();
			AddSerialAndBatchByProducts(t.Server.Store);
			// B-SCRAP gets 0.4 + 0.1 = 0.5 kg. Row 2 (B-DUST) is updated to 0.3, which opens its
			// batch screen with a total of 0.3, and D-1 fills it. Row 1 (B-CORE) gets serials C-1
			// and C-2 through the serial/batch button. Next then raises the mismatch message, and
			// Button1 accepts it.
			string output = t.Run(t.Stop("101-2", "MC-PRESS-1", 1).Concat(new[] { "type TextSerial SN-1", "click ButtonNext", "screen",
				"type TextProduct B-SCRAP", "type TextQuantity 0.4", "click ButtonAdd", "type TextQuantity 0.1", "click ButtonAdd",
				"item ListByProducts 2", "type TextQuantity 0.3", "click ButtonUpdate", "screen", "type TextBatch D-1", "type TextBatchQuantity 0.3", "click ButtonAdd", "click ButtonNext",
				"item ListByProducts 1", "click ButtonSerialBatch", "type TextSerial C-1", "type TextSerial C-2", "click ButtonNext", "click Button1", "screen", "click ButtonNext" })
				.Concat(Book).ToArray());
			Assert.Contains("  [0] B-SCRAP | Steel Scrap | 0 of 0.1 kg\n  [1] B-CORE | Core | 0 of 1 pcs\n  [2] B-DUST | Dust | 0 of 0.2 kg", output);
			Assert.Contains("TextCompletedQty TextView \"0 kg\"\nTextCompletedTotalQty TextView \"0.3 kg\"", Last(output, "ProductBatchNumbersScreen"));
			Assert.Contains("message: The serial/batch number quantity does not match for Core.", output);
			// Accepting the mismatch sets B-CORE to the two entered serials, well over its planned
			// 1.
			Assert.Contains("  [0] B-SCRAP | Steel Scrap | 0.5 of 0.1 kg\n  [1] B-CORE | Core | 2 of 1 pcs\n  [2] B-DUST | Dust | 0.3 of 0.2 kg", Last(output, "ByProductsScreen"));
			Assert.Contains("toast: Booking has been modified.", output);
			var posted = t.Server.Store.Postings.Last();
			Assert.Equal(new[] { "SN-1:1" }, Numbers(posted.MainProduct));
			// The order follows the by-product list: scrap, core, dust.
			Assert.Equal(new[] { 0.5m, 2, 0.3m }, posted.ByProducts.Select(p => p.CompletedQuantity));
			Assert.Equal(new[] { "C-1:1", "C-2:1" }, Numbers(posted.ByProducts[1]));
			Assert.Equal(new[] { "D-1:0.3" }, Numbers(posted.ByProducts[2]));
			var data = t.Server.Store.Data;
			Assert.Equal(0.5m, data.Stock.Single(s => s.Item == "B-SCRAP" && s.Warehouse == "01").Quantity);
			Assert.Equal(new[] { "C-1", "C-2" }, data.Serials.Where(s => s.Item == "B-CORE").Select(s => s.Number));
			Assert.Equal(0.3m, data.Batches.Single(b => b.Item == "B-DUST" && b.Number == "D-1").Quantity);
		}

		[Fact]
		public void ByProductsRefuseNoSelectionUnknownProductsAndNegativeQuantitiesAndRespectTheSkipSetting()
		{
			using var t = new Terminal();
			AddSerialAndBatchByProducts(t.Server.Store);
			t.Server.Store.Data.Configuration.SkipProductSerialBatchQuantitiesScreen = true;
			// Update and the serial/batch button are pressed with no product, XX is typed, and the
			// serial/batch button is pressed on plain B-SCRAP. Then B-SCRAP gets 2 and -3, and
			// B-CORE gets 1. Finally the serial/batch button is pressed on B-CORE.
			string output = t.Run(t.Stop("101-2", "MC-PRESS-1", 1).Concat(new[] { "click ButtonUpdate", "click ButtonSerialBatch", "type TextProduct XX",
				"type TextProduct B-SCRAP", "click ButtonSerialBatch", "type TextQuantity 2", "click ButtonAdd", "type TextQuantity -3", "click ButtonAdd", "type TextProduct B-CORE", "type TextQuantity 1", "click ButtonAdd", "screen",
				"type TextProduct B-CORE", "click ButtonSerialBatch", "screen" }).ToArray());
			// The skip setting keeps the serial screen from opening on a quantity; the button still opens it.
			Assert.DoesNotContain("SerialNumbersScreen", output.Substring(0, output.LastIndexOf("ByProductsScreen")));
			Assert.Contains("ProductSerialNumbersScreen", Last(output, "ByProductsScreen"));
			// Split counts occurrences; the two come from Update and the serial/batch button
			// pressed before any product.
			Assert.Equal(2, output.Split("toast: Please select a product first.").Length - 1);
			Assert.Contains("toast: Invalid product code: XX", output);
			Assert.Contains("toast: This product is not a serial neither a batch item.", output);
			// The last by-products dump shows B-SCRAP at 0 and B-CORE at 1 without its serial
			// screen having opened.
			Assert.Contains("[0] B-SCRAP | Steel Scrap | 0 of 0.1 kg\n  [1] B-CORE | Core | 1 of 1 pcs", Last(output, "ByProductsScreen"));
		}

		[Fact]
		public void MismatchQuestionTakesTheEnteredNumbersAsTheProducedQuantity()
		{
			using var t = new Terminal();
			// Simple work time mode is configured in its own run; the following session restarts
			// with Again and books hours instead of stopping.
			t.Run(t.Configure("click CheckSimpleWorkTimeMode"));
			// The session books hours from 8:00 to 10:30 on 101-2. Serials Z-1 and Z-2 against a
			// total of 0 raise the mismatch message twice: Button2 declines the first, and Button1
			// accepts the second. The session then books 102-0 with LOT-Q at 20 + 5.5, removes
			// LOT-R, accepts the mismatch and books again.
			string output = t.Run(Again.Concat(new[] { "type TextResource 101-2", "type TextAsset MC-PRESS-1", "click ButtonBookHours", "wait 1" })
				.Concat(WorkTimeAndTimeoutTests.Time("SelectorTimeFrom", "8:00")).Concat(WorkTimeAndTimeoutTests.Time("SelectorTimeTo", "10:30")).Concat(new[] { "click ButtonNext",
				"type TextSerial Z-1", "type TextSerial Z-2", "click ButtonNext", "click Button2", "screen", "click ButtonNext", "click Button1", "screen",
				"click ButtonNext", "click ButtonNext", "wait 1", "click ButtonBook", "wait 1",
				"type TextResource 102-0", "type TextAsset MC-MIXER-1", "click ButtonBookHours", "wait 1", "click ButtonNext", "click ButtonAdd",
				"type TextBatch LOT-Q", "type TextBatchQuantity 20", "click ButtonAdd", "type TextBatchQuantity 5.5", "click ButtonAdd",
				"type TextBatch LOT-R", "type TextBatchQuantity -1", "click ButtonUpdate", "screen", "click ButtonDelete", "click ButtonNext", "click Button1", "screen" }).Concat(Book).ToArray());
			// In this mode the total starts at 0 pcs, so two serials always mismatch.
			Assert.Contains("TextCompletedQty TextView \"2 pcs\"\nTextCompletedTotalQty TextView \"0 pcs\"", output);
			Assert.Equal(2, output.Split("message: The serial/batch number quantity does not match for Gear Housing.").Length - 1);
			Assert.Contains("[0] B-SCRAP | Steel Scrap | 0 of 0.2 kg", output);
			Assert.Contains("toast: You should pick a batch number first.", output);
			// Updating LOT-R with -1 leaves it at 0; the later Delete removes it, so only LOT-Q is
			// posted.
			Assert.Contains("  [0] LOT-Q | 25.5\n  [1] LOT-R | 0\nTextCompletedQty TextView \"25.5 l\"\nTextCompletedTotalQty TextView \"0 l\"", output);
			Assert.Contains("message: The serial/batch number quantity does not match for Hydraulic Oil Mix.", output);
			Assert.Contains("M-RESIN | Epoxy Resin | 0 of 20.4 kg", Last(output, "MaterialsScreen"));
			var postings = t.Server.Store.Postings;
			// One posting per Book Hours: the first for 101-2, the second for 102-0.
			Assert.Equal(2, postings.Count);
			Assert.Equal(new[] { "Z-1:1", "Z-2:1" }, Numbers(postings[0].MainProduct));
			Assert.Equal(2, postings[0].MainProduct.CompletedQuantity);
			// 10:30 is compared as 10.5 hours, and the date is taken as today.
			Assert.Equal((DateTime.Today, TimeSpan.FromHours(8), TimeSpan.FromHours(10.5)), (postings[0].DateFrom, postings[0].TimeFrom, postings[0].TimeTo));
			Assert.Equal(new[] { "LOT-Q:25.5" }, Numbers(postings[1].MainProduct));
			// The accepted batch total of 25.5 becomes the completed quantity.
			Assert.Equal(25.5m, postings[1].MainProduct.CompletedQuantity);
		}
	}
}
