/*
 * Turns a pixel rectangle measured from the texture's top-left into a material tiling, the
 * rectangle's fraction of the texture, and an offset, its lower-left corner in bottom-up UV space.
 * The grid helpers first locate cell (col, row) of width x height, optionally after a pixel
 * offset.
 */
using UnityEngine;

public class ZwoptexUVCutter
{
	public static void GetUVFromID(Texture2D texture, int col, int row, float width, float height, ref Vector2 tiling, ref Vector2 offset)
	{
        Rect rect = new Rect(col * width,
                                row * height,
                                width,
                                height);
        GetUVFromRect(texture, rect, ref tiling, ref offset);
	}
	
    public static void GetUVFrom(Texture2D texture, int offsetX, int offsetY, int col, int row, float width, float height, ref Vector2 tiling, ref Vector2 offset)
	{
        Rect rect = new Rect(offsetX + col * width,
                                offsetY + row * height,
                                width,
                                height);
        GetUVFromRect(texture, rect, ref tiling, ref offset);
	}

	public static void GetUVFromRect(Texture2D texture, Rect rect, ref Vector2 tiling, ref Vector2 offset)
	{
		float textWidth = texture.width;
		float textHeight= texture.height;

		float xFrom = rect.x / textWidth;
		float yFrom = rect.y / textHeight;

		float xTo = xFrom + rect.width / textWidth;
		float yTo = yFrom + rect.height / textHeight;

		tiling.x = xTo-xFrom; // 第一个基本坐标系为x对应texture.width
		tiling.y = yTo-yFrom; // 第二个基本坐标系为y对应texture.height
		offset.x = xFrom;
		offset.y = (texture.height - rect.y - rect.height)  / textHeight;
	}


    /// <summary>
    /// Same result as GetUVFromRect but from an explicit size, so no loaded texture is needed.
    /// Example: rect (64,0,64,32) in 256x256 gives tiling (0.25, 0.125) and offset (0.25, 0.875).
    /// </summary>
    public static void ConvertRectToUV(Rect rect, Vector2 textureSize, ref Vector2 tiling, ref Vector2 offset)
    {
        float xFrom = rect.x / textureSize.x;
        float yFrom = rect.y / textureSize.y;

        float xTo = xFrom + rect.width / textureSize.x;
        float yTo = yFrom + rect.height / textureSize.y;

        tiling.x = xTo - xFrom; 
        tiling.y = yTo - yFrom; 
        offset.x = xFrom;
        offset.y = (textureSize.y - rect.y - rect.height) / textureSize.y;
    }
}
