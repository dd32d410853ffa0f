using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class ScreenCapture{

	static Texture2D tex;

	
	public static Texture2D Capture()
	{
		return Capture(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
	}
	
	public static Texture2D Capture(Rect source, int destX, int destY)
	{
		int width = destX + Mathf.RoundToInt(source.width);
		int height = destY + Mathf.RoundToInt(source.height);
		
		if(tex == null)
		{
			tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		}
		else if(tex.width != width || tex.height != height)
		{
			tex.Resize(width, height);
		}
		
		tex.ReadPixels(source, destX, destY, false);
		tex.Apply();
		
		return tex;
	}
}
