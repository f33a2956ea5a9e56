/*
 * Plain data for one placed level object: position, scale, one rotation angle and a type string.
 */
using System.Xml.Serialization;

//-----------------------------------------------------------------------------
public class LevelObjectDef
{
	// Define all
	public UnityEngine.Vector3 position;
	public UnityEngine.Vector3 scale;
	public float rotation;
	public string type;
}
