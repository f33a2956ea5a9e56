/*
 * Builds a playable level from a LevelParser's output and tears it down again. ShowScreen loads
 * the level and creates terrain, object and pickup containers under this transform. It fills them
 * with ground and extra meshes and their colliders, sprites and trigger pickups, then spawns the
 * active bike prefab. Last, it wires the player, pickups, HUD and stunt handler into LevelControl
 * and calls BeginNewLevel. StartNextLevel and HideScreen both tear the level down through the
 * stored container, player and background fields and call LevelControl.CleanupData; HideScreen
 * also deactivates the camera node and this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameTransition : ScreenTransition {
	public LevelControl lControl;
	public GameObject cameraNode;
	public HudHandler hudHandle;

	/// <summary>
	/// AddPickupObjects fills this list with one LevelObject per pickup, and ShowScreen hands the
	/// list to LevelControl as PickupObjects.
	/// </summary>
	private List<LevelObject> createdPickups = new List<LevelObject>();
	private LevelParser parser;
	
	private GameObject terrainContainer;
	private GameObject objectContainer;
	private GameObject pickupContainer;
	private GameObject player;
	private GameObject backgroundSprite;
	
	/// <summary>
	/// Each old object is destroyed only if the field still holds one, then ShowScreen rebuilds
	/// everything for the new parameter.
	/// </summary>
	public void StartNextLevel(string param) {
		Debug.Log ("next level -> "+param);

		if (backgroundSprite != null) Destroy (backgroundSprite);
		if (terrainContainer != null) Destroy (terrainContainer);
		if (objectContainer != null) Destroy (objectContainer);
		if (pickupContainer != null) Destroy (pickupContainer);
		if (player != null) Destroy (player);
		// LevelControl is cleaned before ShowScreen assigns its new start, finish, player and
		// pickup values.
		lControl.CleanupData();
		
		ShowScreen(param);
	}


	public override void ShowScreen(string param) {
        backButton.objectToShow = toShowOnBack;
        backButton.objectToHide = null;

        GoogleAnalytics.Instance.LogPageView("Game Scene");

		gameObject.SetActive(true);
		parser = new LevelParser();
		// Parameters longer than three characters load as a full level name with true; shorter
		// ones count as a level number, so "7" loads "Level7" with false. HudHandler.StartNewLevel
		// uses the same length test for its label.
		if (param.Length > 3) {
			parser.LoadLevelWithName(param, true);
		} else {
			parser.LoadLevelWithName("Level"+param, false);
		}
		
		terrainContainer = new GameObject();
		terrainContainer.name = "Terrain Container";
		terrainContainer.transform.parent = transform;
		terrainContainer.tag = "Ground";
		terrainContainer.layer = 9;
		// A kinematic rigidbody with gravity off keeps the terrain colliders from being moved by
		// physics, and uses continuous collision detection.
		Rigidbody rigidContainer = terrainContainer.AddComponent<Rigidbody>();
		rigidContainer.useGravity = false;
		rigidContainer.isKinematic = true;
		rigidContainer.collisionDetectionMode = CollisionDetectionMode.Continuous;

		objectContainer = new GameObject();
		objectContainer.name = "Object Container";
		objectContainer.transform.parent = transform;
		
		pickupContainer = new GameObject();
		pickupContainer.name = "Pickup Container";
		pickupContainer.transform.parent = transform;

		cameraNode.SetActive(true);
		AddBackgroundAndHud();
		// Colliders and visible meshes are built separately from the same point lists: the ground
		// collider is a strip extruded in depth, while the visible ground is a flat fill hanging
		// below the line.
		AddGroundPhysicsPoints(parser.levelBezierPoints, terrainContainer);
		AddGroundMesh(parser.levelBezierPoints, terrainContainer);
		AddAdditionalMeshes(parser.levelMeshObjects, terrainContainer);
		AddAdditionalMeshPhysics(parser.levelMeshObjects, terrainContainer);
		AddLevelObjects(parser.levelObjects, objectContainer);
		AddPickupObjects(parser.levelPickups, pickupContainer);

		AddPlayerBike();

		// These offsets apply once all children exist: terrain sits at local z 0.1, and objects
		// and pickups at 0.2.
		terrainContainer.transform.localPosition = new Vector3(0, 0, 0.1f);
		pickupContainer.transform.localPosition = new Vector3(0,0,0.2f);
		objectContainer.transform.localPosition = new Vector3(0, 0, 0.2f);
		
		// The bike prefab must carry a PlayerController. Any player LevelControl still holds is
		// destroyed before the new one replaces it.
		PlayerController pController = player.GetComponent<PlayerController>();

		lControl.startPosition = parser.startPosition;
		lControl.finishPosition = parser.endPosition;
		lControl.lowestLevelPoint = parser.lowestPoint;
		if (lControl.player != null) {
			Destroy (lControl.player.gameObject);
		}
		lControl.player = pController;
		lControl.PickupObjects = createdPickups;
		lControl.hud.player = pController;

		// The HUD's stunt handler is shared with the new player and pointed back at the HUD.
		pController.stuntHandler = hudHandle.stuntHandler;
		pController.stuntHandler.hud = hudHandle;

		GoogleAnalytics.Instance.LogEvent ("Level Begun", "Bike "+GameDataCache.activeBike.ToString(), "Level "+param);

		// BeginNewLevel runs last, after start, finish, lowest point, player and pickups are in
		// place.
		lControl.BeginNewLevel(param);
	}

	public override void HideScreen(string param) {
		Destroy (backgroundSprite);
		Destroy (terrainContainer);
		Destroy (objectContainer);
		Destroy (pickupContainer);
		Destroy (player);
		lControl.CleanupData();
		cameraNode.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The background is parented to the camera node at local z 11.5, so it moves with the camera.
	/// HUD and LevelControl are then linked to each other.
	/// </summary>
	private void AddBackgroundAndHud() {
		backgroundSprite = (GameObject) Instantiate (Resources.Load ("Prefabs/DefaultSprite"), Vector3.zero, Quaternion.identity);
		backgroundSprite.transform.parent = cameraNode.transform;
		backgroundSprite.transform.localPosition = new Vector3 (0,0,11.5f);
		backgroundSprite.name = "background";
		tk2dSprite bgSprite = backgroundSprite.GetComponent<tk2dSprite> ();
		bgSprite.SetSprite ("level_bg");

		lControl.hud = hudHandle;
		hudHandle.levelControl = lControl;
	}

	/// <summary>
	/// The prefab path uses the numeric value of GameDataCache.activeBike, so a value of 2 loads
	/// Prefabs/Bikes/Bike2.
	/// </summary>
	private void AddPlayerBike() {
		player = (GameObject) Instantiate(Resources.Load("Prefabs/Bikes/Bike"+(int)GameDataCache.activeBike), Vector3.zero, Quaternion.identity);
		player.transform.parent = transform;
	}

	/// <summary>
	/// Each point yields two vertices, at z-1 and z+1, and each neighbouring pair of points forms a
	/// quad of two triangles. For 3 points that gives 6 vertices and 2 quads (12 indices); a single
	/// point gives no triangles.
	/// </summary>
	private void AddGroundPhysicsPoints(List<Vector3> points, GameObject container) {
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[points.Count*2];
		int[] triangles = new int[(points.Count-1)*3*2];
		for (int i=0;i<points.Count; i++) {
			vertices[i*2] = new Vector3(points[i].x, points[i].y, points[i].z-1);
			vertices[i*2+1] = new Vector3(points[i].x, points[i].y, points[i].z+1);

			if (i<points.Count-1) {
				// Within each triangle the indices are written in the reverse order of
				// AddGroundMesh, which flips the face winding of this strip.
				triangles[i*6+2] = 0+i*2;
				triangles[i*6+1] = 2+i*2;
				triangles[i*6+0] = 3+i*2;
				triangles[i*6+5] = 0+i*2;
				triangles[i*6+4] = 3+i*2;
				triangles[i*6+3] = 1+i*2;
			}
		}

		mesh.vertices = vertices;
		mesh.triangles = triangles;
		
		MeshCollider meshCollider = container.AddComponent<MeshCollider>();
		meshCollider.sharedMesh = mesh;
	}

	/// <summary>
	/// Each point gets its own vertex plus a partner 6 units lower, so a middle point (10,2) pairs
	/// with (10,-4). The first point's partner instead sits 9 units to its left and the last
	/// point's 9 units to its right. UVs copy each vertex's x and y, so the texture repeats in
	/// world units.
	/// </summary>
	private void AddGroundMesh(List<Vector3> points, GameObject container) {
		GameObject terrainMesh = (GameObject) Instantiate(Resources.Load("Prefabs/TerrainMesh"), Vector3.zero, Quaternion.identity);
		terrainMesh.transform.parent = container.transform;

		float terrainBelowDepth = 6f;
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[points.Count*2];
		int[] triangles = new int[(points.Count-1)*3*2];
		for (int i=0;i<points.Count; i++) {

			Vector2 startRightPoint = new Vector2(0, -terrainBelowDepth);
			if (i == 0)
				startRightPoint = new Vector2(-terrainBelowDepth*1.5f, 0);

			else if (i == points.Count-1)
				startRightPoint = new Vector2(terrainBelowDepth*1.5f, 0);

			vertices[i*2] = new Vector3(points[i].x, points[i].y, points[i].z);
			vertices[i*2+1] = new Vector3(points[i].x + startRightPoint.x, points[i].y+ startRightPoint.y, points[i].z);
			
			if (i<points.Count-1) {
				triangles[i*6+0] = 0+i*2;
				triangles[i*6+1] = 2+i*2;
				triangles[i*6+2] = 3+i*2;
				triangles[i*6+3] = 0+i*2;
				triangles[i*6+4] = 3+i*2;
				triangles[i*6+5] = 1+i*2;
			}
		}

		Vector2[] uvs = new Vector2[vertices.Length];
		for (int i = 0; i<uvs.Length; i++) {
			uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
		}
		
		mesh.vertices = vertices;
		mesh.triangles = triangles;

		MeshFilter meshF = terrainMesh.GetComponent<MeshFilter>();
		meshF.mesh = mesh;
		meshF.mesh.uv = uvs;
	}

	/// <summary>
	/// For each extra outline this builds a closed collider band, each point doubled at z 1 and z
	/// -1. It walks the x,y edge forward, then the x2,y2 edge backward, then repeats the first
	/// point to close the ring. The forward loop's last quad links the end of the x,y edge to the
	/// first backward pair.
	/// </summary>
	private void AddAdditionalMeshPhysics(List<MeshObject> meshes, GameObject container) {
		for (int q=0; q<meshes.Count; q++) {
			List<MeshPoint> points = meshes[q].MeshPoints;
			Mesh mesh = new Mesh();
			Vector3[] vertices = new Vector3[points.Count*4+2];
			int[] triangles = new int[points.Count*6*2];
			
			for (int i=0;i<points.Count; i++) {
				vertices[i*2] = new Vector3(points[i].x, points[i].y, 1f);
				vertices[i*2+1] = new Vector3(points[i].x, points[i].y, -1f);
				
				triangles[i*6+0] = 0+i*2;
				triangles[i*6+1] = 2+i*2;
				triangles[i*6+2] = 3+i*2;
				triangles[i*6+3] = 0+i*2;
				triangles[i*6+4] = 3+i*2;
				triangles[i*6+5] = 1+i*2;
			}


			// a continues the pair index after the forward edge; with 2 points it takes the values
			// 2 and 3, writing point 1's x2,y2 and then point 0's.
			int a = points.Count;
			for (int i=points.Count-1; i>=0; i--) {
				vertices[a*2] = new Vector3(points[i].x2, points[i].y2, 1f);
				vertices[a*2+1] = new Vector3(points[i].x2, points[i].y2, -1f);
				
				if (i>0) {
					triangles[a*6+0] = 0+a*2;
					triangles[a*6+1] = 2+a*2;
					triangles[a*6+2] = 3+a*2;
					triangles[a*6+3] = 0+a*2;
					triangles[a*6+4] = 3+a*2;
					triangles[a*6+5] = 1+a*2;
				}
				a++;
			}

			// Pair 2n repeats the first x,y point. Stepping a back to 2n-1 lets this final quad
			// join point 0's x2,y2 to it. With 2 points that makes 5 pairs and quads 0 to 3.
			vertices[a*2] = new Vector3(points[0].x, points[0].y, 1f);
			vertices[a*2+1] = new Vector3(points[0].x, points[0].y, -1f);
			a--;
			triangles[a*6+0] = 0+a*2;
			triangles[a*6+1] = 2+a*2;
			triangles[a*6+2] = 3+a*2;
			triangles[a*6+3] = 0+a*2;
			triangles[a*6+4] = 3+a*2;
			triangles[a*6+5] = 1+a*2;
			
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			
			MeshCollider meshCollider = container.AddComponent<MeshCollider>();
			meshCollider.sharedMesh = mesh;
		}
	}

	/// <summary>
	/// Each outline becomes a flat mesh at z 0 that fills the area between the x,y edge and the
	/// x2,y2 edge, with neighbouring point pairs joined into quads. The meshes are named Mesh0,
	/// Mesh1 and so on, and their UVs again copy x and y.
	/// </summary>
	private void AddAdditionalMeshes(List<MeshObject> meshes, GameObject container) {
		for (int q=0; q<meshes.Count; q++) {
			List<MeshPoint> points = meshes[q].MeshPoints;
			GameObject terrainMesh = (GameObject) Instantiate(Resources.Load("Prefabs/TerrainMesh"), Vector3.zero, Quaternion.identity);
			terrainMesh.transform.parent = container.transform;
			terrainMesh.name = "Mesh"+q.ToString();
			Mesh mesh = new Mesh();
			Vector3[] vertices = new Vector3[points.Count*2];
			int[] triangles = new int[(points.Count-1)*3*2];
			for (int i=0;i<points.Count; i++) {
				vertices[i*2] = new Vector3(points[i].x, points[i].y, 0);
				vertices[i*2+1] = new Vector3(points[i].x2, points[i].y2, 0);
				
				if (i<points.Count-1) {
					triangles[i*6+0] = 0+i*2;
					triangles[i*6+1] = 2+i*2;
					triangles[i*6+2] = 3+i*2;
					triangles[i*6+3] = 0+i*2;
					triangles[i*6+4] = 3+i*2;
					triangles[i*6+5] = 1+i*2;
				}
			}
			
			Vector2[] uvs = new Vector2[vertices.Length];
			for (int i = 0; i<uvs.Length; i++) {
				uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
			}
			
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			
			MeshFilter meshF = terrainMesh.GetComponent<MeshFilter>();
			meshF.mesh = mesh;
			meshF.mesh.uv = uvs;
		}
	}

	/// <summary>
	/// Type "flag1.png" gets the EndFlag prefab unchanged; any other type gets a default sprite
	/// named after the type without ".png". Scale, position and rotation are set while the object
	/// has no parent, so they are world values that reparenting keeps; the later container offset
	/// then shifts them in z.
	/// </summary>
	private void AddLevelObjects(List<LevelObjectDef> objects, GameObject container) {
		for (int i=0; i<objects.Count; i++) {
			LevelObjectDef obj = objects[i];
			GameObject objSprite = null;
			if (obj.type == "flag1.png") {
				objSprite = (GameObject) Instantiate (Resources.Load ("Prefabs/EndFlag"), Vector3.zero, Quaternion.identity);
			} else {
				objSprite = (GameObject) Instantiate (Resources.Load ("Prefabs/DefaultSprite"), Vector3.zero, Quaternion.identity);
				tk2dSprite itemSprite = objSprite.GetComponent<tk2dSprite> ();
				itemSprite.SetSprite (removePngSuffixFromString (obj.type));
			} 
			objSprite.name = obj.type;
			objSprite.transform.localScale = obj.scale;
			objSprite.transform.localPosition = obj.position;
			objSprite.transform.Rotate (new Vector3(0, 0, obj.rotation));
			objSprite.transform.parent = container.transform;
		}
	}

	/// <summary>
	/// Each pickup gets a trigger sphere whose radius is half the sprite's bound width. Because
	/// that width is read after SetSprite, it reflects the chosen sprite. A LevelObject carrying
	/// the type is then added to createdPickups.
	/// </summary>
	private void AddPickupObjects(List<LevelObjectDef> objects, GameObject container) {

		
		for (int i=0; i<objects.Count; i++) {
			LevelObjectDef obj = objects[i];
			GameObject objSprite = (GameObject) Instantiate(Resources.Load("Prefabs/PickupSprite"), Vector3.zero, Quaternion.identity);
			objSprite.name = obj.type;
			objSprite.transform.localScale = obj.scale;
			objSprite.transform.localPosition = obj.position;
			objSprite.transform.Rotate(new Vector3(0, 0, obj.rotation));
			objSprite.transform.parent = container.transform;
			tk2dSprite itemSprite = objSprite.GetComponent<tk2dSprite>();
			itemSprite.SetSprite(removePngSuffixFromString(obj.type));
			SphereCollider sphereCollider = objSprite.GetComponent<SphereCollider>();
			sphereCollider.radius = itemSprite.GetBounds().size.x / 2;
			sphereCollider.isTrigger = true;
			
			LevelObject lObj = objSprite.AddComponent<LevelObject>();
			lObj.SetTypeString(obj.type);
			createdPickups.Add(lObj);
		}
	}

	/// <summary>
	/// Only a trailing ".png" is removed: "rock.png" becomes "rock", and "rock" is returned
	/// unchanged.
	/// </summary>
	private string removePngSuffixFromString(string input) {
		if (input.EndsWith (".png")) {
			return input.Substring (0, input.Length - 4);
		}
		return input;
	}
}
