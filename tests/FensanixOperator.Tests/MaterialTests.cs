/*
 * After a job is stopped, these tests check the materials screen, the material picker and the
 * serial and batch pickers it opens. ToMaterials turns the product details screen off in the
 * server configuration and returns Stop's commands, so Next after stopping lands on Materials.
 * Each session appends its own commands, and where it appends Book, the booking is posted.
 * Materials rows read "code | name | booked of planned unit | Warehouse". Assertions compare these
 * rows with the stub's postings, stock, serials and batches. Two tests run a second session on the
 * same terminal with first set to false, and that session sees what the first one consumed.
 */
using StubServer;
using Xunit;

using static FensanixOperator.Tests.Terminal;

namespace FensanixOperator.Tests
{
	// Consumed materials (J14), the material picker (J15) and the material serial and batch pickers (J16, J17).
	public class MaterialTests
	{
		// Stop the operation with the product details skipped: Next goes on to Materials.
		static string[] ToMaterials(Terminal t, string operation, string asset, int productQty, bool first = true)
		{
			// The flag is set on the shared store data before Run, so it is already in effect when
			// the stop commands run.
			t.Server.Store.Data.Configuration.SkipProductSerialBatchQuantitiesScreen = true;
			return t.Stop(operation, asset, productQty, first);
		}

		/// <summary>
		/// Single throws unless exactly one stock row matches the item and warehouse.
		/// </summary>
		static decimal Stock(Store s, string item, string warehouse) => s.Data.Stock.Single(x => x.Item == item && x.Warehouse == warehouse).Quantity;

		[Fact]
		public void MaterialsShowPlannedAndBookedQuantitiesAndPostThem()
		{
			using var t = new Terminal();
			// Row 1 is M-SCREW. Adding 10 and then 5 sums to 15 of 16. Update then replaces the
			// quantity with 12, so 12 is posted and stock in 02 drops from the 5000 shown by the
			// picker test to 4988. M-BEARING is posted with 0.
			string output = t.Run(ToMaterials(t, "101-1", null, 2).Concat(new[] { "screen", "item ListMaterials 1", "type TextQuantity 10", "click ButtonAdd",
				"type TextQuantity 5", "click ButtonAdd", "screen", "type TextQuantity 12", "click ButtonUpdate", "screen" }).Concat(Book).ToArray());
			Assert.Contains("MaterialsScreen \"Materials\"", output);
			Assert.Contains("TextProductionOrder TextView \"#5,001 P-100 (Gear Housing)\"", output);
			Assert.Contains("[0] M-BEARING | Ball Bearing 6204 | 0 of 4 pcs | Warehouse: 02", output);
			Assert.Contains("[1] M-SCREW | Screw M6x20 | 0 of 16 pcs | Warehouse: 02", output);
			Assert.Contains("M-SCREW | Screw M6x20 | 15 of 16 pcs", output);
			Assert.Contains("M-SCREW | Screw M6x20 | 12 of 16 pcs", Last(output, "MaterialsScreen"));
			Assert.Contains("toast: Booking has been modified.", output);
			var posted = t.Server.Store.Postings.Last();
			Assert.Equal(12, posted.Materials.Single(m => m.ItemCode == "M-SCREW").Quantity);
			Assert.Equal(0, posted.Materials.Single(m => m.ItemCode == "M-BEARING").Quantity);
			Assert.Equal(4988, Stock(t.Server.Store, "M-SCREW", "02"));
		}

