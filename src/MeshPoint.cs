using System.Xml.Serialization;

// One step of a MeshObject's strip: x, y on its upper edge and x2, y2 on its lower edge.
public class MeshPoint
{
	[XmlAttribute] public float x;
	[XmlAttribute] public float y;
	[XmlAttribute] public float x2;
	[XmlAttribute] public float y2;
}
