using UnityEngine;

/// <summary>
/// The body of every vehicle: its rigidbody and the per-frame step the vehicle classes build on.
/// </summary>
public abstract class Ship : MonoBehaviour
{
    protected Rigidbody _rigidbody;

    public Rigidbody Rigidbody
    {
        get
        {
            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }
            return _rigidbody;
        }
    }

    protected virtual void Update()
    {
    }
}
