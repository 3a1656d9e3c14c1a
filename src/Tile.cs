namespace Terraria
{
	/// <summary>
	/// One cell of the world grid. A struct, so a new Tile[,] is a blank world of empty sky.
	/// </summary>
	public struct Tile
	{
		/// <summary>The block's type id; it counts only while the tile is active.</summary>
		public ushort type;
		/// <summary>The wall behind the cell; 0 is no wall.</summary>
		public byte wall;
		/// <summary>The amount of liquid in the cell, 0 to 255.</summary>
		public byte liquid;
		/// <summary>The block's sprite frame, in 18-pixel steps.</summary>
		public short frameX;
		/// <summary>The block's sprite variant row, in 18-pixel steps.</summary>
		public short frameY;
		/// <summary>The wall's sprite frame, in 18-pixel steps.</summary>
		public short wallFrameX;
		/// <summary>The wall's sprite variant row, in 18-pixel steps.</summary>
		public short wallFrameY;
		private bool isActive;
		private bool isLava;
		private bool isHoney;
		private bool isHalfBrick;
		private byte slopeType;

		/// <summary>Whether the cell holds a block.</summary>
		public bool active()
		{
			return isActive;
		}

		/// <summary>Puts a block in the cell or takes it away.</summary>
		public void active(bool active)
		{
			isActive = active;
		}

		/// <summary>Marks the cell's liquid as lava.</summary>
		public void lava(bool lava)
		{
			isLava = lava;
		}

		/// <summary>Marks the cell's liquid as honey.</summary>
		public void honey(bool honey)
		{
			isHoney = honey;
		}

		/// <summary>Makes the block a half-height brick.</summary>
		public void halfBrick(bool halfBrick)
		{
			isHalfBrick = halfBrick;
		}

		/// <summary>Sets the block's slope; 0 is flat.</summary>
		public void slope(byte slope)
		{
			slopeType = slope;
		}
	}
}
