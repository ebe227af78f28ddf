/*
 * Merges the meshes of this object and its children into one mesh on this object, then destroys
 * the child objects that held them. CombineMesh is reached through the static instance set in
 * Awake. It builds one sub-mesh per source mesh and gives the renderer the gathered materials in
 * the same order, with shadows and probes off.
 */
using UnityEngine;

public class CombineMeshRender : MonoBehaviour
{

	public static CombineMeshRender instance;

	#region 静态实例化
	
	void Awake ()
	{
		instance = this;
	}
	#endregion

	#region 数据更新

	public void CombineMesh ()
	{
		MeshRenderer[] renderers = this.GetComponentsInChildren<MeshRenderer> ();
		Material[] materials = new Material[renderers.Length];
		for (int i = 0; i < renderers.Length; i++) {
			materials [i] = renderers [i].sharedMaterial;
		}
		MeshFilter[] filters = this.GetComponentsInChildren<MeshFilter> ();
		CombineInstance[] combine = new CombineInstance[filters.Length];
		// Both arrays come from GetComponentsInChildren, which includes this object; sub-mesh i
		// gets materials[i], so the two must line up one to one.
		for (int i = 0; i < filters.Length; i++) {
			combine [i].mesh = filters [i].sharedMesh;
			// Child local to world, then world to this object's local space.
			combine [i].transform = this.transform.worldToLocalMatrix * filters [i].transform.localToWorldMatrix;
			if (filters [i].gameObject != this.gameObject)
				Destroy (filters [i].gameObject);
		}
		if (this.transform.GetComponent<MeshFilter> () == null) {
			this.gameObject.AddComponent<MeshFilter> ();
		}
		//为父节点挂接好Mesh
		this.transform.GetComponent<MeshFilter> ().mesh = new Mesh ();
		this.transform.GetComponent<MeshFilter> ().mesh.CombineMeshes (combine,false );
		this.transform.gameObject.SetActive (true);

		MeshRenderer mr = this.transform.GetComponent<MeshRenderer> ();
		if (mr == null) {
			mr = this.gameObject.AddComponent<MeshRenderer> ();
		}
		mr.sharedMaterials = materials;
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		mr.receiveShadows = false;
		mr.useLightProbes = false;
		mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
	}
	#endregion
}
