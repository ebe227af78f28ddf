/*
 * Merges the meshes of this object and its children into one mesh on this object and destroys the
 * child objects that held them, keeping each child's material.
 */
using UnityEngine;

public class ComBineModel : MonoBehaviour {
	public ComBineModel () {
		MyLogUtils.log_stack ("called  ====   ComBineModel..ctor");
	}

	// Use this for initialization
	void Awake () {
		MyLogUtils.log_stack ("called  ====   ComBineModel.Awake");

        // Materials are read before any child is destroyed, and material slot i goes to submesh i
        // of the merged mesh.
        MeshRenderer[] meshRenders = GetComponentsInChildren<MeshRenderer>();
		Material[] materials = new Material[meshRenders.Length];
		for (int i = 0; i < meshRenders.Length; i++) {
			materials [i] = meshRenders [i].sharedMaterial;
		}

		MeshFilter[] filters = GetComponentsInChildren<MeshFilter> ();
		CombineInstance[] combine = new CombineInstance[filters.Length];

		for (int i = 0; i < filters.Length; i++) {
			combine [i].mesh = filters [i].sharedMesh;
			// Carries each child's vertices from its world space into this object's local space,
			// so the merged mesh keeps their placement.
			combine [i].transform = transform.worldToLocalMatrix * filters [i].transform.localToWorldMatrix;
			if (filters [i].gameObject != gameObject)
				Destroy(filters [i].gameObject);
		}
		if (transform.GetComponent<MeshFilter>() == null ) {
			gameObject.AddComponent<MeshFilter> ();
		} 
		transform.GetComponent<MeshFilter>().mesh = new Mesh ();
		// Passing false keeps each source mesh as its own submesh, one per combine entry.
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes (combine, false);
		transform.gameObject.SetActive (true);

		MeshRenderer comRender = transform.GetComponent<MeshRenderer>();
		if (comRender == null) {
			comRender = gameObject.AddComponent<MeshRenderer> ();
		}
		comRender.sharedMaterials = materials;
        comRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		comRender.receiveShadows = false;
		comRender.useLightProbes = false;
		comRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
	}
	
}
