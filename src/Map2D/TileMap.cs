/*
 * Builds a scene from a Tiled-format XML map. TileMap.Start calls Deploy, which first calls Load:
 * TileData parses the map once into TileSets and Layers, then each TileSet loads its prefabs from
 * Resources. DeployMap then has each Layer instantiate a prefab for each nonzero tile or object,
 * under one child GameObject per layer, at pixel positions divided by unit. ClearTiles destroys
 * those instances but keeps the parsed data, while Clear also drops the data so the next Load
 * parses again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using UnityEngine;

namespace Map2D
{
	/// <summary>
	/// One map layer. The CSV constructor fills _layerData for a tile layer, the XmlNodeList
	/// constructor fills _objectData for an object group, and Deploy uses whichever is set.
	/// </summary>
	public class Layer
	{
		private int _layerWidth;
		private int _layerHeight;
		private int _tileWidth;
		private int _tileHeight;
		private string[] _layerData;
		private XmlNodeList _objectData;
		private string _name;
		
		/// <summary>
		/// Created on the first instantiated tile, so a layer with no prefab tiles leaves no
		/// GameObject.
		/// </summary>
		private GameObject layerObject;
		
		private string _layerName;
		private string _tagName;
		
		private List<GameObject> tileObjects = new List<GameObject>();
		
		public Layer(int layerWidth, int layerHeight, int tileWidth, int tileHeight, string csvData, string name, XmlNode properties)
		{
			_layerWidth = layerWidth;
			_layerHeight = layerHeight;
			_tileWidth = tileWidth;
			_tileHeight = tileHeight;
			// The CSV text keeps its line breaks, so a cell can hold a line break before its
			// number; _DeployTiles trims each cell before parsing.
			_layerData = csvData.Split(',');
			_name = name;
			
			if (properties != null)
			{
				foreach ( XmlNode property in properties.ChildNodes )
				{
					// Only the layer and tag properties are read; other names are ignored, and a
					// repeated name overwrites the earlier value.
					switch ( property.Attributes["name"].InnerText )
					{
					case "layer":
						_layerName = property.Attributes["value"].InnerText;
						break;
						
					case "tag":
						_tagName = property.Attributes["value"].InnerText;
						break;
					}
				}
			}
		}
		
		public Layer(int layerWidth, int layerHeight, int tileWidth, int tileHeight, XmlNodeList objectData, string name, XmlNode properties)
		{
			_layerWidth = layerWidth;
			_layerHeight = layerHeight;
			_tileWidth = tileWidth;
			_tileHeight = tileHeight;
			_objectData = objectData;
			_name = name;
			
			if (properties != null)
			{
				foreach ( XmlNode property in properties.ChildNodes )
				{
					switch ( property.Attributes["name"].InnerText )
					{
					case "layer":
						_layerName = property.Attributes["value"].InnerText;
						break;
						
					case "tag":
						_tagName = property.Attributes["value"].InnerText;
						break;
					}
				}
			}
		}
		
		public void Deploy(GameObject parent, List<TileSet> tilesets, float units, string relativePath)
		{	
			if (_layerData != null)
			{
				_DeployTiles(parent, tilesets, units);
			}
			else if ( _objectData != null )
			{
				_DeployObjects(parent, tilesets, units);
			}
		}
		
		/// <summary>
		/// Destroying the layer object also destroys every tile instance parented under it; the
		/// list only drops its references.
		/// </summary>
		public void Clear()
		{
			if (layerObject != null)
			{
				GameObject.DestroyImmediate(layerObject);
				layerObject = null ;
			}
			tileObjects.Clear () ;
		}
		
		private void _DeployTiles (GameObject parent, List<TileSet> tilesets, float units)
		{
			int tileCountX = _layerWidth;
			int tileCountY = _layerHeight;
			int tileCount = tileCountX * tileCountY;
			// Cells are read in row-major order, so the layer data must hold width times height
			// entries.
			for (int i = 0; i < tileCount; i++)
			{
				int mapX = i % tileCountX;
				// Flips rows so the first CSV row lands highest: with height 10, index 0 gives
				// mapY 9 and the last row gives 0.
				int mapY = _layerHeight - Mathf.FloorToInt(i / _layerWidth) - 1;
				
				int tileId = int.Parse(_layerData[i].Trim());
				// Gid 0 is an empty cell.
				if ( tileId == 0 )
				{
					continue;
				}
				
				// The first tileset whose gid range holds the id is used.
				foreach ( TileSet tileset in tilesets )
				{
					if( tileset.IsTileset(tileId) )
					{
						// Prefabのオフセットを反映させます。
						GameObject prefab = tileset.GetPrefab( tileId );
						if ( prefab != null )
						{
							// Converts the cell to pixels plus the tile's pivot, with y measured
							// down from the cell's top: tile size 32 and pivot 0.5,0.5 turn cell
							// (3,9) into (112,304). Without a prefab the cell indices stay, but
							// _CreateTileObject then creates nothing.
							Vector2 prefabPosition = tileset.PrefabPosition( tileId );
							mapX = mapX * _tileWidth + (int)( _tileWidth * prefabPosition.x );
							mapY = (mapY + 1) * _tileHeight - (int)( _tileHeight * prefabPosition.y );
						}
						
						_CreateTileObject( parent, tileset, tileId, mapX, mapY, units );
						break;
					}
				}
			}
		}
		
		private void _DeployObjects (GameObject parent, List<TileSet> tilesets, float units)
		{
			foreach (XmlNode objectNode in _objectData)
			{
				// Object positions are in pixels, not cells, and get no pivot offset.
				int tileId = int.Parse(objectNode.Attributes["gid"].InnerText);
				int mapX = int.Parse(objectNode.Attributes["x"].InnerText);
				int mapY = int.Parse(objectNode.Attributes["y"].InnerText);
				// マップチップUniMapOnlineでは、Tiled QT Editorで使用する座標系で記述さるています。
				// しかしUniMapのためにTiled QT Editorの座標系からUnityの座標系に変換させます。
				int mapHeight = _layerHeight * _tileHeight;
				// For a map 10 tiles high with 32-pixel tiles, y 64 becomes 320 minus 64 minus 1,
				// which is 255.
				mapY = mapHeight - mapY - 1;
				
				foreach ( TileSet tileset in tilesets )
				{
					if( tileset.IsTileset(tileId) )
					{
						_CreateTileObject( parent, tileset, tileId, mapX, mapY, units );
						break;
					}
				}
			}
		}
		
		private GameObject _CreateTileObject(GameObject parent, TileSet tileset, int tileId, int mapX, int mapY, float units)
		{
			if (layerObject == null)
			{
				layerObject = new GameObject();
				layerObject.isStatic = parent.isStatic;
				layerObject.name = _name;
				layerObject.transform.parent = parent.transform;
				
				if (! string.IsNullOrEmpty(_layerName))
				{
					layerObject.layer = LayerMask.NameToLayer(_layerName);
				}
				if (! string.IsNullOrEmpty(_tagName))
				{
					layerObject.tag = _tagName;
				}
				
				// The layer is parented first, so childCount includes it: on an empty parent the
				// first layer sits at z -1 and the next at -2.
				layerObject.transform.localPosition = new Vector3(0f, 0f, -parent.transform.childCount);
				layerObject.transform.localRotation = Quaternion.identity;
				layerObject.transform.localScale = Vector3.one;
			}
			
			GameObject prefab = tileset.GetPrefab(tileId);
			if (prefab != null)
			{
				GameObject createObject = (GameObject)UnityEngine.Object.Instantiate( prefab );
				
				// Maintain prefab data.
				Vector3 lscale = createObject.transform.localScale;
				Quaternion rotation = createObject.transform.rotation;
				tileObjects.Add(createObject);
				
				createObject.transform.parent = layerObject.transform;
				// Pixels become units: with unit 100, x 112 gives 1.12.
				createObject.transform.localPosition = new Vector3(mapX / units, mapY / units, 0f);
				createObject.transform.localRotation = rotation;
				createObject.transform.localScale = lscale;
				return createObject;
			}
			// A tile whose id has no loaded prefab produces nothing.
			return null;
		}
	}
	
	/// <summary>
	/// One tileset: its gid range and the prefabs named by its tiles' prefab properties.
	/// </summary>
	public class TileSet
	{
		private int _firstGid;
		private int _tileWidth;
		private int _tileHeight;
		private int _width;
		private int _height;
		/// <summary>
		/// Keyed by the tile's local id, which is its gid minus _firstGid.
		/// </summary>
		private Dictionary<int, string> _prefabNames;
		private Dictionary<int, Vector2> _prefabsPosition;
		private Dictionary<int, GameObject> _prefabs = new Dictionary<int, GameObject>();
		
		public TileSet(int firstGid, int tileWidth, int tileHeight, int width, int height, string source, Dictionary<int, string> prefabNames, Dictionary<int, Vector2> prefabsPosition)
		{
			_firstGid = firstGid;
			_tileWidth = tileWidth;
			_tileHeight = tileHeight;
			_width = width;
			_height = height;
			_prefabNames = prefabNames;
			_prefabsPosition = prefabsPosition;
		}
		
		public bool IsTileset(int gid)
		{
			// The tile count is whole columns times whole rows of the image: firstgid 1 with a 256
			// by 128 image of 32-pixel tiles covers gids 1 to 32.
			return _firstGid <= gid && gid < _firstGid + (_width / _tileWidth) * (_height / _tileHeight);
		}
		
		public void LoadResource(string relativePath)
		{
			foreach (KeyValuePair<int, string> prefab in _prefabNames)
			{
				// An empty relativePath loads the bare prefab name; a prefab that is not found
				// leaves a null entry, and GetPrefab then returns null.
				string path = (relativePath == string.Empty) ? prefab.Value : relativePath + "/" + prefab.Value;
				_prefabs[prefab.Key] = UnityEngine.Resources.Load<GameObject>(path);
			}
		}
		
		public GameObject GetPrefab(int gid)
		{
			GameObject prefab = null;
			_prefabs.TryGetValue(gid - _firstGid, out prefab);
			return prefab;
		}
		
		public Vector2 PrefabPosition(int gid)
		{
			// Throws if the tile had no tile node; _DeployTiles calls it only after GetPrefab
			// found a prefab, and each tile with a prefab got a position entry.
			return _prefabsPosition[gid - _firstGid];
		}
	}
	
	/// <summary>
	/// Holds one parsed map: its size, properties, tilesets and layers in document order.
	/// </summary>
	public class TileData
	{
		private List<TileSet> _tileSets;
		private List<Layer> _layers;
		private TextAsset _tileXml;
		private string _relativePath;
		
		private int _mapWidth;
		private int _mapHeight;
		private int _tileWidth;
		private int _tileHeight;
		private Dictionary<string, string> _properties;
		
		private bool _isLoaded = false;
		
		public TileData(TextAsset tileXml, string relativePath)
		{
			_tileXml = tileXml;
			_tileSets = new List<TileSet>();
			_layers = new List<Layer>();
			_properties = new Dictionary<string, string>();
			_relativePath = relativePath;
		}
		
		public void Load()
		{
			if (!_isLoaded)
			{
				// The flag is set before parsing, so Load runs at most once even if parsing
				// throws.
				_isLoaded = true;
				_ParseData(_relativePath);
				
				foreach (TileSet tileset in _tileSets)
				{
					tileset.LoadResource(_relativePath);
				}
			}
		}
		
		public void DeployMap(GameObject parent, string relativePath, float unit)
		{
			foreach (Layer layer in _layers)
			{
				layer.Deploy(parent, _tileSets, unit, relativePath);
			}
		}
		
		/// <summary>
		/// Parsed layers stay, so DeployMap can build the map again without reparsing.
		/// </summary>
		public void Clear()
		{
			if ( _layers != null )
			{
				foreach ( Layer layer in _layers )
				{
					layer.Clear();
				}
			}
		}
		
		public int Width() { return _tileWidth * _mapWidth; }
		public int Height() { return _tileHeight * _mapHeight; }
		
		public Dictionary<string, string> Properties { get {
				return _properties;
			} }
		
		public int TileWidth { get { return _tileWidth; } }
		public int TileHeight { get { return _tileHeight; } }
		
		private void _ParseData(string relativePath)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// No external DTDs or entities are fetched while loading.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(_tileXml.text);
			XmlNodeList xnl = xmlDoc.DocumentElement.ChildNodes;
			XmlNode mapNode = xmlDoc.DocumentElement;
			
			_mapWidth = int.Parse(mapNode.Attributes["width"].InnerText);
			_mapHeight = int.Parse(mapNode.Attributes["height"].InnerText);
			_tileWidth = int.Parse(mapNode.Attributes["tilewidth"].InnerText);
			_tileHeight = int.Parse(mapNode.Attributes["tileheight"].InnerText);
			
			foreach (XmlNode node in xnl)
			{
				if (node.Name == "properties")
				{
					foreach ( XmlNode prop in node.ChildNodes )
					{
						// Dictionary.Add throws if two map properties share a name.
						_properties.Add( prop.Attributes["name"].InnerText, prop.Attributes["value"].InnerText );
					}
				}
				
				if (node.Name == "tileset")
				{
					XmlNode tilesetNode = null;
					if ( node.Attributes["source"] != null )
					{
						string sourceName = node.Attributes["source"].InnerText;
						// Only the file name is kept: source "../tiles/ground.tsx" with
						// relativePath "Maps" loads the TextAsset at "Maps/ground" from Resources.
						sourceName = Path.GetFileNameWithoutExtension(sourceName);
						string sourcePath = "";
						
						if ( relativePath == string.Empty )
						{
							sourcePath = sourceName;
						}
						else
						{
							sourcePath = relativePath + "/" + sourceName;
						}
						
						TextAsset asset = UnityEngine.Resources.Load<TextAsset>( sourcePath );
						XmlDocument tilesetXmlDoc = new XmlDocument();
						tilesetXmlDoc.XmlResolver = null;
						tilesetXmlDoc.LoadXml(asset.text);
						tilesetNode = tilesetXmlDoc.SelectSingleNode("tileset");
					}
					else
					{
						tilesetNode = node;
					}
					
					XmlNode image = tilesetNode.SelectSingleNode("image");
					
					// firstgid is read from the map's own node, even for an external tileset.
					int firstGid = int.Parse(node.Attributes["firstgid"].InnerText);
					int tileWidth = int.Parse(tilesetNode.Attributes["tilewidth"].InnerText);
					int tileHeight = int.Parse(tilesetNode.Attributes["tileheight"].InnerText);
					int width = int.Parse(image.Attributes["width"].InnerText);
					int height = int.Parse(image.Attributes["height"].InnerText);
					string source = image.Attributes["source"].InnerText;
					source = Path.GetFileNameWithoutExtension(source);
					
					Dictionary<int, string> prefabs = new Dictionary<int, string>();
					Dictionary<int, Vector2> prefabsPosition = new Dictionary<int, Vector2> ();
					XmlNodeList tileNodeList = tilesetNode.SelectNodes("tile");
					foreach ( XmlNode tileNode in tileNodeList )
					{
						int tileId = int.Parse(tileNode.Attributes["id"].InnerText);
						
						// 存在する場合は初期位置を取得します。
						Vector2 pivot = new Vector2 (0.5f, 0.5f);
						// The pivot defaults to the cell center and the x and y properties
						// override it; every tile node gets an entry, even without properties.
						if ( tileNode.SelectSingleNode("properties") != null )
						{
							foreach ( XmlNode prop in tileNode.SelectSingleNode("properties") )
							{
								string propName = prop.Attributes["name"].InnerText;
								switch ( propName )
								{
								case "prefab":
									// A second prefab property on the same tile makes Add throw.
									prefabs.Add( tileId, prop.Attributes["value"].InnerText );
									break;
								case "x":
									pivot.x = float.Parse( prop.Attributes["value"].InnerText );
									break;
								case "y":
									pivot.y = float.Parse( prop.Attributes["value"].InnerText );
									break;
								}
							}
						}
						prefabsPosition [tileId] = pivot;
					}
					
					TileSet set = new TileSet(firstGid, tileWidth, tileHeight, width, height, source, prefabs, prefabsPosition);
					_tileSets.Add(set);
				}
				
				if (node.Name == "layer")
				{
					XmlNode data = node.SelectSingleNode("data");
					
					// Layer splits this on commas, so the data must be CSV-encoded.
					string tiles = data.InnerText;
					int layerWidth = _mapWidth;
					int layerHeight = _mapHeight;
					int tileWidth = _tileWidth;
					int tileHeight = _tileHeight;
					string name = node.Attributes["name"].InnerText;
					
					// Tiled Editorの不可視属性がある場合は無視します。
					if ( node.Attributes["visible"] != null && node.Attributes["visible"].InnerText == "0" )
					{
						continue;
					}
					
					// Layers take the map's size, not any size given on the layer node.
					Layer layer = new Layer(layerWidth, layerHeight, tileWidth, tileHeight, tiles, name, node.SelectSingleNode("properties"));
					_layers.Add(layer);
				}
				
				if (node.Name == "objectgroup")
				{
					XmlNodeList data = node.SelectNodes("object");
					
					int layerWidth = _mapWidth;
					int layerHeight = _mapHeight;
					int tileWidth = _tileWidth;
					int tileHeight = _tileHeight;
					string name = node.Attributes["name"].InnerText;
					
					// Tiled Editorの不可視属性がある場合は無視します。
					if ( node.Attributes["visible"] != null && node.Attributes["visible"].InnerText == "0" )
					{
						continue;
					}
					
					Layer layer = new Layer(layerWidth, layerHeight, tileWidth, tileHeight, data, name, node.SelectSingleNode("properties"));
					_layers.Add(layer);
				}
			}
		}
	}
	
	public class TileMap : MonoBehaviour
	{
		/// <summary>
		/// Pixels per scene unit; every position and size is divided by it.
		/// </summary>
		public float unit;
		public string tileFolder;
		public TextAsset tileXml;
		
		private TileData _tileData;
		
		private bool _isLoaded = false;
		private bool _isDeployed = false;
		
		public TileMap()
		{
		}
		
		
		public void Start ()
		{
			Deploy();
		}
		
		public void Load()
		{
			if (!_isLoaded)
			{
				_isLoaded = true;		
				
				if (_tileData == null)
				{
					_tileData = new TileData(tileXml, tileFolder);
				}
				
				_tileData.Load();
			}
		}
		
		/// <summary>
		/// Loads on demand and marks the map deployed before building it, so repeat calls do
		/// nothing until ClearTiles or Clear.
		/// </summary>
		public void Deploy()
		{
			if (!_isDeployed)
			{
				Load();
				
				_isDeployed = true;
				_tileData.DeployMap(this.gameObject, tileFolder, unit);
			}
		}
		
		public void ClearTiles()
		{
			_isDeployed = false;
			
			if ( _tileData != null )
			{
				_tileData.Clear();
			}
		}
		
		/// <summary>
		/// Dropping _tileData makes the next Load parse tileXml again.
		/// </summary>
		public void Clear()
		{
			ClearTiles();
			
			_tileData = null;
			_isLoaded = false;
			_isDeployed = false;
		}
		
		/// <summary>
		/// These need Load first, since _tileData is null until then.
		/// </summary>
		public float Width() { return _tileData.Width()/unit; }
		public float Height() { return _tileData.Height()/unit; }
		public float TileWidth() { return _tileData.TileWidth/unit; }
		public float TileHeight() { return _tileData.TileHeight/unit; }
		
		public Dictionary<string, string> Properties { get { return _tileData.Properties; } }
		
		public bool IsLoaded { get { return _isLoaded; } }
		public bool IsDeployed { get { return _isDeployed; } }
		
		/// <summary>
		/// Scales tile coordinates to world space: with 32-pixel tiles and unit 100, tile (2,3)
		/// maps to local (0.64,0.96) before the transform's local-to-world matrix applies.
		/// </summary>
		public Matrix4x4 TileToWorldMatrix() {
			Matrix4x4 tileToLocalMatrix = new Matrix4x4();
			tileToLocalMatrix.SetTRS(new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity, new Vector3(TileWidth(), TileHeight(), 1.0f));
			return this.transform.localToWorldMatrix * tileToLocalMatrix;
		}
	}
}
