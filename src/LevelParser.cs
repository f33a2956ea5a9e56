using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

// Reads a level file (XML) into the lists GameTransition builds the level from.
public class LevelParser {
	public List<Vector3> levelBezierPoints;
	public List<MeshObject> levelMeshObjects;
	public List<LevelObjectDef> levelObjects;
	public List<LevelObjectDef> levelPickups;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float lowestPoint;

	// The file's root element. Vector3 x, y, z and LevelObjectDef type and rotation are written as
	// attributes; a missing one reads as 0. For example:
	// <level><start y="1"/><end x="40" y="1"/><ground x="-5"/><ground x="55"/>
	// <object type="flag1.png"><position x="40" y="1"/><scale x="1" y="1" z="1"/></object>
	// <pickup type="coin.png">...</pickup><mesh><point x="1" y="2" x2="1" y2="1"/>...</mesh></level>
	[XmlRoot("level")]
	public class LevelFile {
		public Vector3 start;
		public Vector3 end;
		[XmlElement("ground")] public List<Vector3> ground = new List<Vector3>();
		[XmlElement("mesh")] public List<MeshObject> meshes = new List<MeshObject>();
		[XmlElement("object")] public List<LevelObjectDef> objects = new List<LevelObjectDef>();
		[XmlElement("pickup")] public List<LevelObjectDef> pickups = new List<LevelObjectDef>();
	}

	private static XmlSerializer serializer;

	public void LoadLevelWithName(string name, bool isCustom) {
		string xml;
		if (isCustom) {
			xml = File.ReadAllText(Path.Combine(Application.persistentDataPath, name + ".xml"));
		} else {
			xml = ((TextAsset) Resources.Load("Levels/" + name)).text;
		}

		// One serializer for every load: each new one with overrides builds another assembly.
		if (serializer == null) {
			XmlAttributeOverrides overrides = new XmlAttributeOverrides();
			foreach (string field in new string[] {"x", "y", "z"}) {
				overrides.Add(typeof(Vector3), field, AsAttribute());
			}
			overrides.Add(typeof(LevelObjectDef), "type", AsAttribute());
			overrides.Add(typeof(LevelObjectDef), "rotation", AsAttribute());
			serializer = new XmlSerializer(typeof(LevelFile), overrides);
		}
		LevelFile level = (LevelFile) serializer.Deserialize(new StringReader(xml));

		levelBezierPoints = level.ground;
		levelMeshObjects = level.meshes;
		levelObjects = level.objects;
		levelPickups = level.pickups;
		startPosition = level.start;
		endPosition = level.end;

		lowestPoint = float.MaxValue;
		foreach (Vector3 point in levelBezierPoints) {
			lowestPoint = Mathf.Min(lowestPoint, point.y);
		}
		foreach (MeshObject mesh in levelMeshObjects) {
			foreach (MeshPoint point in mesh.MeshPoints) {
				lowestPoint = Mathf.Min(lowestPoint, Mathf.Min(point.y, point.y2));
			}
		}
	}

	private static XmlAttributes AsAttribute() {
		XmlAttributes attributes = new XmlAttributes();
		attributes.XmlAttribute = new XmlAttributeAttribute();
		return attributes;
	}
}
