/*
 * Builds one background layer as a horizontal strip, either from textured planes created at
 * runtime or from prefabs loaded from Resources, and reports the strip's total width for parallax
 * scrolling. Texture names take precedence: prefabs are used only when no texture names are set.
 * RemoveSprites tears the strip down again.
 */
using UnityEngine;

public class LevelBackgroundSpriteController : MonoBehaviour {
	
	public string[] spriteTextureNames;
	public string[] prefabNames;
	public float planeWidth;
	public float planeHeight;
	public float yOffset;
	public string shaderName;
	public float yMovementFactor;
	
	private float width;
	
	private GameObject[] planeGameObjects = new GameObject[0];
	
	public void Init()
	{
		if (spriteTextureNames.Length > 0) CreateFromTextures();
		else if (prefabNames.Length > 0) CreateFromPrefabs();
	}
	
	public float GetWidth()
	{
		return width;
	}
	
	public void RemoveSprites()
	{
		// DestroyImmediate removes the planes at once so that a following Init does not overlap
		// with them within the same frame. Planes built from textures take their generated mesh
		// and material copy with them.
		foreach(GameObject planeGameObject in planeGameObjects)
		{
			if (spriteTextureNames.Length > 0)
			{
				DestroyImmediate(planeGameObject.GetComponent<MeshFilter>().sharedMesh);
				DestroyImmediate(planeGameObject.renderer.sharedMaterial);
			}
			DestroyImmediate(planeGameObject);
		}
	}
	
	private void CreateFromTextures()
	{
		planeGameObjects = new GameObject[spriteTextureNames.Length];
		
		for (int i=0; i<spriteTextureNames.Length; i++)
		{
			GameObject planeGameObject = new GameObject();
			planeGameObject.transform.parent = this.transform;
			// Planes are placed edge to edge at multiples of planeWidth, so three textures with
			// planeWidth 20 sit at 0, 20 and 40 and give a width of 60.
			planeGameObject.transform.localPosition = Vector3.right * (planeWidth * i);
			
			planeGameObject.AddComponent<MeshFilter>();
			planeGameObject.AddComponent<MeshRenderer>();
			planeGameObject.GetComponent<MeshFilter>().mesh = Utilities.CreatePlaneMesh(0, yOffset, planeWidth, planeHeight);
			
			// Reading renderer.material gives this plane its own material instance, which is what
			// RemoveSprites later destroys.
			planeGameObject.renderer.material.shader = Shader.Find(shaderName);
			Texture backgroundTexture = Resources.Load(
				"LevelBackgroundTextures/"+spriteTextureNames[i], typeof(Texture2D)) as Texture2D;
			planeGameObject.renderer.material.mainTexture = backgroundTexture;
			
			planeGameObjects[i] = planeGameObject;
		}
		
		width = planeWidth * spriteTextureNames.Length;
	}
	
	void CreateFromPrefabs()
	{
		float currentWidth = 0;
		planeGameObjects = new GameObject[prefabNames.Length];
		
		for (int i=0; i<prefabNames.Length; i++)
		{
			GameObject objectPrefab = Resources.Load(
				"LevelBackgroundPrefabs/"+prefabNames[i], typeof(GameObject)) as GameObject;
			GameObject objectGameObject = Instantiate(objectPrefab) as GameObject;
			objectGameObject.transform.parent = this.transform;
			objectGameObject.transform.localPosition = Vector3.right * currentWidth + Vector3.up * yOffset;
			
			planeGameObjects[i] = objectGameObject;
			
			// Each prefab starts where the previous renderer's bounds ended; widths of 30 and 25
			// give positions 0 and 30 and a total width of 55.
			currentWidth += objectGameObject.renderer.bounds.size.x;
		}
		
		width = currentWidth;
	}
}
