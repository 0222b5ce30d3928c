/*
 * Makes a mesh double-sided at start. Every vertex is duplicated and the copies get flipped
 * normals. A second set of triangles uses those copies with reversed winding, so the back faces
 * are drawn even when a shader culls faces turned away from the camera. Boundary is a plain
 * min/max pair.
 */
using UnityEngine;
using System;

[Serializable]
public class Boundary
{
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}

[Serializable]
public class backmeshes : MonoBehaviour {

		public void Start () {
		var mesh = GetComponent<MeshFilter>().mesh;
		var vertices = mesh.vertices;
		var uv = mesh.uv;
		var normals = mesh.normals;
		var n = vertices.Length;

		var bverts = new Vector3[n * 2];
		var buv = new Vector2[n * 2];
		var bnormals = new Vector3[n * 2];
		for (var i=0; i<n; i++) {
			bverts[i] = bverts[i + n] = vertices[i];
			buv[i] = buv[i + n] = uv[i];
			bnormals[i] = normals[i];
			bnormals[i + n] = -normals[i];
		}

		var triangles = mesh.triangles;
		var m = triangles.Length;
		var btriangles = new int[m * 2];
		for (var j=0; j<m; j+=3) {
			btriangles[j] = triangles[j];
			btriangles[j+1] = triangles[j+1];
			btriangles[j+2] = triangles[j+2];

			var i1 = j + m;
			// Swapping the last two indices reverses the winding: with n = 4, triangle (0,1,2)
			// becomes (4,6,5).
			btriangles[i1] = triangles[j]+n;
			btriangles[i1+2] = triangles[j+1]+n;
			btriangles[i1+1] = triangles[j+2]+n;
		}


		mesh.vertices = bverts;
		mesh.uv = buv;
		mesh.normals = bnormals;
		mesh.triangles = btriangles;

	}
	
}
