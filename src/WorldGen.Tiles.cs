using System;
using Microsoft.Xna.Framework;

namespace Terraria
{
	public partial class WorldGen
	{
		/// <summary>
		/// The generators' random source; set a seeded one to repeat a world.
		/// </summary>
		public static Random genRand = new Random();

		/// <summary>
		/// How many island houses have been built, which picks each house's chest item.
		/// </summary>
		public static int houseCount;

		/// <summary>
		/// Reframes each active tile of the 3×3 square centred on (i, j): frameX is 18 × the sum of
		/// its active neighbours of the same type (above 1, right 2, below 4, left 8); resetFrame
		/// also draws a fresh variant row into frameY.
		/// </summary>
		public static void SquareTileFrame(int i, int j, bool resetFrame)
		{
			frameSquare(i, j, resetFrame, false);
		}

		/// <summary>
		/// Reframes each wall of the 3×3 square centred on (i, j) by the same rule as
		/// SquareTileFrame, where any neighbouring wall counts.
		/// </summary>
		public static void SquareWallFrame(int i, int j, bool resetFrame)
		{
			frameSquare(i, j, resetFrame, true);
		}

		/// <summary>
		/// Walks a round brush of about strength / 2 radius for steps steps from (i, j), shrinking as
		/// the steps run out: type -1 clears the tiles that it covers; any other type is given to the
		/// tiles there, and to empty cells too with addTile; a tile of another type is overwritten
		/// only with overRide. The brush drifts from (speedX, speedY), or a random start.
		/// </summary>
		public static void TileRunner(int i, int j, double strength, int steps, int type, bool addTile = false, float speedX = 0f, float speedY = 0f, bool noYChange = false, bool overRide = true)
		{
			Vector2 position = new Vector2(i, j);
			Vector2 velocity = new Vector2(speedX, speedY);
			if (speedX == 0f && speedY == 0f)
			{
				velocity.X = genRand.Next(-10, 11) * 0.1f;
				velocity.Y = genRand.Next(-10, 11) * 0.1f;
			}
			double size = strength;
			float stepsLeft = steps;
			while (size > 0.0 && stepsLeft > 0f)
			{
				size = strength * (stepsLeft / steps);
				stepsLeft -= 1f;
				int minX = Math.Max((int)(position.X - size * 0.5), 0);
				int maxX = Math.Min((int)(position.X + size * 0.5), Main.maxTilesX);
				int minY = Math.Max((int)(position.Y - size * 0.5), 0);
				int maxY = Math.Min((int)(position.Y + size * 0.5), Main.maxTilesY);
				double radius = size * genRand.Next(80, 120) * 0.01;
				for (int x = minX; x < maxX; x++)
				{
					for (int y = minY; y < maxY; y++)
					{
						float dx = Math.Abs((float)x - position.X);
						float dy = Math.Abs((float)y - position.Y);
						if (Math.Sqrt(dx * dx + dy * dy) >= radius * 0.5)
						{
							continue;
						}
						if (type < 0)
						{
							Main.tile[x, y].active(active: false);
						}
						else if ((addTile || Main.tile[x, y].active()) && (overRide || !Main.tile[x, y].active() || Main.tile[x, y].type == type))
						{
							Main.tile[x, y].type = (ushort)type;
							Main.tile[x, y].active(active: true);
						}
					}
				}
				position += velocity;
				velocity.X = MathHelper.Clamp(velocity.X + genRand.Next(-10, 11) * 0.05f, -1f, 1f);
				if (!noYChange)
				{
					velocity.Y = MathHelper.Clamp(velocity.Y + genRand.Next(-10, 11) * 0.05f, -1f, 1f);
				}
			}
		}

