/*
 * Spawns a flag prefab under this object and gives its pole the material of the first MeshRenderer
 * found under the parent. It then hands the Flag component a default texture and briefly toggles
 * that component's object off and on after a delay. DisableFlagPhysics later freezes every
 * Rigidbody under the spawner.
 */
using UnityEngine;
using DG.Tweening;

public class FlagSpawner : MonoBehaviour {
    public GameObject FlagPrefab;
    public Texture2D DefaultFlag;

    /// <summary>
    /// Set by SpawnFlag to the first Cloth found under this spawner; null before that, or when no
    /// Cloth exists.
    /// </summary>
    public Cloth flag { get; protected set; }

    public void SpawnFlag() {
        GameObject FlagInstance = Instantiate(FlagPrefab, transform);
        if (FlagInstance != null) {
            FlagInstance.transform.position = transform.position;
            FlagInstance.transform.rotation = transform.rotation;

            flag = GetComponentInChildren<Cloth>();

            //get player ship mat
            MeshRenderer PlayerMeshRenderer = transform.parent.GetComponentInChildren<MeshRenderer>();
            // With no MeshRenderer under the parent, the pole keeps the material it came with.
            if (PlayerMeshRenderer != null) {
                SkinnedMeshRenderer[] Meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer mesh in Meshes) {
                    // Only skinned meshes named exactly Flag_Pole take the parent's material.
                    if (mesh.name == "Flag_Pole") {
                        mesh.GetComponent<Renderer>().material = PlayerMeshRenderer.material;
                    }
                }
            }

            //Get flag component and set flag image
            Flag a_Flag = FlagInstance.GetComponentInChildren<Flag>();
            if (a_Flag != null) {
                a_Flag.Default = DefaultFlag;
                // After 1 second the Flag object is deactivated and 0.1 seconds later reactivated,
                // which fires Unity's OnDisable and OnEnable on it and its children after Default
                // has been set.
                DOVirtual.DelayedCall(1f, () => {
                    a_Flag.gameObject.SetActive(false);
                    DOVirtual.DelayedCall(0.1f, () => {
                        a_Flag.gameObject.SetActive(true);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Makes every Rigidbody under the spawner kinematic, so physics no longer moves them; nothing
    /// here turns them back.
    /// </summary>
    public void DisableFlagPhysics() {
        Rigidbody[] rigidbodys = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody r in rigidbodys) {
            r.isKinematic = true;
        }
    }
}
