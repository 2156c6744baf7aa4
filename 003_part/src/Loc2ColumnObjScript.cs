/*
 * Merges one flat quad per entry in objArr into a single shared mesh drawn with targetMatertial.
 * Main creates the empty generalMesh and gives it to this object's MeshFilter. Start then builds
 * the unit quad template in meshSample and calls buildGeneralMesh. buildGeneralMesh sizes the
 * arrays and has addObj copy, scale and offset the template once per object. addObj reads
 * meshSample and buildGeneralMesh writes into generalMesh, so both must already exist when it
 * runs.
 */
using UnityEngine;

[System.Serializable]
public class Loc2ColumnObjScript : MonoBehaviour {

	public Material targetMatertial;
	public UnityScript.Lang.Array objArr = new UnityScript.Lang.Array();
	
	public Mesh meshSample;
	
	public Mesh generalMesh;
	
	public MeshFilter generalMeshFilter;
	
	public Vector3[] verts;
	
	public int[] tri;
	
	public Vector2[] uv;

	public virtual void Start (){
		this.buildMeshSample();
		
		this.buildGeneralMesh();
		
		(renderer).enabled = true;
	}

	public virtual void buildGeneralMesh (){
		Mesh m = new Mesh();
		// Each object takes 4 vertices, 6 triangle indices and 4 UVs, so 3 objects give arrays of
		// 12, 18 and 12 entries. An empty objArr gives zero-length arrays and an empty mesh.
		verts = new Vector3[4 * objArr.length];
		tri = new int[6 * objArr.length];
		uv = new Vector2[4 * objArr.length];

		for(var i = 0;i < objArr.length;i++){
			this.addObj(objArr[i] as GameObject, i);
		};
		
		// Vertices are assigned before triangles because Unity checks triangle indices against the
		// mesh's current vertex count.
		generalMesh.vertices = verts;
		generalMesh.triangles = tri;
		generalMesh.uv = uv;

		(renderer).material = targetMatertial;
	}

	/// <summary>
	/// Fills slot i of the shared arrays: vertices and UVs 4i to 4i+3, and triangle indices 6i to
	/// 6i+5.
	/// </summary>
	public virtual void addObj ( GameObject obj, int i  ){
			verts[0 + i * 4] = meshSample.vertices[0];
			verts[1 + i * 4] = meshSample.vertices[1];
			verts[2 + i * 4] = meshSample.vertices[2];
			verts[3 + i * 4] = meshSample.vertices[3];
			// Only x and y are scaled by the object's lossyScale, so z keeps the template's 0 and
			// each quad stays flat.
			verts[0 + i * 4].x = verts[0 + i * 4].x * obj.transform.lossyScale.x;
			verts[0 + i * 4].y = verts[0 + i * 4].y * obj.transform.lossyScale.y;
			verts[1 + i * 4].x = verts[1 + i * 4].x * obj.transform.lossyScale.x;
			verts[1 + i * 4].y = verts[1 + i * 4].y * obj.transform.lossyScale.y;
			verts[2 + i * 4].x = verts[2 + i * 4].x * obj.transform.lossyScale.x;
			verts[2 + i * 4].y = verts[2 + i * 4].y * obj.transform.lossyScale.y;
			verts[3 + i * 4].x = verts[3 + i * 4].x * obj.transform.lossyScale.x;
			verts[3 + i * 4].y = verts[3 + i * 4].y * obj.transform.lossyScale.y;
			// x and z subtract the object's world position while y adds it. For example, position
			// (2, 3, 1), scale 1 and template corner (-0.5, -0.5, 0) give (-2.5, 2.5, -1).
			verts[0 + i * 4].x = verts[0 + i * 4].x - obj.transform.position.x;
			verts[0 + i * 4].y = verts[0 + i * 4].y - -obj.transform.position.y;
			verts[0 + i * 4].z = verts[0 + i * 4].z - obj.transform.position.z;
			verts[1 + i * 4].x = verts[1 + i * 4].x - obj.transform.position.x;
			verts[1 + i * 4].y = verts[1 + i * 4].y - -obj.transform.position.y;
			verts[1 + i * 4].z = verts[1 + i * 4].z - obj.transform.position.z;
			verts[2 + i * 4].x = verts[2 + i * 4].x - obj.transform.position.x;
			verts[2 + i * 4].y = verts[2 + i * 4].y - -obj.transform.position.y;
			verts[2 + i * 4].z = verts[2 + i * 4].z - obj.transform.position.z;
			verts[3 + i * 4].x = verts[3 + i * 4].x - obj.transform.position.x;
			verts[3 + i * 4].y = verts[3 + i * 4].y - -obj.transform.position.y;
			verts[3 + i * 4].z = verts[3 + i * 4].z - obj.transform.position.z;

			// Template indices are shifted by 4i so each quad's triangles point at its own vertex
			// block. For i = 2, template index 3 becomes 11.
			tri[0 + i * 6] = meshSample.triangles[0] + i * 4;
			tri[1 + i * 6] = meshSample.triangles[1] + i * 4;
			tri[2 + i * 6] = meshSample.triangles[2] + i * 4;
			tri[3 + i * 6] = meshSample.triangles[3] + i * 4;
			tri[4 + i * 6] = meshSample.triangles[4] + i * 4;
			tri[5 + i * 6] = meshSample.triangles[5] + i * 4;

			uv[0 + i * 4] = meshSample.uv[0];
			uv[1 + i * 4] = meshSample.uv[1];
			uv[2 + i * 4] = meshSample.uv[2];
			uv[3 + i * 4] = meshSample.uv[3];
		
	}

	public virtual void buildMeshSample (){
		// The template is a unit square centred on the origin in the XY plane, with corners at
		// ±0.5.
		this.meshSample = new Mesh();
		var V = new Vector3[4];
		var T = new int[6];
		var U = new Vector2[4];
		
		V[0] = new Vector3( -0.5f, -0.5f, 0 );
		V[1] = new Vector3( -0.5f, 0.5f, 0);
		V[2] = new Vector3( 0.5f, -0.5f, 0);
		V[3] = new Vector3( 0.5f, 0.5f, 0);
		
		// The two triangles (2,1,0) and (1,2,3) share the diagonal between vertices 1 and 2.
		T[0] = 2;
		T[1] = 1;
		T[2] = 0;

		T[3] = 1;
		T[4] = 2;
		T[5] = 3;
		
		// u runs opposite to x: the left corners 0 and 1 get u = 1 and the right corners get u =
		// 0, so the texture is mirrored horizontally on each quad.
		U[2] = new Vector2(0, 0);
		U[3] = new Vector2(0, 1);
		U[0] = new Vector2(1, 0);
		U[1] = new Vector2(1, 1);
		
		meshSample.vertices = V;
		meshSample.triangles = T;
		meshSample.uv = U;
	}

	public virtual void Main (){
		// Later writes to generalMesh change what the MeshFilter renders, so this must run before
		// buildGeneralMesh.
		generalMesh = new Mesh();
		generalMeshFilter = (MeshFilter)transform.gameObject.GetComponent(typeof(MeshFilter));
		generalMeshFilter.mesh = generalMesh;
	}

}