		/// <summary>
		/// Places an object of type with its style's frames: door 10 (1 × 3), table 14 (3 × 2, centred
		/// on i), chair 15 (1 × 2) and chest 21 (2 × 2, i at its left) stand with their bottom row on
		/// j; banner 91 (1 × 3) hangs down from j; any other type is one tile. Places nothing and
		/// returns false when a cell is outside the world, or is active and forced is not set.
		/// </summary>
		public static bool PlaceTile(int i, int j, int type, bool mute = false, bool forced = false, int plr = -1, int style = 0)
		{
			int width = 1;
			int height = 1;
			if (type == 10 || type == 91)
			{
				height = 3;
			}
			else if (type == 14)
			{
				width = 3;
				height = 2;
			}
			else if (type == 15)
			{
				height = 2;
			}
			else if (type == 21)
			{
				width = 2;
				height = 2;
			}
			int left = type == 14 ? i - 1 : i;
			int top = type == 91 ? j : j - height + 1;
			for (int x = left; x < left + width; x++)
			{
				for (int y = top; y < top + height; y++)
				{
					if (!inWorld(x, y) || (Main.tile[x, y].active() && !forced))
					{
						return false;
					}
				}
			}
			for (int x = left; x < left + width; x++)
			{
				for (int y = top; y < top + height; y++)
				{
					Main.tile[x, y].active(active: true);
					Main.tile[x, y].type = (ushort)type;
					Main.tile[x, y].frameX = (short)(18 * (x - left));
					Main.tile[x, y].frameY = (short)(18 * (style * height + y - top));
				}
			}
			return true;
		}

		/// <summary>
		/// Places a chest of style Style standing on the first active tile at or below (i, j), and
		/// records it in the first free slot of Main.chest with contain as its first item. Returns
		/// false, recording nothing, when there is no such floor in the world, no free slot, or no
		/// room for the chest. notNearOtherChests has no effect.
		/// </summary>
		public static bool AddBuriedChest(int i, int j, int contain = 0, bool notNearOtherChests = false, int Style = -1)
		{
			int floor = Math.Max(j, 0);
			while (inWorld(i, floor) && !Main.tile[i, floor].active())
			{
				floor++;
			}
			int slot = Array.IndexOf(Main.chest, null);
			if (!inWorld(i, floor) || slot < 0 || !PlaceTile(i, floor - 1, 21, true, false, -1, Style))
			{
				return false;
			}
			Main.chest[slot] = new Chest { x = i, y = floor - 2 };
			Main.chest[slot].item[0] = contain;
			return true;
		}

		private static bool inWorld(int x, int y)
		{
			return x >= 0 && x < Main.maxTilesX && y >= 0 && y < Main.maxTilesY;
		}

		// Frames the blocks, or with walls the walls, of the 3×3 square centred on (i, j).
		private static void frameSquare(int i, int j, bool resetFrame, bool walls)
		{
			for (int x = i - 1; x <= i + 1; x++)
			{
				for (int y = j - 1; y <= j + 1; y++)
				{
					if (!joins(x, y, x, y, walls))
					{
						continue;
					}
					short frame = (short)(18 * ((joins(x, y, x, y - 1, walls) ? 1 : 0) + (joins(x, y, x + 1, y, walls) ? 2 : 0) + (joins(x, y, x, y + 1, walls) ? 4 : 0) + (joins(x, y, x - 1, y, walls) ? 8 : 0)));
					short variant = resetFrame ? (short)(18 * genRand.Next(3)) : (walls ? Main.tile[x, y].wallFrameY : Main.tile[x, y].frameY);
					if (walls)
					{
						Main.tile[x, y].wallFrameX = frame;
						Main.tile[x, y].wallFrameY = variant;
					}
					else
					{
						Main.tile[x, y].frameX = frame;
						Main.tile[x, y].frameY = variant;
					}
				}
			}
		}

		// Whether (nx, ny) lies in the world and joins onto (x, y): an active block of the same type,
		// or for walls any wall.
		private static bool joins(int x, int y, int nx, int ny, bool walls)
		{
			if (!inWorld(nx, ny))
			{
				return false;
			}
			if (walls)
			{
				return Main.tile[nx, ny].wall > 0;
			}
			return Main.tile[nx, ny].active() && Main.tile[nx, ny].type == Main.tile[x, y].type;
		}
	}
}
