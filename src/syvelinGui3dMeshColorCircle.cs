/*
 * Builds a hue-wheel ring: a strip of steps + 1 vertex pairs, each an inner and outer point on an
 * ellipse, colored across the full hue range. rebuild creates the strip on a 1 x 1 box and sets
 * colors and positions. onMeshUpdate only moves the existing vertices to the current size, so
 * Rebuild must run after changing steps.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dMeshColorCircle : syvelinGui3dBaseMesh, syvelinIGui3dMeshColorCircle {
	private ushort							_steps				= 40;
	private float							_thickness			= 0.1f;
	public ushort steps {
		get { return _steps; }
		set { _steps = value; }
	}
	public float thickness {
		get { return _thickness; }
		set { _thickness = value; }
	}
	public void Rebuild() {
		rebuild( 1f, 1f );
	}
	public override void Update() {
		base.Update();
	}
	public override void Init() {
		base.Init();
		rebuild( 1f, 1f );
	}
	public override void Term() {
		base.Term();
	}
	public override void onMeshUpdate( Mesh mesh ) {
		int verts = ( _steps + 1 );
		Vector3[] vertices = mesh.vertices;
		float theta = 2.0f * Mathf.PI / _steps;
		Vector2 center = new Vector2( size.x * 0.5f, size.y * 0.5f );
		float l3 = 1f - _thickness;
		int di = 0;
		for( int i = 0; i < verts; i++ ) {
			Vector3 v = new Vector3( Mathf.Cos( theta * i ) * center.x, Mathf.Sin( theta * i ) * center.y, vertices[ di ].z );
			// The inner point is the outer one scaled by 1 - thickness (0.9 by default). The shift
			// puts the ring in x from 0 to width and y from 0 down to -height.
			vertices[ di ] = v * l3;
			vertices[ di + 1 ] = v;
			vertices[ di ].x += center.x; vertices[ di + 1 ].x += center.x;
			vertices[ di ].y -= center.y; vertices[ di + 1 ].y -= center.y;
			di += 2;
		}
		mesh.vertices = vertices;
	}
	private void rebuild( float w, float h ) {
		int verts = ( _steps + 1 );
		MeshFactory.CreateLine( w, h, verts, mesh );
		Color[] colors = mesh.colors;
		float percent = 0f;
		int di = 0;
		for( int i = 0; i < verts; i++ ) {
			// Hue falls from 1 to 0 across the pairs. Pair i sits at angle i·2π/steps, so with 40
			// steps the last of 41 pairs lands on the first and closes the ring.
			percent = (float)i / (float)( verts - 1 );
			colors[ di ] = colors[ di + 1 ] = HSBColor.ToColor( new HSBColor( 1 - percent, 1f, 1f, 1f ) );
			di += 2;
		}
		mesh.colors = colors;
		Vector3[] vertices = mesh.vertices;
		float theta = 2.0f * Mathf.PI / _steps;
		Vector2 center = new Vector2( w * 0.5f, h * 0.5f );
		float l3 = 1f - _thickness;
		di = 0;
		for( int i = 0; i < verts; i++ ) {
			Vector3 v = new Vector3( Mathf.Cos( theta * i ) * center.x, Mathf.Sin( theta * i ) * center.y, vertices[ di ].z );
			vertices[ di ] = v * l3;
			vertices[ di + 1 ] = v;
			vertices[ di ].x += center.x; vertices[ di + 1 ].x += center.x;
			vertices[ di ].y -= center.y; vertices[ di + 1 ].y -= center.y;
			di += 2;
		}
		mesh.vertices = vertices;
	}
}
