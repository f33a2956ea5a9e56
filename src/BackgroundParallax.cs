/*
 * Builds three scrolling background layers: back, middle and front. Each layer is a parent object
 * under this one that holds the original sprite plus enough copies to cover the screen. Update
 * moves each parent left at its own speed and shifts it right by one tile width when it passes
 * minus that width, so the scroll loops. StopParallax and RunParallax pause and resume the
 * movement.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour 
{
	/// <summary>
	/// These are world units per second, since Update scales them by Time.deltaTime. Start negates
	/// them so the layers move left.
	/// </summary>
	public float backSpriteMoveSpeed = 0.8f;
	public float middleSpriteMoveSpeed = 1.2f;
	public float frontSpriteMoveSpeed = 2.0f;
	
	public tk2dBaseSprite backSpriteToRepeat;
	public tk2dBaseSprite middleSpriteToRepeat;
	public GameObject frontObjectToRepeat;
	
	private Vector3 backMoveVector;
	private Vector3 middleMoveVector;
	private Vector3 frontMoveVector;
	
	/// <summary>
	/// One tile's world width per layer. It sets both the spacing between copies and the wrap
	/// distance in Update. It stays 0 if the layer's sprite is unassigned.
	/// </summary>
	private float backSpriteWorldWidth;
	private float middleSpriteWorldWidth;
	private float frontSpriteWorldWidth;
	
	private GameObject backSprites;
	private GameObject middleSprites;
	private GameObject frontSprites;
	
	private bool doUpdate;
	
	// Use this for initialization
	void Start () 
	{
		// Scrolling is on from the start, with no call to RunParallax needed.
		doUpdate = true;
		backMoveVector = new Vector3(-backSpriteMoveSpeed,0f,0f);
		middleMoveVector = new Vector3(-middleSpriteMoveSpeed,0f,0f);
		frontMoveVector = new Vector3(-frontSpriteMoveSpeed,0f,0f);
		
		
		float spriteWidth = 0f;
		float count = 0f;
		float worldWidthCount = 0f;
		

		//back sprite
		backSprites = new GameObject();
		backSprites.transform.name = "Back Parallax";
		backSprites.transform.parent = gameObject.transform;
		// The parent is created even with no sprite assigned, so Update can always move it.
		if(backSpriteToRepeat != null)
		{
			// The original is reparented so it scrolls together with its copies.
			backSpriteToRepeat.gameObject.transform.parent = backSprites.transform;
			
			// The bounds width times scale is used only to count tiles against Screen.width/100;
			// the renderer width sets where each copy goes. For example, with a target of 10.24
			// and spriteWidth 4, count goes 4, 8, 12, which makes three copies.
			spriteWidth = backSpriteToRepeat.GetBounds().size.x * backSpriteToRepeat.scale.x;
			backSpriteWorldWidth = backSpriteToRepeat.renderer.bounds.size.x;
			
			count = 0f;
			worldWidthCount = 0f;
			while(count < Screen.width/100f)
			{
				count+= spriteWidth;
				worldWidthCount += backSpriteWorldWidth;
				
				// Copies are placed at one, two, three tile widths to the right of the original's
				// world position.
				tk2dBaseSprite newSprite = (tk2dBaseSprite) Instantiate(backSpriteToRepeat,
					backSpriteToRepeat.transform.position + new Vector3(worldWidthCount,0f,0f), Quaternion.identity);
				newSprite.gameObject.transform.parent = backSprites.transform;
			}
		}

		middleSprites = new GameObject();
		middleSprites.transform.name = "Middle Parallax";
		middleSprites.transform.parent = gameObject.transform;
		if(middleSpriteToRepeat != null)
		{
			middleSpriteToRepeat.gameObject.transform.parent = middleSprites.transform;
			
			spriteWidth = middleSpriteToRepeat.GetBounds().size.x * middleSpriteToRepeat.scale.x;
			middleSpriteWorldWidth = middleSpriteToRepeat.renderer.bounds.size.x;
			
			count = 0f;
			worldWidthCount = 0f;
			while(count < Screen.width/100f)
			{
				count+= spriteWidth;
				worldWidthCount += middleSpriteWorldWidth;
				
				tk2dBaseSprite newSprite = (tk2dBaseSprite) Instantiate(middleSpriteToRepeat,
					middleSpriteToRepeat.transform.position + new Vector3(worldWidthCount,0f,0f), Quaternion.identity);
				newSprite.gameObject.transform.parent = middleSprites.transform;
			}
		}
		
		frontSprites = new GameObject();
		frontSprites.transform.name = "Front Parallax";
		frontSprites.transform.parent = gameObject.transform;
		if(frontObjectToRepeat != null)
		{
			frontObjectToRepeat.transform.parent = frontSprites.transform;
			
			// The front object must carry a tk2dBaseSprite, because its bounds are read here.
			tk2dBaseSprite sprite = frontObjectToRepeat.GetComponent<tk2dBaseSprite>();
			spriteWidth = sprite.GetBounds().size.x * sprite.scale.x;
			frontSpriteWorldWidth = frontObjectToRepeat.renderer.bounds.size.x;
			
			count = 0f;
			worldWidthCount = 0f;
			while(count < Screen.width/100f)
			{
				count+= spriteWidth;
				worldWidthCount += frontSpriteWorldWidth;
				
				GameObject newSprite = (GameObject) Instantiate(frontObjectToRepeat,
					frontObjectToRepeat.transform.position + new Vector3(worldWidthCount,0f,0f), Quaternion.identity);
				newSprite.transform.parent = frontSprites.transform;
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!doUpdate)
			return;
		
		backSprites.transform.localPosition += backMoveVector * Time.deltaTime;
		middleSprites.transform.localPosition += middleMoveVector * Time.deltaTime;
		frontSprites.transform.localPosition += frontMoveVector * Time.deltaTime;
		
		// Example: with a width of 5, x = -5.01 becomes -0.01. The tiles are spaced one width
		// apart, so the view looks the same after the jump.
		if(backSprites.transform.position.x < -backSpriteWorldWidth)
			backSprites.transform.position += new Vector3(backSpriteWorldWidth,0f,0f);
		if(middleSprites.transform.position.x < -middleSpriteWorldWidth)
			middleSprites.transform.position += new Vector3(middleSpriteWorldWidth,0f,0f);
		if(frontSprites.transform.position.x < -frontSpriteWorldWidth)
			frontSprites.transform.position += new Vector3(frontSpriteWorldWidth,0f,0f);
	}
	
	public void RunParallax()
	{
		doUpdate = true;
	}
	
	/// <summary>
	/// The layers freeze at their current offsets, and RunParallax continues from there.
	/// </summary>
	public void StopParallax()
	{
		doUpdate = false;
	}
}
