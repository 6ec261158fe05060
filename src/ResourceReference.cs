using System;
using UnityEngine;

/// <summary>
/// An asset named by its Resources path and loaded on the first read of Value.
/// </summary>
[Serializable]
public class ResourceReference<T> where T : UnityEngine.Object
{
    public string Path = string.Empty;

    [NonSerialized]
    private T _value;

    public T Value
    {
        get
        {
            if (_value == null && !string.IsNullOrEmpty(Path))
            {
                _value = Resources.Load<T>(Path);
            }
            return _value;
        }
    }
}
