/*
 * Shapes regions of the shared Main.tile grid during world generation, drawing every random choice
 * from genRand. CloudIsland and CloudLake both push a shrinking half-ellipse brush along a
 * drifting path to lay a body of tile type 189, recording its bounding box in left, right, top and
 * bottom. Later passes use that box to add bumps, walls, pools and small floating blobs. In their
 * second brush pass, CloudIsland retypes the top of the body to type 0 and CloudLake replaces it
 * with full non-lava liquid. FloatingIsland, Caverer with its chained digTunnel calls, and
 * IslandHouse each work on their own.
 */
using System;
using Microsoft.Xna.Framework;

namespace Terraria
{
	public partial class WorldGen
	{
		/// <summary>
		/// Builds a body around (i, j) in stages that must run in this order, because each later
		/// stage relies on the box the first one records: lay the body, add bumps along its
		/// underside, retype its upper part, paint type 189 back over some type 0 cells, back it
		/// with walls, open pools on top, then add floating blobs above it. Many loops index
		/// Main.tile outside the recorded box without clamping (up to 20 tiles around it, and up to
		/// 47 rows above top). Callers must place i and j far enough from the grid edges.
		/// </summary>
		public static void CloudIsland(int i, int j)
		{
			Vector2 position = default(Vector2);
			Vector2 velocity = default(Vector2);
			int minX;
			int minY;
			int maxX;
			int maxY;
			// strength is both the brush box width and the loop budget, and it drops by 0 to 3
			// each step. With steps at 20 to 29 the loop usually ends on steps; for example, 120
			// falls to about 82 after 25 steps at an average loss of 1.5.
			double strength = genRand.Next(100, 150);
			double radius = strength;
			float steps = genRand.Next(20, 30);
			int left = i;
			int right = i;
			int top = j;
			int bottom = j;
			position.X = i;
			position.Y = j;
			// velocity.X is a multiple of 0.2 in [-4, 4], and the reroll loop rejects anything
			// strictly between -2 and 2, so the first move shifts the brush at least 2 tiles
			// sideways. After that move the clamps below hold it within [-1, 1].
			velocity.X = genRand.Next(-20, 21) * 0.2f;
			while (velocity.X > -2f && velocity.X < 2f)
			{
				velocity.X = genRand.Next(-20, 21) * 0.2f;
			}
			// Next(-20, -10) yields -20 to -11, so velocity.Y starts between -0.4 and -0.22,
			// moving the brush up. From the second step on, both Y checks leave it at exactly
			// -0.2.
			velocity.Y = genRand.Next(-20, -10) * 0.02f;
			while (strength > 0.0 && steps > 0f)
			{
				strength -= genRand.Next(4);
				steps -= 1f;
				// The box is strength wide and centered on the brush. Its upper bounds are
				// exclusive in the loops, so clamping them to maxTilesX and maxTilesY keeps every
				// index in range.
				minX = (int)(position.X - strength * 0.5);
				maxX = (int)(position.X + strength * 0.5);
				minY = (int)(position.Y - strength * 0.5);
				maxY = (int)(position.Y + strength * 0.5);
				if (minX < 0)
				{
					minX = 0;
				}
				if (maxX > Main.maxTilesX)
				{
					maxX = Main.maxTilesX;
				}
				if (minY < 0)
				{
					minY = 0;
				}
				if (maxY > Main.maxTilesY)
				{
					maxY = Main.maxTilesY;
				}
				// radius is 80% to 119% of strength, and a cell is filled only when it lies under
				// 0.4 * radius from the brush. For example, strength 100 with a roll of 100 fills
				// up to 40 tiles sideways. Because dy is tripled, it fills only about 13 tiles
				// downward, which keeps the fill inside the box's half-width of 50.
				radius = strength * genRand.Next(80, 120) * 0.01;
				// surface is a per-column random walk kept between position.Y and position.Y + 2.
				// Only cells below it are filled, so the body is the lower half of the ellipse
				// with a top edge that is flat but ragged by up to two rows.
				float surface = position.Y + 1f;
				for (int x = minX; x < maxX; x++)
				{
					if (genRand.Next(2) == 0)
					{
						surface += genRand.Next(-1, 2);
					}
					if (surface < position.Y)
					{
						surface = position.Y;
					}
					if (surface > position.Y + 2f)
					{
						surface = position.Y + 2f;
					}
					for (int y = minY; y < maxY; y++)
					{
						if (y > surface)
						{
							float dx = Math.Abs(x - position.X);
							float dy = Math.Abs(y - position.Y) * 3f;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							if (!(distance < radius * 0.4))
							{
								continue;
							}
							// The bounds start at (i, j) and grow to cover every cell filled here.
							// The bump, retype, wall, pool and blob passes all read them.
							if (x < left)
							{
								left = x;
							}
							if (x > right)
							{
								right = x;
							}
							if (y < top)
							{
								top = y;
							}
							if (y > bottom)
							{
								bottom = y;
							}
							Main.tile[x, y].active(active: true);
							Main.tile[x, y].type = 189;
							SquareTileFrame(x, y, true);
						}
					}
				}
				position += velocity;
				velocity.X += genRand.Next(-20, 21) * 0.05f;
				if (velocity.X > 1f)
				{
					velocity.X = 1f;
				}
				if (velocity.X < -1f)
				{
					velocity.X = -1f;
				}
				if (velocity.Y > 0.2)
				{
					velocity.Y = -0.2f;
				}
				if (velocity.Y < -0.2)
				{
					velocity.Y = -0.2f;
				}
			}
			// Starting 0 to 4 columns in from left, each bump scans up from bottom to the first
			// active cell. It then draws an ellipse of radius 4 to 7 around a point moved up to 3
			// rows either way, using a type chosen once per bump with a 1 in 4 chance of 196.
			int bumpX = left;
			bumpX += genRand.Next(5);
			while (bumpX < right)
			{
				int bumpY = bottom;
				while (!Main.tile[bumpX, bumpY].active())
				{
					bumpY--;
				}
				bumpY += genRand.Next(-3, 4);
				int size = genRand.Next(4, 8);
				int type = 189;
				if (genRand.Next(4) == 0)
				{
					type = 196;
				}
				for (int k = bumpX - size; k <= bumpX + size; k++)
				{
					for (int l = bumpY - size; l <= bumpY + size; l++)
					{
						// Cells at or above top are never filled, so bumps cannot rise above the
						// body's highest row.
						if (l > top)
						{
							float dx = Math.Abs(k - bumpX);
							float dy = Math.Abs(l - bumpY) * 2;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							// Adding Next(2) per cell makes the radius either size or size + 1,
							// which roughens the bump's outline.
							if (distance < size + genRand.Next(2))
							{
								Main.tile[k, l].active(active: true);
								Main.tile[k, l].type = (ushort)type;
								SquareTileFrame(k, l, true);
							}
						}
					}
				}
				// The step to the next bump is size to (int)(size * 1.5) - 1. For size 6 that is
				// Next(6, 9), so 6 to 8 columns, which makes neighbouring bumps overlap or touch.
				bumpX += genRand.Next(size, (int)(size * 1.5));
			}
			// The second pass uses a smaller brush (strength 80 to 94, 10 to 14 steps) that starts
			// at column i and row top, the body's highest filled row.
			strength = genRand.Next(80, 95);
			radius = strength;
			steps = genRand.Next(10, 15);
			position.X = i;
			position.Y = top;
			velocity.X = genRand.Next(-20, 21) * 0.2f;
			while (velocity.X > -2f && velocity.X < 2f)
			{
				velocity.X = genRand.Next(-20, 21) * 0.2f;
			}
			velocity.Y = genRand.Next(-20, -10) * 0.02f;
			while (strength > 0.0 && steps > 0f)
			{
				strength -= genRand.Next(4);
				steps -= 1f;
				minX = (int)(position.X - strength * 0.5);
				maxX = (int)(position.X + strength * 0.5);
				// minY is fixed at top - 1 instead of following the brush, so this pass never
				// scans above the body.
				minY = top - 1;
				maxY = (int)(position.Y + strength * 0.5);
				if (minX < 0)
				{
					minX = 0;
				}
				if (maxX > Main.maxTilesX)
				{
					maxX = Main.maxTilesX;
				}
				if (minY < 0)
				{
					minY = 0;
				}
				if (maxY > Main.maxTilesY)
				{
					maxY = Main.maxTilesY;
				}
				radius = strength * genRand.Next(80, 120) * 0.01;
				float surface = position.Y + 1f;
				for (int x = minX; x < maxX; x++)
				{
					if (genRand.Next(2) == 0)
					{
						surface += genRand.Next(-1, 2);
					}
					if (surface < position.Y)
					{
						surface = position.Y;
					}
					if (surface > position.Y + 2f)
					{
						surface = position.Y + 2f;
					}
					for (int y = minY; y < maxY; y++)
					{
						if (y > surface)
						{
							float dx = Math.Abs(x - position.X);
							float dy = Math.Abs(y - position.Y) * 3f;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							// Only type 189 cells are retyped, so bumps of type 196 keep their
							// type. The active flag is left unchanged.
							if (distance < radius * 0.4 && Main.tile[x, y].type == 189)
							{
								Main.tile[x, y].type = 0;
								SquareTileFrame(x, y, true);
							}
						}
					}
				}
				position += velocity;
				velocity.X += genRand.Next(-20, 21) * 0.05f;
				if (velocity.X > 1f)
				{
					velocity.X = 1f;
				}
				if (velocity.X < -1f)
				{
					velocity.X = -1f;
				}
				if (velocity.Y > 0.2)
				{
					velocity.Y = -0.2f;
				}
				if (velocity.Y < -0.2)
				{
					velocity.Y = -0.2f;
				}
			}
			// Scans columns for an active type 0 cell, moving up from bottom. If the scan rises
			// past top, it restarts at bottom 1 to 3 columns further right. The dirtX < right test
			// stops the search once it passes the body.
			int dirtX = left;
			dirtX += genRand.Next(5);
			while (dirtX < right)
			{
				int dirtY = bottom;
				while ((!Main.tile[dirtX, dirtY].active() || Main.tile[dirtX, dirtY].type != 0) && dirtX < right)
				{
					dirtY--;
					if (dirtY < top)
					{
						dirtY = bottom;
						dirtX += genRand.Next(1, 4);
					}
				}
				if (dirtX < right)
				{
					// The blob center drops 0 to 3 rows below the found cell. Its radius of 2 to 4
					// is smaller than a bump's.
					dirtY += genRand.Next(0, 4);
					int size = genRand.Next(2, 5);
					int type = 189;
					for (int k = dirtX - size; k <= dirtX + size; k++)
					{
						for (int l = dirtY - size; l <= dirtY + size; l++)
						{
							if (l > top)
							{
								float dx = Math.Abs(k - dirtX);
								float dy = Math.Abs(l - dirtY) * 2;
								double distance = Math.Sqrt(dx * dx + dy * dy);
								if (distance < size)
								{
									// Only the type is written, not the active flag, so empty
									// cells inside the blob get type 189 but stay empty.
									Main.tile[k, l].type = (ushort)type;
									SquareTileFrame(k, l, true);
								}
							}
						}
					}
					dirtX += genRand.Next(size, (int)(size * 1.5));
				}
			}
			// A cell gets wall 73 only when all 9 cells of its 3x3 neighbourhood are active, so
			// walls sit behind the interior and stop one tile short of every edge. The scan
			// reaches 20 tiles past the box so that bumps sticking out of it are covered too.
			for (int wallX = left - 20; wallX <= right + 20; wallX++)
			{
				for (int wallY = top - 20; wallY <= bottom + 20; wallY++)
				{
					bool surrounded = true;
					for (int k = wallX - 1; k <= wallX + 1; k++)
					{
						for (int l = wallY - 1; l <= wallY + 1; l++)
						{
							if (!Main.tile[k, l].active())
							{
								surrounded = false;
							}
						}
					}
					if (surrounded)
					{
						Main.tile[wallX, wallY].wall = 73;
						SquareWallFrame(wallX, wallY, true);
					}
				}
			}
			for (int lakeX = left; lakeX <= right; lakeX++)
			{
				int lakeY = top - 10;
				// lakeY ends on the empty cell directly above the first active cell in the column,
				// starting 10 rows above top.
				while (!Main.tile[lakeX, lakeY + 1].active())
				{
					lakeY++;
				}
				// Columns whose surface is at or below bottom, or whose surface tile is not type
				// 189, get no pool.
				if (lakeY >= bottom || Main.tile[lakeX, lakeY + 1].type != 189)
				{
					continue;
				}
				// One column in 10 opens a pit 1 to 2 cells to each side. It clears and floods
				// rows lakeY and lakeY + 1, plus a narrower row lakeY + 2 limited to lakeX - width
				// < k < lakeX + 2. With width 1 that is columns lakeX and lakeX + 1; with width 2
				// it is lakeX - 1 to lakeX + 1.
				if (genRand.Next(10) == 0)
				{
					int width = genRand.Next(1, 3);
					for (int k = lakeX - width; k <= lakeX + width; k++)
					{
						if (Main.tile[k, lakeY].type == 189)
						{
							Main.tile[k, lakeY].active(active: false);
							Main.tile[k, lakeY].liquid = byte.MaxValue;
							Main.tile[k, lakeY].lava(lava: false);
							SquareTileFrame(k, lakeY, true);
						}
						if (Main.tile[k, lakeY + 1].type == 189)
						{
							Main.tile[k, lakeY + 1].active(active: false);
							Main.tile[k, lakeY + 1].liquid = byte.MaxValue;
							Main.tile[k, lakeY + 1].lava(lava: false);
							SquareTileFrame(k, lakeY + 1, true);
						}
						if (k > lakeX - width && k < lakeX + 2 && Main.tile[k, lakeY + 2].type == 189)
						{
							Main.tile[k, lakeY + 2].active(active: false);
							Main.tile[k, lakeY + 2].liquid = byte.MaxValue;
							Main.tile[k, lakeY + 2].lava(lava: false);
							SquareTileFrame(k, lakeY + 2, true);
						}
					}
				}
				// One column in 5 also gets full liquid in the empty cell above its surface. Every
				// column that reaches this point has its lava flag cleared there.
				if (genRand.Next(5) == 0)
				{
					Main.tile[lakeX, lakeY].liquid = byte.MaxValue;
				}
				Main.tile[lakeX, lakeY].lava(lava: false);
				SquareTileFrame(lakeX, lakeY, true);
			}
			// Next(4) gives 0 to 3 and the loop includes its upper bound, so 1 to 4 blobs are
			// made.
			int cloudCount = genRand.Next(4);
			for (int c = 0; c <= cloudCount; c++)
			{
				int cloudX = genRand.Next(left - 5, right + 5);
				// Blob centers sit 20 to 39 rows above top and between left - 5 and right + 4,
				// which puts them clear of the body's highest row.
				int cloudY = top - genRand.Next(20, 40);
				int size = genRand.Next(4, 8);
				int type = 189;
				if (genRand.Next(2) == 0)
				{
					type = 196;
				}
				for (int k = cloudX - size; k <= cloudX + size; k++)
				{
					for (int l = cloudY - size; l <= cloudY + size; l++)
					{
						float dx = Math.Abs(k - cloudX);
						float dy = Math.Abs(l - cloudY) * 2;
						double distance = Math.Sqrt(dx * dx + dy * dy);
						// The radius varies from size - 1 to size + 1 for each cell, giving the
						// blob a ragged outline.
						if (distance < size + genRand.Next(-1, 2))
						{
							Main.tile[k, l].active(active: true);
							Main.tile[k, l].type = (ushort)type;
							SquareTileFrame(k, l, true);
						}
					}
				}
				// Across the blob's inner columns, which stop 2 short of each side, the first
				// active cell found scanning down from the blob's top row is turned into full
				// liquid. This hollows one cell out of each of those columns on its upper surface.
				for (int k = cloudX - size + 2; k <= cloudX + size - 2; k++)
				{
					int l = cloudY - size;
					while (!Main.tile[k, l].active())
					{
						l++;
					}
					Main.tile[k, l].active(active: false);
					Main.tile[k, l].liquid = byte.MaxValue;
					SquareTileFrame(k, l, true);
				}
			}
		}

