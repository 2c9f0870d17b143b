/*
 * Keeps the board's skid marks in a ring of markSections and draws them as one strip mesh on this
 * object's MeshFilter. AddSkidMark2 stores a section whose edges lie markWidth apart across the line
 * from tail to nose, either side of their middle, and chains it to the section at lastIndex; a
 * section written over is no longer a link. UpdateMesh builds a quad for every chained pair, with
 * the vertex alpha taken from each section's intensity. A lastIndex of -1 starts a new strip.
 */
using UnityEngine;
using System;

[Serializable]
public class Skidmarks : MonoBehaviour {
	public int maxMarks = 1024;
	public float markWidth = 0.3f;

	private markSection[] skidmarks;
	private int numMarks;
	private bool updated;
	private MeshFilter meshFilter;

	public virtual void Awake () {
		skidmarks = new markSection[maxMarks];
		for (int i = 0; i < maxMarks; i++) skidmarks[i] = new markSection();
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		if (!meshFilter) meshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
		if (!meshFilter.mesh) meshFilter.mesh = new Mesh();
	}

	public virtual int AddSkidMark2 (Vector3 pos, Vector3 normal, float intensity, int lastIndex, Vector3 nosePos, Vector3 tailPos) {
		intensity = Mathf.Clamp01(intensity);
		int index = numMarks % maxMarks;
		for (int i = 0; i < maxMarks; i++) if (skidmarks[i].lastIndex == index) skidmarks[i].lastIndex = -1;
		markSection mark = skidmarks[index];
		Vector3 middle = (tailPos + nosePos) * 0.5f;
		Vector3 across = Vector3.Cross(normal, nosePos - tailPos).normalized * (markWidth * 0.5f);
		mark.pos = pos;
		mark.normal = normal;
		mark.posl = middle + across;
		mark.posr = middle - across;
		mark.intensity = intensity;
		mark.lastIndex = lastIndex;
		numMarks++;
		updated = true;
		return index;
	}

	public virtual void UpdateMesh () {
		if (!updated) return;
		updated = false;

		int count = Mathf.Min(numMarks, maxMarks);
		int quads = 0;
		for (int i = 0; i < count; i++) if (skidmarks[i].lastIndex != -1) quads++;

		Vector3[] vertices = new Vector3[quads * 4];
		Vector2[] uvs = new Vector2[quads * 4];
		Color[] colors = new Color[quads * 4];
		int[] triangles = new int[quads * 6];

		int q = 0;
		for (int i = 0; i < count; i++) {
			markSection mark = skidmarks[i];
			if (mark.lastIndex == -1) continue;
			markSection last = skidmarks[mark.lastIndex];
			int v = q * 4;
			vertices[v] = last.posl;
			vertices[v + 1] = last.posr;
			vertices[v + 2] = mark.posl;
			vertices[v + 3] = mark.posr;
			uvs[v] = new Vector2(0, 0);
			uvs[v + 1] = new Vector2(1, 0);
			uvs[v + 2] = new Vector2(0, 1);
			uvs[v + 3] = new Vector2(1, 1);
			colors[v] = new Color(0, 0, 0, last.intensity);
			colors[v + 1] = new Color(0, 0, 0, last.intensity);
			colors[v + 2] = new Color(0, 0, 0, mark.intensity);
			colors[v + 3] = new Color(0, 0, 0, mark.intensity);
			int t = q * 6;
			triangles[t] = v;
			triangles[t + 1] = v + 2;
			triangles[t + 2] = v + 1;
			triangles[t + 3] = v + 2;
			triangles[t + 4] = v + 3;
			triangles[t + 5] = v + 1;
			q++;
		}

		Mesh mesh = meshFilter.mesh;
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.colors = colors;
		mesh.triangles = triangles;
	}
}
