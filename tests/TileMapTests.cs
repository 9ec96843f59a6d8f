/*
 * Deploys a hand-written TMX map with TileMap and checks what it builds under a map object at (10,
 * 20), with 16 pixels to a unit. The visible layer and the object group become children at
 * negative z, their tiles and objects become clones of the registered prefabs, and the map
 * properties and tile-to-world matrix are read back afterwards.
 */
using Map2D;
using UnityEngine;
using Xunit;

public class TileMapTests {
	// Box (gid 1) has the default pivot 0.5, Coin (gid 2) pivot 0; layer H is invisible.
	const string Xml = @"<map width=""4"" height=""3"" tilewidth=""32"" tileheight=""32"">
<properties><property name=""playerX"" value=""2""/><property name=""timeLimit"" value=""60""/></properties>
<tileset firstgid=""1"" name=""t"" tilewidth=""32"" tileheight=""32""><image source=""t.png"" width=""64"" height=""32""/>
<tile id=""0""><properties><property name=""prefab"" value=""Box""/></properties></tile>
<tile id=""1""><properties><property name=""prefab"" value=""Coin""/><property name=""x"" value=""0""/><property name=""y"" value=""0""/></properties></tile>
</tileset>
<layer name=""L"" width=""4"" height=""3""><data encoding=""csv"">
0,0,0,1,
0,2,0,0,
0,0,0,0
</data></layer>
<layer name=""H"" width=""4"" height=""3"" visible=""0""><data encoding=""csv"">1,1,1,1,1,1,1,1,1,1,1,1</data></layer>
<objectgroup name=""O""><properties><property name=""layer"" value=""Items""/></properties><object gid=""2"" x=""64"" y=""32""/></objectgroup>
</map>";

	/// <summary>
	/// Compares the name and the local position to four decimals, with z defaulting to 0.
	/// </summary>
	static void AssertAt(Transform t, string name, float x, float y, float z = 0f) {
		Assert.Equal(name, t.name);
		Assert.Equal(x, t.localPosition.x, 4);
		Assert.Equal(y, t.localPosition.y, 4);
		Assert.Equal(z, t.localPosition.z, 4);
	}

	[Fact]
	public void DeploysVisibleLayersAndObjectsAtTheirPositions() {
		Player.Reset();
		Resources.Register("Tiles/Box", new GameObject("Box"));
		Resources.Register("Tiles/Coin", new GameObject("Coin"));
		GameObject g = new GameObject("Map");
		g.transform.localPosition = new Vector3(10f, 20f, 0f);
		TileMap map = g.AddComponent<TileMap>();
		map.tileXml = new TextAsset(Xml);
		map.tileFolder = "Tiles";
		// 16 rather than 32, so a tile is 2 units and scaling shows
		map.unit = 16f;
		map.Deploy();

		// Layer H is invisible, so only L and the object group O become children.
		Assert.Equal(2, g.transform.childCount);
		Transform layer = g.transform.GetChild(0), objects = g.transform.GetChild(1);
		AssertAt(layer, "L", 0f, 0f, -1f);
		AssertAt(objects, "O", 0f, 0f, -2f);
		// The object group's layer property sets its game object's layer.
		Assert.Equal(LayerMask.NameToLayer("Items"), objects.gameObject.layer);
		Assert.Equal(2, layer.childCount);
		// (3, top row): 3*32+16 = 112, 3*32-16 = 80
		AssertAt(layer.GetChild(0), "Box(Clone)", 7f, 5f);
		// (1, middle row), pivot 0: 32, 2*32 = 64
		AssertAt(layer.GetChild(1), "Coin(Clone)", 2f, 4f);
		Assert.Equal(1, objects.childCount);
		// y flipped: 96 - 32 - 1 = 63
		AssertAt(objects.GetChild(0), "Coin(Clone)", 4f, 63f / 16f);

		Assert.Equal("2", map.Properties["playerX"]);
		// Tile (1, 1) lands at world (12, 22), one 2-unit tile on from the map's position of (10,
		// 20) on each axis.
		Vector3 p = map.TileToWorldMatrix().MultiplyPoint(new Vector3(1f, 1f, 0f));
		Assert.Equal(new Vector3(12f, 22f, 0f), p);
	}
}
