/*
 * Keeps a cloth's wind aligned with its root object: the cloth simulates only while rendered, and
 * each frame the starting accelerations are rotated by the root's rotation so the wind turns with
 * it.
 */
using UnityEngine;

public class FlagDirection : MonoBehaviour {
    Vector3 baseAcceleration, baseRandomAcceleration;
    Cloth flag;

    private void Awake()
    {
        flag = GetComponent<Cloth>();
        baseAcceleration = flag.externalAcceleration;
        baseRandomAcceleration = flag.randomAcceleration;
    }
    private void OnBecameVisible()
    {
        flag.enabled = true;
    }
    
    private void OnBecameInvisible()
    {
        flag.enabled = false;
    }

    private void Update()
    {
        flag.externalAcceleration = Quaternion.Euler(transform.root.eulerAngles) * baseAcceleration;
        flag.randomAcceleration = Quaternion.Euler(transform.root.eulerAngles) * baseRandomAcceleration;
    }
}
