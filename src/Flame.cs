/*
 * Sets up one flame built from the children Flame1, Flame2 and Overlight: in Start it finds them,
 * takes their renderer materials and writes per-vertex colors into their meshes. Both flame meshes
 * share a random red in 0.7–1 but differ in green: a random value in 0–0.5 for Flame1 and that
 * value plus 0.5 for Flame2. Each Overlight vertex gets its own random red in 0.5–1 and green in
 * 0–1.
 */
using UnityEngine;

public class Flame : MonoBehaviour
{
	private Material flame1;
	private Material flame2;
	private Material flameOverlight;
	private Transform tFlameOverlight;
	private Transform tFlame1;
	private Transform tFlame2;
	private float currentTime;
	private Color c1;
	private Color c2;
	private Color c3;
	private float sinTime;
	public float speed = 1.0f;
	public float sinSpeed = 8.0f;
	
	// Use this for initialization
	private void Start()
	{
		tFlame1 = transform.FindChild("Flame1").transform;
		tFlame2 = transform.FindChild("Flame2").transform;
		flame1 = tFlame1.GetChild(0).renderer.material;
		flame2 = tFlame2.GetChild(0).renderer.material;
		tFlameOverlight = transform.FindChild("Overlight");
		flameOverlight = tFlameOverlight.gameObject.GetComponentInChildren<Renderer>().material;
		MeshFilter f1Mesh = tFlame1.GetChild(0).transform.GetComponent<MeshFilter>();
		MeshFilter f2Mesh = tFlame2.GetChild(0).transform.GetComponent<MeshFilter>();
		MeshFilter overlightMesh = tFlameOverlight.gameObject.GetComponentInChildren<MeshFilter>();
		// The arrays are sized per mesh, but the loop runs to colors1.Length for all three, so
		// Flame2 and the Overlight mesh need at least as many vertices as Flame1.
		Color[] colors1 = new Color[f1Mesh.mesh.vertexCount];
		Color[] colors2 = new Color[f2Mesh.mesh.vertexCount];
		Color[] colorsOverlight = new Color[overlightMesh.mesh.vertexCount];
		Vector3[] normals1 = f1Mesh.mesh.normals;
		Vector3[] normals2 = f2Mesh.mesh.normals;
		Vector3[] normalsOverlight = overlightMesh.mesh.normals;
		float rndRowLimit = Random.value * 0.5f;
		float rndRowUpLimit = rndRowLimit + 0.5f;
		float rndR = Random.value * (1.0f - 0.7f) + 0.7f;
		for(int i = 0; i < colors1.Length; i++)
		{
			colors2[i].r = colors1[i].r = rndR; 
			colors1[i].g = rndRowLimit;
			colors2[i].g = rndRowUpLimit;
			colors2[i].b = colors1[i].b = 1.0f;
			colors2[i].a = colors1[i].a = 1.0f;
			
			colorsOverlight[i].r = Random.value * 0.5f + 0.5f;
			colorsOverlight[i].g = Random.value;
			colorsOverlight[i].b = 0.0f;
			colorsOverlight[i].a = 1.0f;
		}
		f1Mesh.mesh.colors = colors1;
		f2Mesh.mesh.colors = colors2;
		overlightMesh.mesh.colors = colorsOverlight;
		// Random start values give each instance its own offsets: currentTime in 0–6 and sinTime
		// in 0 to about 2π, using 3.14 for π.
		currentTime = Random.value*6.0f;
		sinTime = Random.value*3.14f*2.0f;
	}
}
