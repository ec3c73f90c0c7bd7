/*
 * Loads each atlas JSON text asset named in atlasJSONs at Awake. It stores one record per atlas,
 * holding the pixel frame of each image and the atlas pixel size. SpriteSheet and
 * SpriteSheetAnimation later query these records by atlas name and image name to build texture
 * offsets and scales, so parsing must finish before they ask.
 */
using System.Collections;
using System.IO;
using MiniJSON;
using UnityEngine;

internal class TextureFileInfo
{
	public string m_fileName;
	public Rect  m_frame;
}

internal class TextureAtlasInfo
{
	public string m_atlasName;
	public Vector2 m_size;
	
	/// <summary>
	/// Holds TextureFileInfo entries in JSON order, and lookups return the first entry whose name
	/// matches.
	/// </summary>
	public ArrayList m_files = new ArrayList();
}

public class BackWork : MonoBehaviour 
{
	public string[] atlasJSONs;
	
	private ArrayList m_atlasDatas = new ArrayList();
	
	void Awake()
	{
		ParseAtlasJSONs();
	}
	
	public void ParseAtlasJSONs()
	{
		// Any earlier entry makes later calls return at once, so the list is filled only by the
		// first call that loads something.
		if (m_atlasDatas.Count > 0)
			return;
		
		for (int i=0; i<atlasJSONs.Length; i++)
		{
			string textFileData = string.Empty;
			TextAsset textAsset = (TextAsset) Resources.Load(atlasJSONs[i], typeof (TextAsset)); 
			StringReader file = textAsset == null ? null : new StringReader(textAsset.text);
			
			if (file == null)
		 	{
				Debug.Log("puzzles.txt not found or not readable");
		 		continue;
		 	}
			
			// read all file
		 	while (true)
		 	{
		 		// ReadLine strips line endings and the lines are joined without them, which still
		 		// parses because JSON needs no whitespace between tokens.
		 		string dataLine = file.ReadLine();
		 		
		 		if (dataLine == null)
					break;
		 		else 
		 			textFileData += dataLine;
		 	}
			
			TextureAtlasInfo textureAtlasInfo = new TextureAtlasInfo();
			// The key is the resource path exactly as written in atlasJSONs, so callers must pass
			// that same string.
			textureAtlasInfo.m_atlasName = atlasJSONs[i];
			
			IDictionary dict = (IDictionary) Json.Deserialize(textFileData);
			
			if (dict != null)
			{
				// frames
				IList frames = (IList) dict["frames"];
				
				if (frames != null) 
				{
					for (int f=0; f<frames.Count; f++)
					{
						IDictionary fileFrame = (IDictionary) frames[f];
						
						TextureFileInfo textureFileInfo = new TextureFileInfo();
						textureFileInfo.m_fileName = (string) fileFrame["filename"]; 
						
						IDictionary frameInfo = (IDictionary) fileFrame["frame"];
						
						if (frameInfo != null)
						{
							// MiniJSON returns whole numbers as long, so these casts need integer
							// values in the JSON.
							long xframe = (long) frameInfo["x"];
							long yframe = (long) frameInfo["y"];
							long wframe = (long) frameInfo["w"];
							long hframe = (long) frameInfo["h"];
							
							textureFileInfo.m_frame = new Rect(xframe, yframe, wframe, hframe); 
						}
						
						textureAtlasInfo.m_files.Add(textureFileInfo);
					}
				}
				
				// meta size
				IDictionary meta = (IDictionary) dict["meta"];
				
				if (meta != null) 
				{
					IDictionary metaFile = (IDictionary) meta ["size"]; 
					
					if (metaFile != null)
					{
						long wFile = (long) metaFile["w"];
						long hFile = (long) metaFile["h"];
					
						textureAtlasInfo.m_size = new Vector2(wFile, hFile); 
					}
				}
			}
			
			// The record is added even when parsing gave nothing, leaving it with zero size and no
			// files.
			m_atlasDatas.Add(textureAtlasInfo);
		}
	}
	
	public Vector2 GetMetaDataFor(string jsonFileName)
	{
		for (int i=0; i<m_atlasDatas.Count; i++)
		{
			TextureAtlasInfo textureAtlasInfo = (TextureAtlasInfo) m_atlasDatas[i];
			
			if (textureAtlasInfo.m_atlasName == jsonFileName)
				return textureAtlasInfo.m_size;
		}
		
		// An unknown atlas name gives a zero size.
		return Vector2.zero;
	}
	
	public Rect GetRectFor(string imageFileName, string jsonFileName)
	{
		for (int i=0; i<m_atlasDatas.Count; i++)
		{
			TextureAtlasInfo textureAtlasInfo = (TextureAtlasInfo) m_atlasDatas[i];
			
			if (textureAtlasInfo.m_atlasName == jsonFileName)
			{
				for (int j=0; j<textureAtlasInfo.m_files.Count; j++)
				{
					TextureFileInfo textureFileInfo = (TextureFileInfo) textureAtlasInfo.m_files[j];
				
					if (textureFileInfo.m_fileName == imageFileName)
						return textureFileInfo.m_frame;
				}
			}
		}
		
		return new Rect(0, 0, 0, 0);
	}
}
