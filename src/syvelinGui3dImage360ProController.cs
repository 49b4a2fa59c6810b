using UnityEngine;

/// <summary>
/// Builds an octahedron-based sphere mesh on its GameObject, used to show panoramic images.
/// </summary>
public class syvelinGui3dImage360ProController : syvelinIGui3dImage360ProController
{
	//	data types
    //	consts
    //	static public vars
    //	static protected vars
    //	static private vars
    //	public vars
    public syvelinGui3dMeshOctahedron mesh
    {
        get
        {
            return _mesh;
        }
    }
    //	protected vars
    protected MonoBehaviour _behaviour;
    protected syvelinGui3dMeshOctahedron _mesh;
    //	private vars
    //	public funcs

    public void Update()
    {
        _mesh.Update();
    }

    //NON MONOBEHAVIOUR PUBLIC FUNCTIONS
    public void onAwake(MonoBehaviour behaviour) //Only this object (_behaviour)
    {
        _behaviour = behaviour;

        GameObject gameObject = _behaviour.gameObject;

        _mesh = new syvelinGui3dMeshOctahedron();
        _mesh.Init(gameObject);

        _mesh.radius = 1.0f;
        // Subdivisions refine the octahedron toward a sphere with radius 1.
        _mesh.subdivisions = 4;
    }

    public void onDestroy()
    {
        _mesh.Term();
        // Cleared after Term, so any later Update on this controller throws.
        _mesh = null;
    }

    //	protected funcs
    //	private funcs
};