		/// <summary>
		/// Builds the body, bumps, walls, pools and blobs the same way CloudIsland does, with these
		/// differences. There is no type 0 to 189 repaint pass. The second brush pass turns type
		/// 189 cells into full liquid with the honey and lava flags cleared. Walls are set without
		/// SquareWallFrame. The blobs number 2 to 4, and 3 in 4 of them use type 196.
		/// </summary>
		public static void CloudLake(int i, int j)
		{
			Vector2 position = default(Vector2);
			Vector2 velocity = default(Vector2);
			int minX;
			int minY;
			int maxX;
			int maxY;
			double strength = genRand.Next(100, 150);
			double radius = strength;
			float steps = genRand.Next(20, 30);
			int left = i;
			int right = i;
			int top = j;
			int bottom = j;
			position.X = i;
			position.Y = j;
			velocity.X = genRand.Next(-20, 21) * 0.2f;
			while (velocity.X > -2f && velocity.X < 2f)
			{
				velocity.X = genRand.Next(-20, 21) * 0.2f;
			}
			velocity.Y = genRand.Next(-20, -10) * 0.02f;
			while (strength > 0.0 && steps > 0f)
			{
				strength -= genRand.Next(4);
				steps -= 1f;
				minX = (int)(position.X - strength * 0.5);
				maxX = (int)(position.X + strength * 0.5);
				minY = (int)(position.Y - strength * 0.5);
				maxY = (int)(position.Y + strength * 0.5);
				if (minX < 0)
				{
					minX = 0;
				}
				if (maxX > Main.maxTilesX)
				{
					maxX = Main.maxTilesX;
				}
				if (minY < 0)
				{
					minY = 0;
				}
				if (maxY > Main.maxTilesY)
				{
					maxY = Main.maxTilesY;
				}
				radius = strength * genRand.Next(80, 120) * 0.01;
				float surface = position.Y + 1f;
				for (int x = minX; x < maxX; x++)
				{
					if (genRand.Next(2) == 0)
					{
						surface += genRand.Next(-1, 2);
					}
					if (surface < position.Y)
					{
						surface = position.Y;
					}
					if (surface > position.Y + 2f)
					{
						surface = position.Y + 2f;
					}
					for (int y = minY; y < maxY; y++)
					{
						if (y > surface)
						{
							float dx = Math.Abs(x - position.X);
							float dy = Math.Abs(y - position.Y) * 3f;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							if (!(distance < radius * 0.4))
							{
								continue;
							}
							if (x < left)
							{
								left = x;
							}
							if (x > right)
							{
								right = x;
							}
							if (y < top)
							{
								top = y;
							}
							if (y > bottom)
							{
								bottom = y;
							}
							Main.tile[x, y].active(active: true);
							Main.tile[x, y].type = 189;
							SquareTileFrame(x, y, true);
						}
					}
				}
				position += velocity;
				velocity.X += genRand.Next(-20, 21) * 0.05f;
				if (velocity.X > 1f)
				{
					velocity.X = 1f;
				}
				if (velocity.X < -1f)
				{
					velocity.X = -1f;
				}
				if (velocity.Y > 0.2)
				{
					velocity.Y = -0.2f;
				}
				if (velocity.Y < -0.2)
				{
					velocity.Y = -0.2f;
				}
			}
			int bumpX = left;
			bumpX += genRand.Next(5);
			while (bumpX < right)
			{
				int bumpY = bottom;
				while (!Main.tile[bumpX, bumpY].active())
				{
					bumpY--;
				}
				bumpY += genRand.Next(-3, 4);
				int size = genRand.Next(4, 8);
				int type = 189;
				if (genRand.Next(4) == 0)
				{
					type = 196;
				}
				for (int k = bumpX - size; k <= bumpX + size; k++)
				{
					for (int l = bumpY - size; l <= bumpY + size; l++)
					{
						if (l > top)
						{
							float dx = Math.Abs(k - bumpX);
							float dy = Math.Abs(l - bumpY) * 2;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							if (distance < size + genRand.Next(2))
							{
								Main.tile[k, l].active(active: true);
								Main.tile[k, l].type = (ushort)type;
								SquareTileFrame(k, l, true);
							}
						}
					}
				}
				bumpX += genRand.Next(size, (int)(size * 1.5));
			}
			strength = genRand.Next(80, 95);
			radius = strength;
			steps = genRand.Next(10, 15);
			position.X = i;
			position.Y = top;
			velocity.X = genRand.Next(-20, 21) * 0.2f;
			while (velocity.X > -2f && velocity.X < 2f)
			{
				velocity.X = genRand.Next(-20, 21) * 0.2f;
			}
			velocity.Y = genRand.Next(-20, -10) * 0.02f;
			while (strength > 0.0 && steps > 0f)
			{
				strength -= genRand.Next(4);
				steps -= 1f;
				minX = (int)(position.X - strength * 0.5);
				maxX = (int)(position.X + strength * 0.5);
				minY = top - 1;
				maxY = (int)(position.Y + strength * 0.5);
				if (minX < 0)
				{
					minX = 0;
				}
				if (maxX > Main.maxTilesX)
				{
					maxX = Main.maxTilesX;
				}
				if (minY < 0)
				{
					minY = 0;
				}
				if (maxY > Main.maxTilesY)
				{
					maxY = Main.maxTilesY;
				}
				radius = strength * genRand.Next(80, 120) * 0.01;
				float surface = position.Y + 1f;
				for (int x = minX; x < maxX; x++)
				{
					if (genRand.Next(2) == 0)
					{
						surface += genRand.Next(-1, 2);
					}
					if (surface < position.Y)
					{
						surface = position.Y;
					}
					if (surface > position.Y + 2f)
					{
						surface = position.Y + 2f;
					}
					for (int y = minY; y < maxY; y++)
					{
						if (y > surface)
						{
							float dx = Math.Abs(x - position.X);
							float dy = Math.Abs(y - position.Y) * 3f;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							// Unlike CloudIsland, the matched cells are emptied and flooded rather
							// than retyped, and SquareTileFrame is not called for them here.
							if (distance < radius * 0.4 && Main.tile[x, y].type == 189)
							{
								Main.tile[x, y].active(active: false);
								Main.tile[x, y].liquid = byte.MaxValue;
								Main.tile[x, y].honey(honey: false);
								Main.tile[x, y].lava(lava: false);
							}
						}
					}
				}
				position += velocity;
				velocity.X += genRand.Next(-20, 21) * 0.05f;
				if (velocity.X > 1f)
				{
					velocity.X = 1f;
				}
				if (velocity.X < -1f)
				{
					velocity.X = -1f;
				}
				if (velocity.Y > 0.2)
				{
					velocity.Y = -0.2f;
				}
				if (velocity.Y < -0.2)
				{
					velocity.Y = -0.2f;
				}
			}
			for (int wallX = left - 20; wallX <= right + 20; wallX++)
			{
				for (int wallY = top - 20; wallY <= bottom + 20; wallY++)
				{
					bool surrounded = true;
					for (int k = wallX - 1; k <= wallX + 1; k++)
					{
						for (int l = wallY - 1; l <= wallY + 1; l++)
						{
							if (!Main.tile[k, l].active())
							{
								surrounded = false;
							}
						}
					}
					if (surrounded)
					{
						Main.tile[wallX, wallY].wall = 73;
					}
				}
			}
			for (int lakeX = left; lakeX <= right; lakeX++)
			{
				int lakeY = top - 10;
				while (!Main.tile[lakeX, lakeY + 1].active())
				{
					lakeY++;
				}
				if (lakeY >= bottom || Main.tile[lakeX, lakeY + 1].type != 189)
				{
					continue;
				}
				if (genRand.Next(10) == 0)
				{
					int width = genRand.Next(1, 3);
					for (int k = lakeX - width; k <= lakeX + width; k++)
					{
						if (Main.tile[k, lakeY].type == 189)
						{
							Main.tile[k, lakeY].active(active: false);
							Main.tile[k, lakeY].liquid = byte.MaxValue;
							Main.tile[k, lakeY].lava(lava: false);
							SquareTileFrame(k, lakeY, true);
						}
						if (Main.tile[k, lakeY + 1].type == 189)
						{
							Main.tile[k, lakeY + 1].active(active: false);
							Main.tile[k, lakeY + 1].liquid = byte.MaxValue;
							Main.tile[k, lakeY + 1].lava(lava: false);
							SquareTileFrame(k, lakeY + 1, true);
						}
						if (k > lakeX - width && k < lakeX + 2 && Main.tile[k, lakeY + 2].type == 189)
						{
							Main.tile[k, lakeY + 2].active(active: false);
							Main.tile[k, lakeY + 2].liquid = byte.MaxValue;
							Main.tile[k, lakeY + 2].lava(lava: false);
							SquareTileFrame(k, lakeY + 2, true);
						}
					}
				}
				if (genRand.Next(5) == 0)
				{
					Main.tile[lakeX, lakeY].liquid = byte.MaxValue;
				}
				Main.tile[lakeX, lakeY].lava(lava: false);
				SquareTileFrame(lakeX, lakeY, true);
			}
			// Next(1, 4) gives 1 to 3, and the inclusive loop makes 2 to 4 blobs.
			int cloudCount = genRand.Next(1, 4);
			for (int c = 0; c <= cloudCount; c++)
			{
				int cloudX = genRand.Next(left - 5, right + 5);
				int cloudY = top - genRand.Next(20, 40);
				int size = genRand.Next(4, 8);
				int type = 189;
				if (genRand.Next(4) != 0)
				{
					type = 196;
				}
				for (int k = cloudX - size; k <= cloudX + size; k++)
				{
					for (int l = cloudY - size; l <= cloudY + size; l++)
					{
						float dx = Math.Abs(k - cloudX);
						float dy = Math.Abs(l - cloudY) * 2;
						double distance = Math.Sqrt(dx * dx + dy * dy);
						if (distance < size + genRand.Next(-1, 2))
						{
							Main.tile[k, l].active(active: true);
							Main.tile[k, l].type = (ushort)type;
							SquareTileFrame(k, l, true);
						}
					}
				}
				for (int k = cloudX - size + 2; k <= cloudX + size - 2; k++)
				{
					int l = cloudY - size;
					while (!Main.tile[k, l].active())
					{
						l++;
					}
					Main.tile[k, l].active(active: false);
					Main.tile[k, l].liquid = byte.MaxValue;
					SquareTileFrame(k, l, true);
				}
			}
		}

