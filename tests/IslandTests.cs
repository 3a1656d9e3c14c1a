using System.Linq;
using Xunit;

namespace Terraria.Tests
{
	public class IslandTests
	{
		// frameX by the neighbour rule, read off the world as it stands.
		private static int expectedFrameX(int x, int y)
		{
			int sum = 0;
			(int dx, int dy, int bit)[] sides = { (0, -1, 1), (1, 0, 2), (0, 1, 4), (-1, 0, 8) };
			foreach (var (dx, dy, bit) in sides)
			{
				int nx = x + dx;
				int ny = y + dy;
				if (nx >= 0 && ny >= 0 && nx < Main.maxTilesX && ny < Main.maxTilesY && Main.tile[nx, ny].active() && Main.tile[nx, ny].type == Main.tile[x, y].type)
				{
					sum += bit;
				}
			}
			return 18 * sum;
		}

		[Fact]
		public void CloudIsland_capsItsCloudsWithDirtAndFramesEveryTile()
		{
			// Column before row, so a top that started at i would stay far above the island.
			TestWorld.Make(4);
			WorldGen.CloudIsland(150, 200);
			var active = TestWorld.Cells(tile => tile.active(), inSky: true);
			var dirt = active.Where(cell => Main.tile[cell.x, cell.y].type == 0).ToArray();
			Assert.Contains(active, cell => Main.tile[cell.x, cell.y].type == 189);
			Assert.NotEmpty(dirt);
			Assert.NotEmpty(TestWorld.Cells(tile => !tile.active() && tile.liquid > 0, inSky: true));
			Assert.NotEmpty(TestWorld.Cells(tile => tile.wall == 73, inSky: true));
			// The floating clouds hang 20 to 48 rows above the island's top.
			Assert.InRange(dirt.Min(cell => cell.y) - active.Min(cell => cell.y), 15, 55);
			// Every tile is framed by the rule, those beside each lake's outer columns too.
			Assert.All(active, cell => Assert.Equal(expectedFrameX(cell.x, cell.y), Main.tile[cell.x, cell.y].frameX));
		}

		[Fact]
		public void CloudLake_fillsTheTopOfItsCloudBodyWithWater()
		{
			TestWorld.Make(4);
			WorldGen.CloudLake(150, 200);
			int water = TestWorld.Cells(tile => !tile.active() && tile.liquid > 0, inSky: true).Length;
			Assert.True(water > 400, $"only {water} water tiles");
			Assert.Contains(TestWorld.Cells(tile => tile.active(), inSky: true), cell => Main.tile[cell.x, cell.y].type == 189);
			Assert.Empty(TestWorld.Cells(tile => tile.active() && tile.type == 0, inSky: true));
		}

		[Fact]
		public void FloatingIsland_raisesADirtIslandBackedByWalls()
		{
			TestWorld.Make(5);
			WorldGen.FloatingIsland(500, 150);
			var island = TestWorld.Cells(tile => tile.active(), inSky: true);
			var walls = TestWorld.Cells(tile => tile.wall == 2, inSky: true);
			Assert.NotEmpty(island);
			Assert.All(island, cell => Assert.Equal(0, Main.tile[cell.x, cell.y].type));
			Assert.NotEmpty(walls);
			Assert.All(walls, cell => Assert.True(cell.y > island.Min(block => block.y)));
		}

		[Fact]
		public void SquareFrames_countJoinedNeighboursInsideTheWorld()
		{
			TestWorld.Make(1);
			foreach (var (x, y, type) in new[] { (5, 5, 1), (5, 4, 1), (6, 5, 1), (5, 6, 2), (0, 0, 1), (1, 0, 1) })
			{
				Main.tile[x, y].active(active: true);
				Main.tile[x, y].type = (ushort)type;
			}
			Main.tile[0, 0].frameY = 99;
			// The corner's neighbours outside the world count as missing; frameY stays without reset.
			WorldGen.SquareTileFrame(0, 0, false);
			Assert.Equal(18 * 2, Main.tile[0, 0].frameX);
			Assert.Equal(99, Main.tile[0, 0].frameY);
			// Above and right join; the block below is of another type and the left cell is empty.
			WorldGen.SquareTileFrame(5, 5, true);
			Assert.Equal(18 * 3, Main.tile[5, 5].frameX);
			Assert.Equal(18 * 4, Main.tile[5, 4].frameX);
			Assert.Equal(18 * 8, Main.tile[6, 5].frameX);
			Assert.Contains(Main.tile[5, 5].frameY, new short[] { 0, 18, 36 });
			// Any wall joins any wall.
			Main.tile[5, 5].wall = 1;
			Main.tile[5, 4].wall = 2;
			Main.tile[4, 5].wall = 3;
			WorldGen.SquareWallFrame(5, 5, true);
			Assert.Equal(18 * 9, Main.tile[5, 5].wallFrameX);
			Assert.Equal(18 * 2, Main.tile[4, 5].wallFrameX);
		}
	}
}
