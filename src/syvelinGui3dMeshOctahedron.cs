/*
 * Mesh element that builds itself as a subdivided octahedron from the mesh factory, using the
 * stored subdivision count (default 4) and radius (default 1). Setting either only takes effect
 * the next time onMeshUpdate runs; the lifecycle methods just forward to the base class.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dMeshOctahedron : syvelinGui3dBaseMesh, syvelinIGui3dMeshOctahedron {
	private bool							_inverted;
	private ushort							_subdivisions		= 4;
	private float							_radius				= 1f;

	public ushort subdivisions {
		get { return _subdivisions; }
		set { _subdivisions = value; }
	}
	public float radius {
		get { return _radius; }
		set { _radius = value; }
	}
	public override void Update() {
		base.Update();
	}
	public override void Init() {
		base.Init();
	}
	public override void Init( GameObject obj ) {
		base.Init( obj );
	}
	public override void Term() {
		base.Term();
	}
	public override void onMeshUpdate( Mesh mesh ) {
		mesh = MeshFactory.CreateOctahedron( _subdivisions, _radius, mesh );
	}
}