		/// <summary>
		/// Moves a brush that makes tiles active without assigning a type: cells keep whatever type
		/// they already had, except that type 59 becomes 0. A second, smaller box then sets wall 2
		/// below the brush. The brush is smaller than the cloud builders' (80 to 119 strength, 20
		/// to 24 steps), it does not record bounds, and it adds nothing afterwards.
		/// </summary>
		public static void FloatingIsland(int i, int j)
		{
			Vector2 position = default(Vector2);
			Vector2 velocity = default(Vector2);
			int minX;
			int minY;
			int maxX;
			int maxY;
			double strength = genRand.Next(80, 120);
			double radius = strength;
			float steps = genRand.Next(20, 25);
			position.X = i;
			position.Y = j;
			velocity.X = genRand.Next(-20, 21) * 0.2f;
			while (velocity.X > -2f && velocity.X < 2f)
			{
				velocity.X = genRand.Next(-20, 21) * 0.2f;
			}
			velocity.Y = genRand.Next(-20, -10) * 0.02f;
			while (strength > 0.0 && steps > 0f)
			{
				strength -= genRand.Next(4);
				steps -= 1f;
				minX = (int)(position.X - strength * 0.5);
				maxX = (int)(position.X + strength * 0.5);
				minY = (int)(position.Y - strength * 0.5);
				maxY = (int)(position.Y + strength * 0.5);
				if (minX < 0)
				{
					minX = 0;
				}
				if (maxX > Main.maxTilesX)
				{
					maxX = Main.maxTilesX;
				}
				if (minY < 0)
				{
					minY = 0;
				}
				if (maxY > Main.maxTilesY)
				{
					maxY = Main.maxTilesY;
				}
				radius = strength * genRand.Next(80, 120) * 0.01;
				float surface = position.Y + 1f;
				for (int x = minX; x < maxX; x++)
				{
					if (genRand.Next(2) == 0)
					{
						surface += genRand.Next(-1, 2);
					}
					if (surface < position.Y)
					{
						surface = position.Y;
					}
					if (surface > position.Y + 2f)
					{
						surface = position.Y + 2f;
					}
					for (int y = minY; y < maxY; y++)
					{
						if (y > surface)
						{
							float dx = Math.Abs(x - position.X);
							// Here dy is doubled rather than tripled, so the fill reaches half the
							// horizontal distance downward. For radius 100 that is 40 tiles
							// sideways and 20 down.
							float dy = Math.Abs(y - position.Y) * 2f;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							if (distance < radius * 0.4)
							{
								Main.tile[x, y].active(active: true);
								if (Main.tile[x, y].type == 59)
								{
									Main.tile[x, y].type = 0;
								}
							}
						}
					}
				}
				// The wall box is 0.8 * strength wide and gets a fresh radius roll. Only cells
				// more than 2 rows below the brush center are walled, which keeps walls under the
				// ragged top surface.
				minX = (int)(position.X - strength * 0.4);
				maxX = (int)(position.X + strength * 0.4);
				minY = (int)(position.Y - strength * 0.4);
				maxY = (int)(position.Y + strength * 0.4);
				if (minX < 0)
				{
					minX = 0;
				}
				if (maxX > Main.maxTilesX)
				{
					maxX = Main.maxTilesX;
				}
				if (minY < 0)
				{
					minY = 0;
				}
				if (maxY > Main.maxTilesY)
				{
					maxY = Main.maxTilesY;
				}
				radius = strength * genRand.Next(80, 120) * 0.01;
				for (int x = minX; x < maxX; x++)
				{
					for (int y = minY; y < maxY; y++)
					{
						if (y > position.Y + 2f)
						{
							float dx = Math.Abs(x - position.X);
							float dy = Math.Abs(y - position.Y) * 2f;
							double distance = Math.Sqrt(dx * dx + dy * dy);
							if (distance < radius * 0.4)
							{
								Main.tile[x, y].wall = 2;
							}
						}
					}
				}
				position += velocity;
				// Only velocity.Y is varied here. velocity.X is clamped to ±1 after the first move
				// and never changes again, so from the second step the brush moves exactly one
				// column per step in its starting direction. velocity.Y stays within [-0.2, 0.2].
				velocity.Y += genRand.Next(-10, 11) * 0.05f;
				if (velocity.X > 1f)
				{
					velocity.X = 1f;
				}
				if (velocity.X < -1f)
				{
					velocity.X = -1f;
				}
				if (velocity.Y > 0.2)
				{
					velocity.Y = -0.2f;
				}
				if (velocity.Y < -0.2)
				{
					velocity.Y = -0.2f;
				}
			}
		}