		[Fact]
		public void MaterialsRefuseWhatTheyCannotBook()
		{
			using var t = new Terminal();
			// Add, Update and the serial/batch button are pressed first with no material selected.
			// Next come an unknown item code, a plain add of 5, an add of -8 and the serial/batch
			// button on M-SCREW. Last, the bearing gets quantity 1, opening its serial picker;
			// leaving that picker unfilled makes Next fail.
			string output = t.Run(ToMaterials(t, "101-1", null, 2).Concat(new[] { "click ButtonAdd", "click ButtonUpdate", "click ButtonSerialBatch",
				"type TextItem M-NONE", "item ListMaterials 1", "type TextQuantity 5", "click ButtonAdd", "screen", "type TextQuantity -8", "click ButtonAdd",
				"click ButtonSerialBatch", "screen",
				"item ListMaterials 0", "type TextQuantity 1", "click ButtonUpdate", "screen", "back", "click ButtonNext", "screen" }).ToArray());
			// Split gives one part more than there are occurrences, so 3 matches the three presses
			// made without a selection.
			Assert.Equal(3, output.Split("toast: Please select a material first.").Length - 1);
			Assert.Contains("toast: Invalid item code: M-NONE", output);
			Assert.Contains("M-SCREW | Screw M6x20 | 5 of 16 pcs", output);
			// The materials dump that Last returns shows M-SCREW at 0 after the negative add.
			Assert.Contains("M-SCREW | Screw M6x20 | 0 of 16 pcs", Last(output, "MaterialsScreen"));
			Assert.Contains("toast: This material is not a serial neither a batch item.", output);
			Assert.Contains("MaterialSerialNumberPickerScreen", output);
			Assert.Contains("toast: Serial/batch quantity error for M-BEARING.", output);
			// A materials dump comes after the last serial picker dump, so Back returned to
			// Materials and the failed Next stayed there.
			Assert.True(output.LastIndexOf("MaterialsScreen") > output.LastIndexOf("MaterialSerialNumberPickerScreen"));
			// No posting carries a positive material quantity; this session never runs Book.
			Assert.DoesNotContain(t.Server.Store.Postings, p => p.Materials != null && p.Materials.Any(m => m.Quantity > 0));
		}

		[Fact]
		public void SettingsForbidNewMaterialsAndSkipSerialPicking()
		{
			using var t = new Terminal();
			// With new materials forbidden, picking or typing an item code is refused and the list
			// keeps only the planned rows.
			t.Server.Store.Data.Configuration.CanInsertNewMaterialsIntoPOs = false;
			// With serial picking skipped, a quantity update on a serial item opens no picker and
			// no serial/batch button is shown.
			t.Server.Store.Data.Configuration.SkipMaterialSerialBatchQuantitiesScreen = true;
			string output = t.Run(ToMaterials(t, "101-1", null, 2).Concat(new[] { "pick TextItem", "type TextItem M-STEEL", "item ListMaterials 0",
				"type TextQuantity 2", "click ButtonUpdate", "screen" }).Concat(Book).ToArray());
			Assert.Contains("toast: Insert new material not allowed.", output);
			Assert.DoesNotContain("MaterialPickerScreen", output);
			Assert.DoesNotContain("SerialNumberPickerScreen", output);
			Assert.DoesNotContain("ButtonSerialBatch", output);
			Assert.DoesNotContain("M-STEEL |", output);
			Assert.Contains("M-BEARING | Ball Bearing 6204 | 2 of 4 pcs", output);
			Assert.Contains("toast: Booking has been modified.", output);
			// The test counts the bearing serials left available in warehouse 02 after 2 bearings
			// were booked without picking.
			Assert.Equal(4, t.Server.Store.Data.Serials.Count(s => s.Item == "M-BEARING" && s.Warehouse == "02" && s.Available));
		}

