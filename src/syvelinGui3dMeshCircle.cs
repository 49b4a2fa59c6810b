/*
 * Mesh element whose mesh update builds a quad matching its width and height; everything else is
 * inherited.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dMeshCircle : syvelinGui3dBaseMesh, syvelinIGui3dMeshCircle {
	public override void Update() {
		base.Update();
	}
	public override void Init() {
		base.Init();
	}
	public override void Term() {
		base.Term();
	}
	public override void onMeshUpdate( Mesh mesh ) {
		mesh = MeshFactory.CreateQuad( size.x, size.y, mesh );
	}
}
