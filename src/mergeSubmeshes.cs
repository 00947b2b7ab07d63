/*
 * On start, merges the shared mesh of every SkinnedMeshRenderer on this object and its children
 * into one new mesh, placed in this object's local space, and gives it to this object's renderer.
 */
using UnityEngine;

[RequireComponent(typeof(SkinnedMeshRenderer))]
public class mergeSubmeshes : MonoBehaviour
{
    void Start()
    {
        // Fetch all skinned mesh renderer
        SkinnedMeshRenderer[] smr = GetComponentsInChildren<SkinnedMeshRenderer>();
        CombineInstance[] combine = new CombineInstance[smr.Length];

        for (int i = 0; i < smr.Length; i++)
        {
            combine[i].mesh = smr[i].sharedMesh;
            // Maps each part from its own space, through world space, into this object's local
            // space.
            combine[i].transform = transform.worldToLocalMatrix * smr[i].transform.localToWorldMatrix;
        }

        // Add combined mesh on children
        transform.GetComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
        // Passing true merges all parts into a single submesh.
        transform.GetComponent<SkinnedMeshRenderer>().sharedMesh.CombineMeshes(combine, true);
        transform.gameObject.active = true;
    }
}
