/*
 * Plays a sequence of atlas images on one object by switching the texture offset and scale, using
 * frame data from the BackWork object. Start gives the object its own copy of the material and
 * precomputes one offset and scale per image. Each frame, Update then picks the image from elapsed
 * time when animation is on, or ChangeToImageIndex sets it directly.
 */
using System.Collections;
using MiniJSON;
using UnityEngine;

public class SpriteSheetAnimation : MonoBehaviour 
{
	public Material material;
	
	public string atlasFilePath;
	public string[] imageFileName;

	public bool enableAnimation;
	public int fps;
	
	public float scaleDownFactor = 1.0f;
	
	private Vector2 offset;
	private Vector2 size;
	private Vector2 textureAtlasSize;
	private ArrayList convertedSizes = new ArrayList();
	private ArrayList convertedOffsets = new ArrayList();
	
	private int lastFrameIndex = -1;
	
	void Start()
	{
		if (imageFileName.Length > 0)
		{
			// Need to copy material because of the main texture PropertyValue
			Material mat = new Material(material);
			// After this assignment sharedMaterial returns the copy, so the texture changes below
			// affect only this object.
			gameObject.renderer.material = mat;
			
			doWork();
		}
	}

	void Update () 
	{
		if (enableAnimation)
			changeToNextImage();
	}
	
	public void doWork()
	{
		createOffsetsAndSizes();
		base.renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2) convertedOffsets[0]);
		base.renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2) convertedSizes[0]);
	}

	// Create the offset and size properties.
	void createOffsetsAndSizes() 
	{
		// Resetting the last index makes the next frame change apply even when it matches the
		// index shown before the rebuild.
		convertedSizes.Clear();
		convertedOffsets.Clear();
		lastFrameIndex = -1;
		
		BackWork back = GameObject.Find ("BackWork").GetComponent<BackWork>();
		
		// atlas meta data
		textureAtlasSize = back.GetMetaDataFor(atlasFilePath);
		
		// particular image meta data
		for (int i=0; i<imageFileName.Length; i++)
		{
			Rect imageRect = back.GetRectFor(imageFileName[i], atlasFilePath);
			offset = new Vector2 (imageRect.x, imageRect.y);
			size = new Vector2 (imageRect.width, imageRect.height);
			
			// over default scale
			transform.localScale = new Vector3 (size.x / (scaleDownFactor * 100.0f), transform.localScale.y, size.y / (scaleDownFactor * 100.0f));
			Vector2 convertedSize = new Vector2 (size.x / textureAtlasSize.x, size.y / textureAtlasSize.y);
			Vector2 convertedOffset = new Vector2 (offset.x / textureAtlasSize.x, 1.0f - (offset.y / textureAtlasSize.y) - convertedSize.y);
			
			convertedSizes.Add(convertedSize);
			convertedOffsets.Add(convertedOffset);
		}
	}

	void changeToNextImage()
	{
		// The frame is the count of whole frames elapsed, modulo the image count: at 10 fps with 3
		// images, 1.25 s gives 12, so the index is 0.
		int index = (int) (Time.time * fps);
		index %= imageFileName.Length;
		
		if (lastFrameIndex == index)
			return;
		
		lastFrameIndex = index;
		
		base.renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2) convertedOffsets[index]);
		base.renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2) convertedSizes[index]);
	}
	
	public void ChangeToImageIndex(int index)
	{
		// Asking again for the index already shown returns early, and the index must lie within
		// imageFileName.
		if (lastFrameIndex == index)
			return;
		
		lastFrameIndex = index;
		
		base.renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2) convertedOffsets[index]);
		base.renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2) convertedSizes[index]);
	}
}