		[Fact]
		public void MaterialPickerAddsAnItemOfTheChosenWarehouse()
		{
			using var t = new Terminal();
			// A warehouse of 09 is refused, and the warehouse list then fills 01 from row 0.
			// M-STEEL from row 2 of the picker becomes Materials row 2. With warehouse 02, row 3
			// (M-SCREW) is already in the list. Emptying the warehouse field blocks row 2. Back
			// returns, and M-STEEL gets 3.
			string output = t.Run(ToMaterials(t, "101-1", null, 2).Concat(new[] { "pick TextItem", "type TextWarehouse 09", "pick TextWarehouse", "screen",
				"item ListItems 0", "screen", "item ListMaterials 2", "screen", "pick TextItem", "type TextWarehouse 02", "screen", "item ListMaterials 3",
				"type TextWarehouse", "item ListMaterials 2", "back", "item ListMaterials 2", "type TextQuantity 3", "click ButtonUpdate" }).Concat(Book).ToArray());
			Assert.Contains("MaterialPickerScreen \"Item picker\"", output);
			// An emptied warehouse field takes no item from the list still shown.
			Assert.Equal(2, output.Split("toast: Please select a valid warehouse first.").Length - 1);
			Assert.Contains("[1] 02 | Production Warehouse", output);
			Assert.Contains("[2] M-STEEL | Steel Sheet 2mm | 500 kg", output);
			Assert.Contains("[2] M-STEEL | Steel Sheet 2mm | 0 of 0 kg | Warehouse: 01", output);
			Assert.Contains("[3] M-SCREW | Screw M6x20 | 5000 pcs", output);
			Assert.Contains("toast: Item is already added.", output);
			// M-RESIN is absent, so the row tapped with the emptied warehouse was not added.
			Assert.DoesNotContain(t.Server.Store.Postings.Last().Materials, m => m.ItemCode == "M-RESIN");
			var steel = t.Server.Store.Postings.Last().Materials.Single(m => m.ItemCode == "M-STEEL");
			// IsNew marks a material that was added to the order rather than planned on it.
			Assert.True(steel.IsNew);
			Assert.Equal(3, steel.Quantity);
			// 500 kg shown in the picker minus the 3 kg posted leaves 497.
			Assert.Equal(497, Stock(t.Server.Store, "M-STEEL", "01"));
			// The added material is also written into the operation's material list on the server.
			Assert.Contains(t.Server.Store.Data.Operations.Single(o => o.ID == "101-1").Materials, m => m.ItemCode == "M-STEEL");
		}

		[Fact]
		public void SerialPickerTakesAvailableSerialsOfTheWarehouse()
		{
			using var t = new Terminal();
			// Updating the bearing to 2 opens its serial picker. BRG-0101 is unknown, and three
			// known serials make 3 pcs, so Next fails. Typing brg-0003 in lower case and pressing
			// Delete removes BRG-0003, which shows serials are matched regardless of case. Next
			// then goes back with 2.
			string output = t.Run(ToMaterials(t, "101-1", null, 2).Concat(new[] { "item ListMaterials 0", "type TextQuantity 2", "click ButtonUpdate",
				"type TextSerial BRG-0101", "type TextSerial BRG-0001", "type TextSerial BRG-0003", "type TextSerial BRG-0002", "screen", "click ButtonNext",
				"type TextSerial brg-0003", "click ButtonDelete", "screen", "click ButtonNext", "screen" }).Concat(Book).ToArray());
			Assert.Contains("MaterialSerialNumberPickerScreen \"Material serial number picker\"", output);
			Assert.Contains("TextItem TextView \"M-BEARING (Ball Bearing 6204)\"", output);
			Assert.Contains("toast: No serial number found for number BRG-0101.", output);
			Assert.Contains("[2] BRG-0002 | 02", output);
			Assert.Contains("TextCompletedQty TextView \"3 pcs\"", output);
			Assert.Contains("toast: Serial/batch quantity error for M-BEARING.", output);
			string afterDelete = Last(output, "MaterialSerialNumberPickerScreen");
			Assert.Contains("[1] BRG-0002 | 02", afterDelete);
			Assert.DoesNotContain("BRG-0003", afterDelete);
			Assert.Contains("M-BEARING | Ball Bearing 6204 | 2 of 4 pcs", Last(output, "MaterialsScreen"));
			var bearing = t.Server.Store.Postings.Last().Materials.Single(m => m.ItemCode == "M-BEARING");
			Assert.Equal(new[] { "BRG-0001", "BRG-0002" }, bearing.SerialBatchNumbers.Select(s => s.SerialBatchNumber).OrderBy(s => s));
			// Only BRG-0001 and BRG-0002 were posted, so the other four bearing serials in 02 stay
			// available.
			Assert.Equal(new[] { "BRG-0003", "BRG-0004", "BRG-0005", "BRG-0006" }, t.Server.Store.Data.Serials.Where(s => s.Item == "M-BEARING" && s.Warehouse == "02" && s.Available).Select(s => s.Number));

			// The second stop on the same terminal finds BRG-0001 already consumed. The second
			// Delete has nothing selected. One picked serial leaves the bearing at 1 of 4.
			output = t.Run(ToMaterials(t, "101-1", null, 2, false).Concat(new[] { "item ListMaterials 0", "click ButtonSerialBatch",
				"type TextSerial BRG-0001", "type TextSerial BRG-0004", "click ButtonDelete", "click ButtonDelete", "type TextSerial BRG-0005", "click ButtonNext", "screen" }).ToArray());
			Assert.Contains("toast: No serial number found for number BRG-0001.", output);
			Assert.Contains("toast: You should pick a serial number first.", output);
			Assert.Contains("M-BEARING | Ball Bearing 6204 | 1 of 4 pcs", Last(output, "MaterialsScreen"));
		}

