/*
 * Points a renderer's shared material at one image in an atlas parsed by the BackWork object. It
 * sizes the object to the image at 100 pixels per unit, divided by scaleDownFactor.
 */
using MiniJSON;
using UnityEngine;
	
public class SpriteSheet : MonoBehaviour 
{
	public Material material;
	public string atlasFilePath;
	public string imageFileName;
	
	public float scaleDownFactor = 1.0f;
	
	private Vector2 offset;
	private Vector2 size;
	private Vector2 textureAtlasSize;
	private Vector2 convertedSize;
	private Vector2 convertedOffset;
	
	void Start()
	{
		// An empty name skips setup, and doWork can be called later instead.
		if (imageFileName.Length > 0)
		{
			doWork();
		}
	}
	
	public void doWork()
	{
		createOffsetsAndSizes();
		base.renderer.sharedMaterial.SetTextureOffset("_MainTex", convertedOffset);
		base.renderer.sharedMaterial.SetTextureScale("_MainTex", convertedSize);
	}

	// Create the offset and size properties.
	void createOffsetsAndSizes() 
	{
		BackWork back = GameObject.Find ("BackWork").GetComponent<BackWork>();
		
		// atlas meta data
		textureAtlasSize = back.GetMetaDataFor(atlasFilePath);
		
		// particular image meta data
		Rect imageRect = back.GetRectFor(imageFileName, atlasFilePath);
		offset = new Vector2 (imageRect.x, imageRect.y);
		size = new Vector2 (imageRect.width, imageRect.height);
		
		// over default scale
		transform.localScale = new Vector3 (size.x / (scaleDownFactor * 100.0f), size.y / (scaleDownFactor * 100.0f), transform.localScale.z);
		convertedSize = new Vector2 (size.x / textureAtlasSize.x, size.y / textureAtlasSize.y);
		// The y offset flips from top-down atlas pixels to bottom-up UVs. In a 512 by 512 atlas, a
		// 128 by 64 frame at 0,0 gives a scale of 0.25, 0.125 and an offset of 0, 0.875.
		convertedOffset = new Vector2 (offset.x / textureAtlasSize.x, 1.0f - (offset.y / textureAtlasSize.y) - convertedSize.y);
	}
}