		/// <summary>
		/// Picks one of two styles with equal odds. Both chain digTunnel calls, feeding each
		/// returned end point into the next call so that segments join into one winding passage.
		/// Style 0 makes 7 to 8 wide dry segments and, after each, digs a long narrow side branch
		/// that ends in a TileRunner call. Style 1 makes 15 to 29 thinner segments with Wet set and
		/// no branches.
		/// </summary>
		public static void Caverer(int X, int Y)
		{
			int style = genRand.Next(2);
			if (style == 0)
			{
				int segments = genRand.Next(7, 9);
				// The starting direction has |xDir| + |yDir| = 1 with random signs. For example, a
				// roll of 30 gives (±0.3, ±0.7).
				float xDir = genRand.Next(100) * 0.01f;
				float yDir = 1f - xDir;
				if (genRand.Next(2) == 0)
				{
					xDir = -xDir;
				}
				if (genRand.Next(2) == 0)
				{
					yDir = -yDir;
				}
				Vector2 position = new Vector2(X, Y);
				for (int i = 0; i < segments; i++)
				{
					position = digTunnel(position.X, position.Y, xDir, yDir, genRand.Next(6, 20), genRand.Next(4, 9), false);
					// After each segment, each component shifts by up to ±2 in steps of 0.1 and is
					// clamped to [-1.5, 1.5], so the passage can turn sharply between segments.
					xDir += genRand.Next(-20, 21) * 0.1f;
					yDir += genRand.Next(-20, 21) * 0.1f;
					if (xDir < -1.5)
					{
						xDir = -1.5f;
					}
					if (xDir > 1.5)
					{
						xDir = 1.5f;
					}
					if (yDir < -1.5)
					{
						yDir = -1.5f;
					}
					if (yDir > 1.5)
					{
						yDir = 1.5f;
					}
					float branchXDir = genRand.Next(100) * 0.01f;
					float branchYDir = 1f - branchXDir;
					if (genRand.Next(2) == 0)
					{
						branchXDir = -branchXDir;
					}
					if (genRand.Next(2) == 0)
					{
						branchYDir = -branchYDir;
					}
					// The branch starts from the main segment's end in a fresh unit direction. Its
					// return value is used only for the TileRunner call, so the main chain carries
					// on from position, not from the branch end.
					Vector2 branchEnd = digTunnel(position.X, position.Y, branchXDir, branchYDir, genRand.Next(30, 50), genRand.Next(3, 6), false);
					TileRunner((int)branchEnd.X, (int)branchEnd.Y, genRand.Next(10, 20), genRand.Next(5, 10), -1, false, 0f, 0f, false, true);
				}
			}
			else if (style == 1)
			{
				int segments = genRand.Next(15, 30);
				float xDir = genRand.Next(100) * 0.01f;
				float yDir = 1f - xDir;
				if (genRand.Next(2) == 0)
				{
					xDir = -xDir;
				}
				if (genRand.Next(2) == 0)
				{
					yDir = -yDir;
				}
				Vector2 position = new Vector2(X, Y);
				for (int i = 0; i < segments; i++)
				{
					position = digTunnel(position.X, position.Y, xDir, yDir, genRand.Next(5, 15), genRand.Next(2, 6), true);
					xDir += genRand.Next(-20, 21) * 0.1f;
					yDir += genRand.Next(-20, 21) * 0.1f;
					if (xDir < -1.5)
					{
						xDir = -1.5f;
					}
					if (xDir > 1.5)
					{
						xDir = 1.5f;
					}
					if (yDir < -1.5)
					{
						yDir = -1.5f;
					}
					if (yDir > 1.5)
					{
						yDir = 1.5f;
					}
				}
			}
		}

