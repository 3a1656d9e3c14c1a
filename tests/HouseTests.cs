using System.Linq;
using Xunit;

namespace Terraria.Tests
{
	public class HouseTests
	{
		[Fact]
		public void IslandHouse_furnishesEachHouseAndCyclesTheChestItem()
		{
			TestWorld.Make(7);
			foreach (int x in new[] { 200, 500, 800 })
			{
				WorldGen.IslandHouse(x, 295);
			}
			Assert.Equal(new[] { 159, 65, 158 }, Main.chest.Take(3).Select(chest => chest.item[0]));
			Assert.Null(Main.chest[3]);
			// Each house has a door, a table, two chairs, three banners and a chest.
			foreach (var (type, tiles) in new[] { (10, 3), (14, 6), (15, 4), (91, 9), (21, 4) })
			{
				Assert.Equal(3 * tiles, TestWorld.Cells(tile => tile.active() && tile.type == type).Length);
			}
			// The chair left of each table is flipped to face it.
			Assert.All(TestWorld.Cells(tile => tile.active() && tile.type == 15), cell => Assert.Equal(Main.tile[cell.x + 1, cell.y].type == 14 ? 18 : 0, Main.tile[cell.x, cell.y].frameX));
		}

		[Fact]
		public void PlaceTile_framesItsFootprintAndRefusesAnOccupiedOrOutsideOne()
		{
			TestWorld.Make(1);
			Assert.True(WorldGen.PlaceTile(300, 100, 14, style: 2));
			// Style 2 of the two-row table starts at frame row 4.
			Assert.Equal((0, 72), (Main.tile[299, 99].frameX, Main.tile[299, 99].frameY));
			Assert.Equal((36, 90), (Main.tile[301, 100].frameX, Main.tile[301, 100].frameY));
			// A chair whose top cell is the table's is refused, and places nothing.
			Assert.False(WorldGen.PlaceTile(301, 101, 15));
			Assert.False(Main.tile[301, 101].active());
			Assert.Equal(14, Main.tile[301, 100].type);
			// A door whose top would stand above the world is refused.
			Assert.False(WorldGen.PlaceTile(0, 1, 10));
			Assert.False(Main.tile[0, 1].active());
		}

		[Fact]
		public void AddBuriedChest_standsOnTheFirstFloorBelowOrRecordsNothing()
		{
			TestWorld.Make(1);
			Main.tile[100, 200].active(active: true);
			Assert.True(WorldGen.AddBuriedChest(100, 150, 7, false, 0));
			Assert.Equal((100, 198, 7), (Main.chest[0].x, Main.chest[0].y, Main.chest[0].item[0]));
			Assert.Equal(21, Main.tile[101, 199].type);
			// A shaft down to the world's bottom has no floor.
			for (int y = 0; y < Main.maxTilesY; y++)
			{
				Main.tile[50, y].active(active: false);
			}
			Assert.False(WorldGen.AddBuriedChest(50, 150, 7, false, 0));
			Assert.Null(Main.chest[1]);
		}
	}
}
