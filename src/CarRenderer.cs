using UnityEngine;

public class CarRenderer : MonoBehaviour
{
    [SerializeField] private Material _material = null;

    public Color colorTint
    {
        get
        {
            return _material.color;
        }
        set
        {
            _material.color = value;
        }
    }
}
