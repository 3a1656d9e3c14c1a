namespace Terraria
{
	/// <summary>
	/// The world that the generators write into.
	/// </summary>
	public static class Main
	{
		/// <summary>The world's width in tiles.</summary>
		public static int maxTilesX = 1000;
		/// <summary>The world's height in tiles.</summary>
		public static int maxTilesY = 600;
		/// <summary>The world grid, indexed [x, y] with y growing downwards.</summary>
		public static Tile[,] tile = new Tile[maxTilesX, maxTilesY];
		/// <summary>The chests placed in the world; a null entry is a free slot.</summary>
		public static Chest[] chest = new Chest[1000];
	}
}