		[Fact]
		public void BatchPickerTakesUpToTheAvailableQuantities()
		{
			using var t = new Terminal();
			// The resin quantity is set to 70 kg. Add with no batch is refused, RES-2403 is
			// unknown, and 50 of RES-2401 is refused because only 40 is available; 40 is accepted.
			// RES-2402 gets 20, which makes 60 of 70, so Next fails. Adding 10 more to RES-2402
			// reaches 70, and Next succeeds.
			string output = t.Run(ToMaterials(t, "102-0", "MC-MIXER-1", 5).Concat(new[] { "item ListMaterials 0", "type TextQuantity 70", "click ButtonUpdate", "screen",
				"click ButtonAdd", "type TextBatch RES-2403", "type TextBatch RES-2401", "type TextBatchQuantity 50", "click ButtonAdd", "type TextBatchQuantity 40",
				"click ButtonAdd", "type TextBatch RES-2402", "type TextBatchQuantity 20", "click ButtonUpdate", "screen", "click ButtonNext",
				"type TextBatchQuantity 10", "click ButtonAdd", "click ButtonNext", "screen" }).Concat(Book).ToArray());
			Assert.Contains("MaterialBatchNumberPickerScreen \"Material batch number picker\"", output);
			// Batch rows read number, booked quantity, warehouse and available quantity.
			Assert.Contains("[0] RES-2401 | 0.0 | 02 | 40.0", output);
			Assert.Contains("[1] RES-2402 | 0.0 | 02 | 60.0", output);
			Assert.DoesNotContain("RES-2403 |", output);
			Assert.Contains("toast: You should pick a batch number first.", output);
			Assert.Contains("toast: No batch number found for number RES-2403.", output);
			Assert.Contains("toast: Quantity must be non negative and not greater than available quantity.", output);
			Assert.Contains("[1] RES-2402 | 20 | 02 | 60.0", output);
			Assert.Contains("TextCompletedQty TextView \"60 kg\"", output);
			Assert.Contains("toast: Serial/batch quantity error for M-RESIN.", output);
			Assert.Contains("M-RESIN | Epoxy Resin | 70 of 4 kg | Warehouse: 02", Last(output, "MaterialsScreen"));
			var resin = t.Server.Store.Postings.Last().Materials.Single(m => m.ItemCode == "M-RESIN");
			// The posted batches are 40 of RES-2401 and 20 + 10 = 30 of RES-2402, which together
			// match the 70 kg booked.
			Assert.Equal(new[] { "RES-2401:40", "RES-2402:30" }, resin.SerialBatchNumbers.Select(b => b.SerialBatchNumber + ":" + (int)b.Quantity).OrderBy(b => b));

			output = t.Run(ToMaterials(t, "102-0", "MC-MIXER-1", 5, false).Concat(new[] { "item ListMaterials 0",
				"click ButtonSerialBatch", "screen", "type TextBatch RES-2402", "type TextBatchQuantity 12", "click ButtonAdd", "click ButtonNext", "screen" }).ToArray());
			// The first posting took 30 of the 60 available in RES-2402, leaving 30. RES-2401 lost
			// all 40 and is no longer offered.
			Assert.Contains("[0] RES-2402 | 0.0 | 02 | 30.0", output);
			Assert.DoesNotContain("RES-2401 |", output);
			Assert.Contains("M-RESIN | Epoxy Resin | 12 of 4 kg", Last(output, "MaterialsScreen"));
		}
	}
}
