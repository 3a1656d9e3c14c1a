namespace Terraria
{
	/// <summary>
	/// A chest placed in the world: its top-left tile and the item ids that it holds.
	/// </summary>
	public class Chest
	{
		/// <summary>The number of item slots in a chest.</summary>
		public const int maxItems = 40;
		/// <summary>The column of the chest's left tiles.</summary>
		public int x;
		/// <summary>The row of the chest's top tiles.</summary>
		public int y;
		/// <summary>The item id in each slot; 0 is an empty slot.</summary>
		public int[] item = new int[maxItems];
	}
}
