using System;
using System.Collections.Generic;
using Xunit;

// The world is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Terraria.Tests
{
	internal static class TestWorld
	{
		// A fresh world as the example makes it, blank sky over solid dirt from the middle row down,
		// with no chests, no houses yet and a seeded random source.
		public static void Make(int seed)
		{
			Main.tile = new Tile[Main.maxTilesX, Main.maxTilesY];
			Main.chest = new Chest[Main.chest.Length];
			WorldGen.houseCount = 0;
			WorldGen.genRand = new Random(seed);
			for (int x = 0; x < Main.maxTilesX; x++)
			{
				for (int y = Main.maxTilesY / 2; y < Main.maxTilesY; y++)
				{
					Main.tile[x, y].active(active: true);
				}
			}
		}

		// The cells that match, as (x, y) pairs; with inSky only those above the dirt.
		public static (int x, int y)[] Cells(Func<Tile, bool> match, bool inSky = false)
		{
			var cells = new List<(int x, int y)>();
			for (int x = 0; x < Main.maxTilesX; x++)
			{
				for (int y = 0; y < (inSky ? Main.maxTilesY / 2 : Main.maxTilesY); y++)
				{
					if (match(Main.tile[x, y]))
					{
						cells.Add((x, y));
					}
				}
			}
			return cells.ToArray();
		}
	}
}
