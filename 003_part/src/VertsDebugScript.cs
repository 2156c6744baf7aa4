/*
 * Logs every UV coordinate of this object's mesh when Main calls init; Update does nothing.
 */
using UnityEngine;

public class VertsDebugScript : MonoBehaviour {
public virtual void Update () {
	
}
public virtual void init(){
	MeshFilter mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
	Mesh mesh = mf.mesh;
	
	Vector3[] verts = mesh.vertices;
	
	for (var i = 0; i < mesh.uv.Length; i++){
		Debug.Log(mesh.uv[i]);
	}
 	
}
public virtual void Main(){
	init();
}
}
