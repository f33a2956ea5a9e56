// Stand-in for 2D Toolkit's sprites, text meshes and animator: blank one-unit sprites that keep their names and text.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public void SetSprite(string name) { spriteName = name; }
	public Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string clipName = "";
	public bool Playing;
	public void Play() { Playing = true; }
	public void Play(string name) { clipName = name; Playing = true; }
}
