/*
 * Builds and caches a static set of meshes that together hold one zero-size triangle per pixel of
 * a totalWidth by totalHeight grid, with at most 21666 triangles in each mesh. GetMeshes returns
 * the cached array while every mesh still exists and the pixel count is unchanged; otherwise it
 * destroys the old meshes and rebuilds each chunk through GetMesh. Cleanup destroys the meshes.
 * The static fields meshes and currentTris are shared by every caller.
 */
using UnityEngine;

[System.Serializable]
public class Triangles : MonoBehaviour {

	// we don't want these meshes getting serialized, otherwise we will get a ton of resources build up
	// unfortunately this means they will get loaded each time we load an editor scene... so be it ¯\(ツ)/¯
	[System.NonSerialized]
	public static Mesh[]    meshes;
	[System.NonSerialized]
	public static int       currentTris;

    // so we'll just store a list of triangles to iterate, arbitrary number of fixed size meshes

    // too, we dont wanna create these more than once and cache them

    public static bool HasMeshes () {
		// The check fails if the array is missing or if any entry compares null, which for a Unity
		// object includes one that has been destroyed.
		return meshes != null && System.Array.FindIndex(meshes, x => null == x) == -1;
	}
	public static void Cleanup () {
		if(meshes != null) {
			for(int i = 0; i < meshes.Length; i++) {
				if(null != meshes[i]) {
					// DestroyImmediate is needed because DontSave meshes are never freed by scene
					// unloading.
					DestroyImmediate(meshes[i]);
					meshes[i] = null;
				}
			}
		}
		meshes = null;
	}
	public static Mesh[] GetMeshes(int totalWidth, int totalHeight) {
		// no recalculation
		if(HasMeshes() && currentTris == (totalWidth*totalHeight)) return meshes;
		// recalculate
		Cleanup();
		int maxTriCount = 21666;
		// this currentTris is maybe not needed, but knowing when to re-can the meshes when the dimensions of the rect we want changes is maybe useful
		// to users of this library, so lets expose it
		int triCount = currentTris = totalWidth * totalHeight;
		// triCount / maxTriCount: how many meshes do we need?
		int meshCount = Mathf.CeilToInt((1f * triCount) / (1f * maxTriCount));
		meshes = new Mesh[meshCount];
		// now build meshes
		for(int i=0,ti=0;ti<triCount;ti+=maxTriCount,i++) {
			// In the same example, the first chunk gets 21666 triangles and the last gets the
			// remainder, 40000 - 21666 = 18334.
			int desiredTriCount = Mathf.FloorToInt(Mathf.Clamp(triCount - ti, 0, maxTriCount));
			meshes[i] = GetMesh(desiredTriCount, ti, totalWidth, totalHeight);
		}
		return meshes;
	}
	public static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight) {
        Mesh mesh = new Mesh();
        // This keeps the mesh out of saved scenes, so Cleanup must release it.
        mesh.hideFlags = HideFlags.DontSave;        
        // calc how many triangles we naively need
        Vector3[] verts = new Vector3[triCount * 3];
        Vector2[] uvs = new Vector2[triCount * 3];
		Vector2[] uv2s = new Vector2[triCount * 3];
        int[] tris = new int[triCount * 3];

        for (int i = 0; i < triCount; i++) {
			int triStart = i * 3;
			int pxId = triOffset + i;
			// pxId / totalWidth is already integer division, so it gives the row. For example,
			// pxId 5 with width 4 lands at column 1 and row 1, so uvX = 0.25.
			float uvX = (Mathf.Floor(pxId % totalWidth)) / totalWidth;
			float uvY = (Mathf.Floor(pxId / totalWidth)) / totalHeight;
            // which pixel we want
            Vector3 pos = new Vector3(uvX * 2f - 1f, uvY * 2f - 1f, 1);
            // verts have 0 size, they're just to reserve space in the mesh
            verts[triStart + 0] = pos;
            verts[triStart + 1] = pos;
            verts[triStart + 2] = pos;
			// each sprite is a triangle
			uvs[triStart + 0] = new Vector2(0, 0);
            uvs[triStart + 1] = new Vector2(1, 0);
            uvs[triStart + 2] = new Vector2(0, 1);

			// All three vertices carry the pixel's normalized coordinate for the shader to sample.
			uv2s[triStart + 0] = new Vector2(uvX, uvY);
            uv2s[triStart + 1] = new Vector2(uvX, uvY);
            uv2s[triStart + 2] = new Vector2(uvX, uvY);

			tris[triStart + 0] = triStart + 0;
            tris[triStart + 1] = triStart + 1;
            tris[triStart + 2] = triStart + 2;
        }
        mesh.vertices = verts;
        mesh.triangles = tris;
        mesh.uv = uvs;
		mesh.uv2 = uv2s;

		return mesh;
	}

	public virtual void Main () {}
}
