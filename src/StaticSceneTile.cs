/*
 * Stores a pair of left and right tile meshes with their materials and footprint, set once through
 * Init and then read through the getters.
 */
using UnityEngine;

//============================================================================================================
public class StaticSceneTile : ScriptableObject
{
    [SerializeField, HideInInspector]
    private Mesh _leftMesh;

    [SerializeField, HideInInspector]
    private Mesh _rightMesh;

    [SerializeField, HideInInspector]
    private Material[] _materials;

    [SerializeField, HideInInspector]
    public float _length;

    [SerializeField, HideInInspector]
    public float _width;

    //========================================================================================================
    public Mesh leftMesh
    {
        get { return _leftMesh; }
    }

    //========================================================================================================
    public Mesh rightMesh
    {
        get { return _rightMesh; }
    }

    //========================================================================================================
    public Material[] materials
    {
        get { return _materials; }
    }

    //========================================================================================================
    public float length
    {
        get { return _length; }
    }

    //========================================================================================================
    public float width
    {
        get { return _width; }
    }

    //========================================================================================================
    public void Init(Mesh leftMesh, Mesh rightMesh, Material[] materials)
    {
        _leftMesh = leftMesh;
        _rightMesh = rightMesh;
        _materials = materials;

        // Bounds are read before MakeAlwaysVisible replaces them, so length (z extent) and width
        // (x extent) come from the real left mesh; a 4 by 1 by 20 mesh gives length 20 and width
        // 4, and leftMesh must not be null here.
        var bounds = leftMesh.bounds;

        _length = bounds.size.z;
        _width = bounds.size.x;

        MakeAlwaysVisible(_leftMesh);
        MakeAlwaysVisible(_rightMesh);
    }

    //========================================================================================================
    void MakeAlwaysVisible(Mesh mesh)
    {
        // Null meshes are skipped, so a null right mesh passes through Init.
        if (mesh != null)
        {
            // A 10000-unit box at the origin replaces the real bounds so the mesh is never culled,
            // while length and width keep the true size.
            mesh.bounds = new Bounds(Vector3.zero, new Vector3(10000.0f, 10000.0f, 10000.0f));
        }
    }
}
