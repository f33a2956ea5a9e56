using System.Collections.Generic;
using System.Xml.Serialization;

// An extra terrain piece of a level: a strip through its points, built by GameTransition.
public class MeshObject
{
	[XmlElement("point")] public List<MeshPoint> MeshPoints;
}
