using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Terraria.Tests
{
	public class CaveTests
	{
		[Theory]
		[InlineData(1, false)]
		[InlineData(2, true)]
		public void Caverer_digsDryTunnelsInStyleZeroAndWetOnesInStyleOne(int seed, bool wet)
		{
			// Seed 1 draws style 0, seed 2 style 1.
			TestWorld.Make(seed);
			WorldGen.Caverer(500, 450);
			var dug = TestWorld.Cells(tile => !tile.active()).Where(cell => cell.y >= Main.maxTilesY / 2).ToArray();
			Assert.True(dug.Length > 200, $"only {dug.Length} tiles dug");
			Assert.All(dug, cell => Assert.Equal(wet ? 255 : 0, Main.tile[cell.x, cell.y].liquid));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void digTunnel_clampsItsStartIntoTheWorldAndReturnsItsEnd(bool wet)
		{
			TestWorld.Make(1);
			Vector2 end = WorldGen.digTunnel(-40, 700, 1, -1, 10, 3, wet);
			// Clamped to size + 1 inside the bottom-left corner.
			Assert.False(Main.tile[4, 596].active());
			Assert.NotEqual(new Vector2(4, 596), end);
			var dug = TestWorld.Cells(tile => !tile.active()).Where(cell => cell.y >= Main.maxTilesY / 2).ToArray();
			Assert.All(dug, cell => Assert.Equal(wet ? 255 : 0, Main.tile[cell.x, cell.y].liquid));
		}

		[Fact]
		public void TileRunner_clearsConvertsOrAddsOnlyInsideTheWorld()
		{
			TestWorld.Make(3);
			WorldGen.TileRunner(500, 450, 20, 10, -1);
			Assert.False(Main.tile[500, 450].active());
			Assert.True(Main.tile[530, 450].active());
			// A type is added to empty sky only with addTile.
			WorldGen.TileRunner(500, 100, 20, 10, 5);
			Assert.False(Main.tile[500, 100].active());
			WorldGen.TileRunner(500, 100, 20, 10, 5, addTile: true);
			Assert.True(Main.tile[500, 100].active());
			Assert.Equal(5, Main.tile[500, 100].type);
			// Dirt is overwritten by another type only with overRide.
			WorldGen.TileRunner(500, 400, 20, 10, 7, overRide: false);
			Assert.Equal(0, Main.tile[500, 400].type);
			// Pushed out of the corner, the brush must skip what lies outside the world.
			WorldGen.TileRunner(0, 0, 30, 10, 5, addTile: true, speedX: -1f, speedY: -1f);
			Assert.Equal(5, Main.tile[0, 0].type);
		}
	}
}
