/*
 * Reads sprite-atlas descriptions from XML files into ZwoptexSprite records and serves them by
 * file path and sprite name. LoadSprites parses each SubTexture element under the sprites element.
 * It converts the element's pixel rectangle, through ZwoptexUVCutter, into a material tiling and
 * offset and also into a pair of corner UVs. It stores the sprites under the path it was given,
 * which is the key GetSprite and GetSpritesDictionary later expect. Sizes and mesh offsets are
 * kept in scene units at 0.01 per pixel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// One atlas entry: tiling and offset are a material's texture scale and offset, size is the pixel
/// size times 0.01 with z fixed at 1, and meshOffset is how far a trimmed sprite's visible pixels
/// sit from the untrimmed image's centre.
/// </summary>
public class ZwoptexSprite
{
    public Vector2 tiling;
    public Vector2 offset;
    public Vector3 size;
    public Vector3 meshOffset;
    public Vector2 uvFrom = Vector2.zero;
    public Vector2 uvTo = Vector2.one;
    
    // another texture data
    public bool IsTrimmed = false;
    
    public ZwoptexSprite(Vector2 tiling, Vector2 offset, float width, float height)
    {
        this.tiling = tiling;
        this.offset = offset;
        size = new Vector3(width * 0.01f, height * 0.01f, 1f);
        meshOffset = Vector3.zero;
        IsTrimmed = false;
    }
    /// <summary>
    /// Example: source 100x100 with the colour rect at (10,20) sized 60x50 gives x = -20 + 10 = -10
    /// and y = 25 - 20 = 5, stored as (-0.1, 0.05).
    /// </summary>
    public ZwoptexSprite(Vector2 tiling, Vector2 offset, float width, float height, Vector2 sourceSize, Vector2 sourceColorPos, Vector2 sourceColorSize)
    {
        this.tiling = tiling;
        this.offset = offset;
        size = new Vector3(width * 0.01f, height * 0.01f, 1f);
        Vector3 MeshOffset = Vector3.zero;
        // The colour rect's centre less the source's centre, so an untrimmed one gives zero; y is
        // flipped, as the UVs are in LoadSprites, since the file counts it from the top.
        MeshOffset.x = (sourceColorSize.x - sourceSize.x) * 0.5f + sourceColorPos.x;
        MeshOffset.y = (sourceSize.y - sourceColorSize.y) * 0.5f - sourceColorPos.y;
        MeshOffset *= 0.01f;
        meshOffset = MeshOffset;
        IsTrimmed = true;
    }

    /// <summary>
    /// Sets only the material at materialID, which must be a valid index into the renderer's
    /// materials.
    /// </summary>
    public void ApplyToGameObject(GameObject obj, int materialID)
    {
        obj.renderer.materials[materialID].mainTextureOffset = offset;
        obj.renderer.materials[materialID].mainTextureScale = tiling;
    }
}

public class ZwoptexImporter
{
    #region fields
    /// <summary>
    /// Outer key is the exact path string given to LoadSprites; inner key is the sprite's name
    /// attribute.
    /// </summary>
    private Dictionary<string, Dictionary<string, ZwoptexSprite>> dictionaryOfSprites = new Dictionary<string, Dictionary<string, ZwoptexSprite>>();
    #endregion

    public Dictionary<string, Dictionary<string, ZwoptexSprite>> GetDictionaryOfSprites()
    {
        return dictionaryOfSprites;
    }
    /// <summary>
    /// Uses the indexer directly, so an unknown path throws KeyNotFoundException instead of logging
    /// as GetSprite does.
    /// </summary>
    public Dictionary<string, ZwoptexSprite> GetSpritesDictionary(string fileName)
    {
        return dictionaryOfSprites[fileName];
    }
    /// <summary>
    /// Checks each lookup step and logs which one failed, returning null on any failure, so callers
    /// must check the result.
    /// </summary>
    public ZwoptexSprite GetSprite(string fileName, string texName)
    {
        if (!dictionaryOfSprites.ContainsKey(fileName))
        {
            UnityEngine.Debug.LogError("ZwoptexSpriteManager::GetSprite(" + fileName + "," + texName + ") error - file " + fileName + " not foud");
            return null;
        }
        Dictionary<string, ZwoptexSprite> dictionary = dictionaryOfSprites[fileName];
        if (dictionary == null)
        {
            UnityEngine.Debug.LogError("ZwoptexSpriteManager::GetSprite(" + fileName + "," + texName + ") error - dictionary for " + fileName + " not foud");
            return null;
        }
        if (!dictionary.ContainsKey(texName))
        {
            UnityEngine.Debug.LogError("ZwoptexSpriteManager::GetSprite(" + fileName + "," + texName + ") error - sprite for " + texName + " not foud");
            return null;
        }
        ZwoptexSprite sprite = dictionary[texName];
        if (sprite == null)
        {
            UnityEngine.Debug.LogError("ZwoptexSpriteManager::GetSprite(" + fileName + "," + texName + ") error - sprite for " + texName + " not foud");
            return null;
        }
        return sprite;
    }

    /// <summary>
    /// Only top-level nodes of the document are walked, and only SubTexture children of a node
    /// named sprites are read. The name, x, y, width, height, tw and th attributes are required; a
    /// missing one makes .Value throw. A duplicate sprite name, or loading the same path twice,
    /// throws from Dictionary.Add. Because the file's map is registered only at the end, a failed
    /// parse leaves nothing stored for that path.
    /// </summary>
    public void LoadSprites(string path)
    {
        XmlDocument xmlSRC = new XmlDocument();
        // With no resolver, loading cannot pull in external DTDs or entities.
        xmlSRC.XmlResolver = null;
        xmlSRC.Load(path);
        XmlNode trans;
        trans = xmlSRC.FirstChild;
        Dictionary<string, ZwoptexSprite> dictionary = new Dictionary<string, ZwoptexSprite>();
        while (trans != null)
        {
            if (trans.Name == "sprites")
            {
                for (XmlNode element = trans.FirstChild; element != null; element = element.NextSibling)
                {
                    if (element.Name == "SubTexture")
                    {
                        // SPRITE DATA
                        string spriteName = element.Attributes["name"].Value;
                        float x, y, height, width;
                        // Read in the invariant culture, so "12.5" parses the same on a device
                        // whose culture uses a decimal comma.
                        x = float.Parse(element.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        y = float.Parse(element.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        height = float.Parse(element.Attributes["height"].Value, CultureInfo.InvariantCulture);
                        width = float.Parse(element.Attributes["width"].Value, CultureInfo.InvariantCulture);

                        // TEXTURE DATA
                        float textureWidth;
                        float textureHeight;
                        textureWidth = float.Parse(element.Attributes["tw"].Value, CultureInfo.InvariantCulture);
                        textureHeight = float.Parse(element.Attributes["th"].Value, CultureInfo.InvariantCulture);

                        // TEMPLATES
                        Rect textureRect = new Rect(x, y, width, height);
                        Vector2 tilingTemp = Vector2.zero;
                        Vector2 tilingOffset = Vector2.zero;

                        ZwoptexUVCutter.ConvertRectToUV(textureRect, new Vector2(textureWidth, textureHeight), ref tilingTemp, ref tilingOffset);

                        
                        ZwoptexSprite newSprite;
                        // The sw attribute marks a trimmed sprite; once it is present, sh, scx,
                        // scy, scw and sch must all be there too.
                        if (element.Attributes["sw"] != null)
                        {
                            float sw, sh, scx, scy, scw, sch;
                            sw = float.Parse(element.Attributes["sw"].Value, CultureInfo.InvariantCulture);
                            sh = float.Parse(element.Attributes["sh"].Value, CultureInfo.InvariantCulture);
                            scx = float.Parse(element.Attributes["scx"].Value, CultureInfo.InvariantCulture);
                            scy = float.Parse(element.Attributes["scy"].Value, CultureInfo.InvariantCulture);
                            scw = float.Parse(element.Attributes["scw"].Value, CultureInfo.InvariantCulture);
                            sch = float.Parse(element.Attributes["sch"].Value, CultureInfo.InvariantCulture);
                            newSprite = new ZwoptexSprite(tilingTemp, tilingOffset, width, height, new Vector2(sw, sh), new Vector2(scx, scy), new Vector2(scw, sch));
                        }
                        else
                        {
                            newSprite = new ZwoptexSprite(tilingTemp, tilingOffset, width, height); 
                        }

                        // The file measures y from the top, so after the flip below uvFrom is the
                        // lower-left corner and uvTo the upper-right. Example: on a 256x256
                        // texture, a 64x32 rect at (0,0) gives uvFrom (0, 0.875) and uvTo (0.25,
                        // 1).
                        newSprite.uvFrom = new Vector2(x / textureWidth, (y + height) / textureHeight);
                        newSprite.uvTo = new Vector2((x + width) / textureWidth, y / textureHeight);

                        // NEED TO REVERSE THIS TO WORK PROPERLY
                        newSprite.uvFrom.y = 1f - newSprite.uvFrom.y;
                        newSprite.uvTo.y = 1f - newSprite.uvTo.y;

                        dictionary.Add(spriteName, newSprite);
                    }
                }
            }
            trans = trans.NextSibling;
        }

        if (dictionaryOfSprites == null)
        {
            dictionaryOfSprites = new Dictionary<string, Dictionary<string, ZwoptexSprite>>();
        }
        dictionaryOfSprites.Add(path, dictionary);
    }
}
