/*
 * Builds one combined mesh in Awake from child transforms named "Overlight" or "Flame", and draws
 * it through a single added MeshRenderer that uses mat. Each child's localPosition is a quad
 * center and its localScale x and y are half-extents. Its scale.z is stored in the vertex normals,
 * and random per-quad values go into the vertex colors. UVs are copied from corners of the Flame1,
 * Flame2 and Overlight template meshes, and children with any other name are skipped.
 */
using UnityEngine;

public class CandleFlames : MonoBehaviour
{
	public Material mat;
	public Mesh Flame1;
	public Mesh Flame2;
	public Mesh Overlight;
	
	
	/// <summary>
	/// Outlines each child's quad in the editor; the size is doubled because Awake treats
	/// localScale as half-extents.
	/// </summary>
	private void OnDrawGizmos()
	{
		for(int i=0; i < transform.GetChildCount(); i++)
		{
			Transform child = transform.GetChild(i);
			Vector3 scale = child.localScale;
			scale.z = 0.01f;
			Gizmos.DrawWireCube(child.position, scale*2.0f);
		}
	}
	
	private void Awake()
	{
		// Each template mesh needs at least four UVs; Flame1 and Flame2 are read in index order
		// 1,2,3,0, while Overlight is read in order 0,1,2,3.
		Vector2 uvFlame1_lb = Flame1.uv[1];
		Vector2 uvFlame1_rb = Flame1.uv[2];
		Vector2 uvFlame1_rt = Flame1.uv[3];
		Vector2 uvFlame1_lt = Flame1.uv[0];
		Vector2 uvFlame2_lb = Flame2.uv[1];
		Vector2 uvFlame2_rb = Flame2.uv[2];
		Vector2 uvFlame2_rt = Flame2.uv[3];
		Vector2 uvFlame2_lt = Flame2.uv[0];
		Vector2 uvOverlight_lt = Overlight.uv[0];
		Vector2 uvOverlight_rt = Overlight.uv[1];
		Vector2 uvOverlight_rb = Overlight.uv[2];
		Vector2 uvOverlight_lb = Overlight.uv[3];
		// The counting pass sizes the arrays exactly: an Overlight is one quad and a Flame is two
		// stacked quads. For example, 3 Flames and 2 Overlights give 8 quads, 32 vertices and 48
		// indices.
		int flameItemCount = 0;
		for(int i=0; i < transform.GetChildCount(); i++)
		{
			Transform child = transform.GetChild(i);
			switch(child.name)
			{
				case "Overlight":
					flameItemCount += 1;
					break;
				case "Flame":
					flameItemCount += 2;
					break;
			}
		}
		int vertexCount = flameItemCount * 4;
		int indexCount = flameItemCount * 2 * 3;
		Vector3[] vertices = new Vector3[vertexCount];
		Color[] colors = new Color[vertexCount];
		Vector3[] normals = new Vector3[vertexCount];
		int[] indeces = new int[indexCount];
		Vector2[] uvs = new Vector2[vertexCount];
		int vertIndex = 0;
		int indIndex = 0;
		for(int i=0; i < transform.GetChildCount(); i++)
		{
			Transform child = transform.GetChild(i);
			switch(child.name)
			{
				case "Overlight":
					// Corners are the center plus (+x,+y), (+x,−y), (−x,−y) and (−x,+y). For
					// example, center (0,1,0) with scale (0.1,0.2,z) gives (0.1,1.2,0),
					// (0.1,0.8,0), (−0.1,0.8,0) and (−0.1,1.2,0).
					vertices[vertIndex] = vertices[vertIndex+1] = vertices[vertIndex+2] = vertices[vertIndex+3] = child.localPosition;
					Vector3 scale = child.localScale;
					float scaleZ = scale.z;
					// z is saved and then zeroed so the quad stays in the child's local XY plane.
					scale.z = 0.0f;
					vertices[vertIndex] += scale;
					vertices[vertIndex+1].x += scale.x;
					vertices[vertIndex+1].y -= scale.y;
					vertices[vertIndex+2] -= scale;
					vertices[vertIndex+3].x -= scale.x;
					vertices[vertIndex+3].y += scale.y;
					// Per-quad color: red is random in 0.25–1 and green in 0–1, and all four
					// corners share a small fixed blue and alpha.
					float randR = Random.value * (1.0f - 0.25f) + 0.25f;
					float randG = Random.value;
					for(int j = 0; j < 4; j++)
					{
						colors[vertIndex+j].r = randR;
						colors[vertIndex+j].g = randG;
						colors[vertIndex+j].b = 0.001f;
						colors[vertIndex+j].a = 0.02f;
					}
					// Normals hold the corner direction scaled by scale.z rather than a surface
					// normal; for example, a z of 0.5 gives (0.5,0.5,0) at corner 0.
					normals[vertIndex] = new Vector3(scaleZ, scaleZ, 0.0f);
					normals[vertIndex+1] = new Vector3(scaleZ, -scaleZ, 0.0f);
					normals[vertIndex+2] = new Vector3(-scaleZ, -scaleZ, 0.0f);
					normals[vertIndex+3] = new Vector3(-scaleZ, scaleZ, 0.0f);
					uvs[vertIndex] = uvOverlight_lt;
					uvs[vertIndex+1] = uvOverlight_rt;
					uvs[vertIndex+2] = uvOverlight_rb;
					uvs[vertIndex+3] = uvOverlight_lb;
					// Two triangles, 0-1-2 and 0-2-3, relative to vertIndex, cover the quad.
					indeces[indIndex] = vertIndex;
					indeces[indIndex+1] = vertIndex + 1;
					indeces[indIndex+2] = vertIndex + 2;
					indeces[indIndex+3] = vertIndex;
					indeces[indIndex+4] = vertIndex + 2;
					indeces[indIndex+5] = vertIndex + 3;
					vertIndex += 4;
					indIndex += 6;
					break;
					
				case "Flame":
					vertices[vertIndex] = vertices[vertIndex+1] = vertices[vertIndex+2] = vertices[vertIndex+3] = child.localPosition;
					scale = child.localScale;
					scaleZ = scale.z;
					scale.z = 0.0f;
					vertices[vertIndex] += scale;
					vertices[vertIndex+1].x += scale.x;
					vertices[vertIndex+1].y -= scale.y;
					vertices[vertIndex+2] -= scale;
					vertices[vertIndex+3].x -= scale.x;
					vertices[vertIndex+3].y += scale.y;
					// Vertices 4–7 copy 0–3 so the second Flame UV set covers the same rectangle
					// as a second layer.
					vertices[vertIndex+4] = vertices[vertIndex];
					vertices[vertIndex+5] = vertices[vertIndex+1];
					vertices[vertIndex+6] = vertices[vertIndex+2];
					vertices[vertIndex+7] = vertices[vertIndex+3];
					// Green tells the two layers apart: the first gets a random value in 0–0.5 and
					// the second that value plus 0.5, for example 0.2 and 0.7. Red is 0.1 times a
					// value in 0.7–1, so 0.07–0.1.
					float rndRowLimit = Random.value * 0.5f;
					float rndRowUpLimit = rndRowLimit + 0.5f;
					float rndR = Random.value*(1.0f - 0.7f) + 0.7f;
					for(int j = 0; j < 8; j++)
					{
						colors[vertIndex+j].r = rndR*0.1f;
						colors[vertIndex+j].b = 1.0f;
						colors[vertIndex+j].a = 0.005f;
					}
					for(int j = 0; j < 4; j++)
					{
						colors[vertIndex+j].g = rndRowLimit;
						colors[vertIndex+j+4].g = rndRowUpLimit;
					}
					normals[vertIndex+4] = normals[vertIndex] = new Vector3(scaleZ, scaleZ, 0.0f);
					normals[vertIndex+5] = normals[vertIndex+1] = new Vector3(scaleZ, -scaleZ, 0.0f);
					normals[vertIndex+6] = normals[vertIndex+2] = new Vector3(-scaleZ, -scaleZ, 0.0f);
					normals[vertIndex+7] = normals[vertIndex+3] = new Vector3(-scaleZ, scaleZ, 0.0f);
					uvs[vertIndex] = uvFlame1_lb;
					uvs[vertIndex+1] = uvFlame1_rb;
					uvs[vertIndex+2] = uvFlame1_rt;
					uvs[vertIndex+3] = uvFlame1_lt;
					uvs[vertIndex+4] = uvFlame2_lb;
					uvs[vertIndex+5] = uvFlame2_rb;
					uvs[vertIndex+6] = uvFlame2_rt;
					uvs[vertIndex+7] = uvFlame2_lt;
					indeces[indIndex] = vertIndex;
					indeces[indIndex+1] = vertIndex + 1;
					indeces[indIndex+2] = vertIndex + 2;
					indeces[indIndex+3] = vertIndex;
					indeces[indIndex+4] = vertIndex + 2;
					indeces[indIndex+5] = vertIndex + 3;
					indeces[indIndex+6] = vertIndex + 4;
					indeces[indIndex+7] = vertIndex + 5;
					indeces[indIndex+8] = vertIndex + 6;
					indeces[indIndex+9] = vertIndex + 4;
					indeces[indIndex+10] = vertIndex + 6;
					indeces[indIndex+11] = vertIndex + 7;
					// Advancing by 8 vertices and 12 indices must agree with the weight of 2
					// counted for each Flame, or the arrays overflow.
					vertIndex += 8;
					indIndex += 12;
					break;
					
				default:
					break;
			}
		}
		//Create mesh
		gameObject.AddComponent("MeshFilter");
		gameObject.AddComponent("MeshRenderer");
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.normals = normals;
		mesh.triangles = indeces;
		mesh.uv = uvs;
		renderer.material = mat;
	}
	
	// Update is called once per frame
	private void Update()
	{
		
	}
}