		/// <summary>
		/// Carves Steps diamond-shaped holes along a wandering path and returns where it stopped.
		/// Each cell within Manhattan distance size of the current point, with ±5% jitter rolled
		/// per cell, is made inactive, and also flooded when Wet is set. Between steps, size
		/// follows a random walk of up to ±1.5 clamped to [0.6 * Size, 2 * Size]. A drift that
		/// changes by up to ±0.2 per step, clamped to ±1, is added to the fixed direction before
		/// moving 0.6 of the sum.
		/// </summary>
		public static Vector2 digTunnel(float X, float Y, float xDir, float yDir, int Steps, int Size, bool Wet = false)
		{
			float x = X;
			float y = Y;
			try
			{
				float xDrift = 0f;
				float yDrift = 0f;
				float size = Size;
				// The start is clamped so the first diamond fits inside the grid. For Size 5 and
				// maxTilesX 4200, x is held within [6, 4194]. With Steps at 0, the clamped start
				// is what gets returned.
				x = MathHelper.Clamp(x, size + 1f, Main.maxTilesX - size - 1f);
				y = MathHelper.Clamp(y, size + 1f, Main.maxTilesY - size - 1f);
				for (int i = 0; i < Steps; i++)
				{
					for (int j = (int)(x - size); j <= x + size; j++)
					{
						for (int k = (int)(y - size); k <= y + size; k++)
						{
							// Size can grow to twice its starting value after the start is
							// clamped, so every cell is still checked against the grid bounds.
							if (Math.Abs(j - x) + Math.Abs(k - y) < size * (1.0 + genRand.Next(-10, 11) * 0.005) && j >= 0 && j < Main.maxTilesX && k >= 0 && k < Main.maxTilesY)
							{
								Main.tile[j, k].active(active: false);
								if (Wet)
								{
									Main.tile[j, k].liquid = byte.MaxValue;
								}
							}
						}
					}
					size += genRand.Next(-50, 51) * 0.03f;
					if (size < Size * 0.6)
					{
						size = Size * 0.6f;
					}
					if (size > Size * 2)
					{
						size = Size * 2f;
					}
					xDrift += genRand.Next(-20, 21) * 0.01f;
					yDrift += genRand.Next(-20, 21) * 0.01f;
					if (xDrift < -1f)
					{
						xDrift = -1f;
					}
					if (xDrift > 1f)
					{
						xDrift = 1f;
					}
					if (yDrift < -1f)
					{
						yDrift = -1f;
					}
					if (yDrift > 1f)
					{
						yDrift = 1f;
					}
					x += (xDir + xDrift) * 0.6f;
					y += (yDir + yDrift) * 0.6f;
				}
			}
			catch
			{
			}
			// The empty catch ends carving at the first exception, and the point reached so far is
			// still returned.
			return new Vector2(x, y);
		}

