// The library's start: makes a world of sky over dirt, runs one generator on it and prints the
// tiles that the call changed.
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Terraria;

string name = args.Length > 0 ? args[0] : "";
// digTunnel takes seven arguments after the name and every other generator takes two (x, y); an
// optional seed may follow them.
int argCount = name == "digTunnel" ? 7 : 2;
if (args.Length < 1 + argCount)
{
	Console.Error.WriteLine("usage: NAME x y [seed], NAME one of CloudIsland CloudLake FloatingIsland IslandHouse Caverer;");
	Console.Error.WriteLine("       digTunnel X Y xDir yDir Steps Size Wet [seed]");
	return 2;
}
// Fills every row from the middle down with active tiles of the default type 0, which prints as
// '#'.
for (int x = 0; x < Main.maxTilesX; x++)
{
	for (int y = Main.maxTilesY / 2; y < Main.maxTilesY; y++)
	{
		Main.tile[x, y].active(active: true);
	}
}
if (args.Length > 1 + argCount)
{
	// The seed sits right after the generator's arguments; for example, "CloudIsland 150 200 42"
	// reads args[3] as 42.
	WorldGen.genRand = new Random(int.Parse(args[1 + argCount]));
}
// Parses with the invariant culture so that "1.5" reads the same in any locale; the (int) casts
// below then truncate the value.
float number(int n) => float.Parse(args[n], CultureInfo.InvariantCulture);
Tile[,] before = (Tile[,])Main.tile.Clone();
Vector2? end = null;
switch (name)
{
	case "CloudIsland":
		WorldGen.CloudIsland((int)number(1), (int)number(2));
		break;
	case "CloudLake":
		WorldGen.CloudLake((int)number(1), (int)number(2));
		break;
	case "FloatingIsland":
		WorldGen.FloatingIsland((int)number(1), (int)number(2));
		break;
	case "IslandHouse":
		WorldGen.IslandHouse((int)number(1), (int)number(2));
		break;
	case "Caverer":
		WorldGen.Caverer((int)number(1), (int)number(2));
		break;
	case "digTunnel":
		end = WorldGen.digTunnel(number(1), number(2), number(3), number(4), (int)number(5), (int)number(6), bool.Parse(args[7]));
		break;
	default:
		Console.Error.WriteLine($"unknown generator: {name}");
		return 2;
}

// If no tile changes, right stays -1 and top stays above bottom, so the row loop prints nothing.
int left = int.MaxValue;
int top = int.MaxValue;
int right = -1;
int bottom = -1;
for (int x = 0; x < Main.maxTilesX; x++)
{
	for (int y = 0; y < Main.maxTilesY; y++)
	{
		// The default struct Equals compares every field, so a change of frame, wall or liquid
		// also counts.
		if (!Main.tile[x, y].Equals(before[x, y]))
		{
			left = Math.Min(left, x);
			right = Math.Max(right, x);
			top = Math.Min(top, y);
			bottom = Math.Max(bottom, y);
		}
	}
}
Console.WriteLine(right < 0 ? "no tile changed" : $"tiles changed in columns {left}..{right}, rows {top}..{bottom}:");
for (int y = top; y <= bottom; y++)
{
	char[] row = new char[right - left + 1];
	for (int x = left; x <= right; x++)
	{
		row[x - left] = symbol(Main.tile[x, y]);
	}
	Console.WriteLine(new string(row));
}
foreach (Chest chest in Main.chest)
{
	if (chest != null)
	{
		// Only nonzero item ids are listed, because 0 marks an empty slot.
		Console.WriteLine($"chest at {chest.x},{chest.y} holds items: {string.Join(" ", Array.FindAll(chest.item, item => item != 0))}");
	}
}
if (end != null)
{
	Console.WriteLine($"digTunnel ended at {end.Value.X.ToString(CultureInfo.InvariantCulture)},{end.Value.Y.ToString(CultureInfo.InvariantCulture)}");
}
return 0;

// One character a tile, as the README's legend gives them.
static char symbol(Tile tile)
{
	if (tile.active())
	{
		switch (tile.type)
		{
			case 0:
				return '#';
			case 189:
				return 'c';
			case 196:
				return 'r';
			case 202:
				return 'H';
			case 10:
				return 'D';
			case 14:
				return 'T';
			case 15:
				return 'h';
			case 21:
				return 'C';
			case 91:
				return 'b';
			default:
				return '?';
		}
	}
	// A cell without a block shows its liquid first, then its wall.
	if (tile.liquid > 0)
	{
		return '~';
	}
	return tile.wall > 0 ? 'w' : '.';
}
