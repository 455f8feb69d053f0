/*
 * Initialises the background layers and then, every frame, moves each layer to follow the camera
 * with parallax.
 */
using UnityEngine;

public class LevelBackgroundSpriteManager : MonoBehaviour
{
	public LevelBackgroundSpriteController[] layers;
	
	private Transform[] layerTransforms;
	private Transform cameraTransform;
	private bool isInited;

	private LevelSceneController levelSceneController;
	
	public void Init()
	{
		foreach (LevelBackgroundSpriteController backgroundSprite in layers)
			backgroundSprite.Init();
		
		layerTransforms = new Transform[layers.Length];
		for (int i=0; i<layers.Length; i++) layerTransforms[i] = layers[i].transform;
		
		isInited = true;
	}
	
	public void RemoveLevelBackground()
	{
		foreach (LevelBackgroundSpriteController backgroundSprite in layers)
			backgroundSprite.RemoveSprites();
	}
	
	void Update()
	{
		if (!isInited) return;
		
		for (int i = 0; i < layers.Length; i++)
		{
			Vector3 position = layerTransforms[i].position;
			// The left shift from camera x plus worldBorders.xMin grows linearly from 0 at camera
			// x 0 to the layer width minus the screen width at LevelWidth. Example: LevelWidth
			// 100, layer width 40, screen width 20 and camera at 50 give a shift of 10.
			position.x = cameraTransform.position.x + DisplayInfo.worldBorders.xMin
						- (cameraTransform.position.x / levelSceneController.LevelWidth)
							* (layers[i].GetWidth() - DisplayInfo.worldBorders.width);
			// A yMovementFactor of 0 keeps the layer still vertically, and 1 moves it fully with
			// the camera.
			position.y = cameraTransform.position.y * layers[i].yMovementFactor;
			
			layerTransforms[i].position = position;
		}
	}
	
	void Awake()
	{
		cameraTransform = Camera.main.transform;
		levelSceneController = FindObjectOfType(typeof(LevelSceneController)) as LevelSceneController;
		isInited = false;
	}
}