		/// <summary>
		/// Builds a solid shell in tileType, hollows an interior backed by wallType, and cuts a
		/// door on the side chosen by direction. It thickens the opposite wall and then places a
		/// chest, two windows, a table with seats and three banners. Shell, interior and opening
		/// must be cut in this order because each pass overwrites the one before it.
		/// </summary>
		public static void IslandHouse(int i, int j)
		{
			byte tileType = 202;
			byte wallType = 82;
			Vector2 position = new Vector2(i, j);
			int direction = 1;
			if (genRand.Next(2) == 0)
			{
				direction = -1;
			}
			int halfWidth = genRand.Next(7, 12);
			int height = genRand.Next(5, 7);
			// The floor height is taken from the column just past the door side, i + (halfWidth +
			// 2) * direction. The scan covers rows j - 15 to j + 29 and puts the floor one row
			// above the first active cell. If no cell is found, position.Y stays at j.
			position.X = i + (halfWidth + 2) * direction;
			for (int k = j - 15; k < j + 30; k++)
			{
				if (Main.tile[(int)position.X, k].active())
				{
					position.Y = k - 1;
					break;
				}
			}
			position.X = i;
			// Example: i 500, halfWidth 8, height 5 and floor 100 give a shell of columns 491 to
			// 509 and rows 93 to 102. Its two top corners, (491, 93) and (509, 93), are left
			// untouched, which bevels the roof.
			int left = (int)(position.X - halfWidth - 1f);
			int right = (int)(position.X + halfWidth + 1f);
			int top = (int)(position.Y - height - 1f);
			int bottom = (int)(position.Y + 2f);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x <= right; x++)
			{
				for (int y = top - 1; y < bottom + 1; y++)
				{
					if (y == top - 1 && (x == left || x == right))
					{
						continue;
					}
					Main.tile[x, y].active(active: true);
					Main.tile[x, y].liquid = 0;
					Main.tile[x, y].type = tileType;
					Main.tile[x, y].wall = 0;
					Main.tile[x, y].halfBrick(halfBrick: false);
					Main.tile[x, y].slope(0);
				}
			}
			// The interior loop covers columns i - halfWidth to i + halfWidth and rows position.Y
			// - height to position.Y, since bottom is exclusive. In the example that is 492 to 508
			// and 95 to 100. The shell pass cleared every wall there, so the wall test always
			// passes, and only the interior's top corners stay solid.
			left = (int)(position.X - halfWidth);
			right = (int)(position.X + halfWidth);
			top = (int)(position.Y - height);
			bottom = (int)(position.Y + 1f);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x <= right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					if ((y != top || (x != left && x != right)) && Main.tile[x, y].wall == 0)
					{
						Main.tile[x, y].active(active: false);
						Main.tile[x, y].wall = wallType;
					}
				}
			}
			// doorX is the shell's wall column on the direction side. Three rows are cleared
			// across 5 columns centred on it before the door tile is placed at floor level.
			int doorX = i + (halfWidth + 1) * direction;
			int floorY = (int)position.Y;
			for (int x = doorX - 2; x <= doorX + 2; x++)
			{
				Main.tile[x, floorY].active(active: false);
				Main.tile[x, floorY - 1].active(active: false);
				Main.tile[x, floorY - 2].active(active: false);
			}
			PlaceTile(doorX, floorY, 10, true, false, -1, 9);
			// sideX is i - (halfWidth + 2) * direction, one column outside the opposite wall. It
			// is filled from the interior's top row down to bottom + 1. With direction 1 and
			// halfWidth 8 that is column i - 10, next to the wall at i - 9.
			int sideX = i + (halfWidth + 1) * -direction - direction;
			for (int y = top; y <= bottom + 1; y++)
			{
				Main.tile[sideX, y].active(active: true);
				Main.tile[sideX, y].liquid = 0;
				Main.tile[sideX, y].type = tileType;
				Main.tile[sideX, y].wall = 0;
				Main.tile[sideX, y].halfBrick(halfBrick: false);
				Main.tile[sideX, y].slope(0);
			}
			int chestItem = 0;
			// houseCount is shared state: the first three houses get picks 0, 1 and 2 in order,
			// and later houses pick at random. It is incremented only after the chest is added.
			int chestPick = houseCount;
			if (chestPick > 2)
			{
				chestPick = genRand.Next(3);
			}
			if (chestPick == 0)
			{
				chestItem = 159;
			}
			else if (chestPick == 1)
			{
				chestItem = 65;
			}
			else if (chestPick == 2)
			{
				chestItem = 158;
			}
			AddBuriedChest(i, floorY - 3, chestItem, false, 13);
			houseCount++;
			int windowLeft = i - halfWidth / 2 + 1;
			int windowRight = i + halfWidth / 2 - 1;
			int windowHalfWidth = 1;
			// Windows are 3 columns wide, or 5 when halfWidth is 11. They are 3 rows tall, centred
			// on windowY, each placed halfWidth / 2 - 1 columns either side of i. With top 95 and
			// bottom 101, windowY is 97 and the windows span rows 96 to 98.
			if (halfWidth > 10)
			{
				windowHalfWidth = 2;
			}
			int windowY = (top + bottom) / 2 - 1;
			for (int x = windowLeft - windowHalfWidth; x <= windowLeft + windowHalfWidth; x++)
			{
				for (int y = windowY - 1; y <= windowY + 1; y++)
				{
					Main.tile[x, y].wall = 21;
				}
			}
			for (int x = windowRight - windowHalfWidth; x <= windowRight + windowHalfWidth; x++)
			{
				for (int y = windowY - 1; y <= windowY + 1; y++)
				{
					Main.tile[x, y].wall = 21;
				}
			}
			// The table sits halfWidth / 2 + 1 columns from i on the side away from the door, on
			// the floor row. Matching tiles are placed 2 columns to each side, and the left one's
			// two cells have frameX advanced by 18.
			int tableX = i + (halfWidth / 2 + 1) * -direction;
			PlaceTile(tableX, bottom - 1, 14, true, false, -1, 7);
			PlaceTile(tableX - 2, bottom - 1, 15, true, false, 0, 10);
			Main.tile[tableX - 2, bottom - 1].frameX += 18;
			Main.tile[tableX - 2, bottom - 2].frameX += 18;
			PlaceTile(tableX + 2, bottom - 1, 15, true, false, 0, 10);
			int bannerX = left + 1;
			int bannerY = top;
			PlaceTile(bannerX, bannerY, 91, true, false, -1, genRand.Next(7, 10));
			bannerX = right - 1;
			bannerY = top;
			PlaceTile(bannerX, bannerY, 91, true, false, -1, genRand.Next(7, 10));
			// The third banner goes one row down on the wall column away from the door: left when
			// direction is 1, otherwise right.
			if (direction > 0)
			{
				bannerX = left;
				bannerY = top + 1;
			}
			else
			{
				bannerX = right;
				bannerY = top + 1;
			}
			PlaceTile(bannerX, bannerY, 91, true, false, -1, genRand.Next(7, 10));
		}
	}
}
