/*
 * Builds and queries a chart mesh of one of four kinds (column, area line, line, mixed line) on
 * its own GameObject. The Set* methods only store data; nothing is drawn until Update or a change
 * of isEmpty calls update_mesh, which passes the stored arrays for the current eType to the mesh
 * factory and keeps the mesh it returns. Column data is flat: per-bar width, space and step count,
 * plus one height and color per step, laid out bar after bar. The constructor only records the
 * stencil; Init must run before any member that touches the mesh or renderer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using syvelin.Unity;

public class syvelinGui3dMeshChart : syvelinIGui3dMeshChart {
	private GameObject				_obj;
	private	Transform				_transform;
	private MeshFilter				_meshFilter;
	private MeshRenderer			_meshRender;
	// other
	private int						_stencil;
	private bool					_isEmpty;
	private EChartType				_eType;
	private int						_barsCount;
	/// <summary>
	/// Sum of all entries of _barsSteps, and so the length the step height and color arrays are
	/// indexed against.
	/// </summary>
	private int						_barsStepsCount;
	private float					_maxWidth;
	private Vector3					_size						= Vector3.zero;
	private Vector3					_canvasSize					= Vector3.one;
	private Vector3[]				_linePointsPosition			= new Vector3[0];
	private Color[]					_lineColors					= new Color[0];
	private Vector3[]				_areaLinePosition			= new Vector3[0];
	private Color					_areaLineColor				= Color.white;
	/// <summary>
	/// Step count per bar; the setters turn a zero into one, so each bar they visit owns at least
	/// one slot.
	/// </summary>
	private int[]					_barsSteps					= new int[0];
	private float[]					_barsSpacesBetweenBars		= new float[0];
	private float[]					_barsWidth					= new float[0];
	/// <summary>
	/// One entry per step: bar 0's steps first, then bar 1's, and so on.
	/// </summary>
	private float[]					_barsStepsHeight			= new float[0];
	private Color[]					_barsStepsColors			= new Color[0];
	// get/set
	public GameObject gameObject {
		get { return _obj; }
	}
	public string name {
		get { return _obj.name; }
	}
	public Transform transform {
		get { return _transform; }
	}
	public Vector3 size {
		// Reports the bounds of the built mesh; the setter ignores its value.
		get { return _meshFilter.mesh.bounds.size; } 
		set { } 
	}
	public Vector3 canvasSize {
		get { return _canvasSize; }
		set { _canvasSize = value; }
	}
	/// <summary>
	/// True when the renderer is disabled, which hides the chart but keeps its mesh.
	/// </summary>
	public bool isTrasparent {
		get { return !_meshRender.enabled; }
		set { _meshRender.enabled = !value; }
	}
	public bool isEmpty {
		get { return _isEmpty; }
		set {
			// Rebuilds only on a real change: going empty clears the mesh, and going back rebuilds
			// it from the stored data.
			if( _isEmpty != value ) {
				_isEmpty = value;
				update_mesh();
			}
		}
	}
	public float transparency {
		get { return _meshRender.material.GetFloat( "_transparency" ); }
		set { _meshRender.material.SetFloat( "_transparency", value ); }
	}
	public Color color {
		get { return _meshRender.material.color; }
		set { _meshRender.material.color = value; }
	}
	public Color alphaColor {
		get { return _meshRender.material.GetColor( "_alphaColor" ); }
		set { _meshRender.material.SetColor( "_alphaColor", value ); }
	}
	public Color maskColor {
		get { return _meshRender.material.GetColor( "_maskColor" ); }
		set { _meshRender.material.SetColor( "_maskColor", value ); }
	}
	public float maskColorWeight {
		get { return _meshRender.material.GetFloat( "_maskColorWeight" ); }
		set { _meshRender.material.SetFloat( "_maskColorWeight", value ); }
	}
	public UnityEngine.Vector2[] uv {
		get { return _meshFilter.mesh.uv; }
		set { _meshFilter.mesh.uv = value; }
	}
	public UnityEngine.Vector2[] uv1 {
		// Maps to the mesh's second UV channel, uv2.
		get { return _meshFilter.mesh.uv2; }
		set { _meshFilter.mesh.uv2 = value; }
	}
	public Texture2D texture {
		get { return _meshRender.material.GetTexture( "_MainTex" ) as Texture2D; }
		set { _meshRender.material.SetTexture( "_MainTex", value ); }
	}
	public WebCamTexture textureWebCam {
		get { return _meshRender.material.GetTexture( "_MainTex" ) as WebCamTexture; }
		set { _meshRender.material.SetTexture( "_MainTex", value ); }
	}
	public RenderTexture textureRender {
		get { return _meshRender.material.GetTexture( "_MainTex" ) as RenderTexture; }
		set { _meshRender.material.SetTexture( "_MainTex", value ); }
	}
	public Vector2 textureSize {
		get { return _meshRender.material.GetTextureScale( "_MainTex" ); }
		set { _meshRender.material.SetTextureScale( "_MainTex", value ); }
	}
	public Vector2 textureOffset {
		get { return _meshRender.material.GetTextureOffset( "_MainTex" ); }
		set { _meshRender.material.SetTextureOffset( "_MainTex", value ); }
	}
	public Mesh mesh {
		get { return _meshFilter.mesh; }
	}
	public EChartType eType {
		get { return _eType; }
		set { _eType = value; }
	}
	// methods
	public void SetLine( Vector3[] positions, Color[] colors ) {
		// Arrays are kept by reference, so later edits by the caller show up at the next Update.
		_linePointsPosition	= positions;
		_lineColors			= colors;
	}
	/// <summary>
	/// Same storage as SetLine; eType decides which factory builds from it.
	/// </summary>
	public void SetMixedLine( Vector3[] positions, Color[] colors ) {
		_linePointsPosition = positions;
		_lineColors = colors;
	}
	public void SetAreaLine( Vector3[] positions, Color color ) {
		_areaLinePosition = positions;
		_areaLineColor = color;
	}
	/// <summary>
	/// Arrays are stored as given. Zero step counts are rewritten to one in the caller's barsSteps
	/// array, and _barsStepsCount becomes their sum over the first barsCount bars.
	/// </summary>
	public void SetColumn( int barsCount, int[] barsSteps, float[] spacesBetweenBars, float[] widthBars, float[] barsStepsHeight, Color[] barsStepsColors ) {
		_barsCount				= barsCount;
		_barsSteps				= barsSteps;
		_barsSpacesBetweenBars	= spacesBetweenBars;
		_barsWidth				= widthBars;
		_barsStepsHeight		= barsStepsHeight;
		_barsStepsColors		= barsStepsColors;
		_barsStepsCount = 0;
		for( int i = 0; i < _barsCount; i++ ) {
			if( _barsSteps[ i ] == 0 ) {
				_barsSteps[ i ] = 1;
			}
			_barsStepsCount += _barsSteps[ i ];
		}
	}
	/// <summary>
	/// Resizes storage to nBars bars and keeps existing entries. New bars get one step, zero width
	/// and zero space, and the step arrays are cut or padded at the end (zero height, clear color)
	/// to the new total. Example: steps [2,3] with nBars 3 gives [2,3,1] and 6 slots.
	/// </summary>
	public void SetBars( int nBars ) {
		_barsCount = nBars;
		Array.Resize( ref _barsSteps, _barsCount );
		Array.Resize( ref _barsSpacesBetweenBars, _barsCount );
		Array.Resize( ref _barsWidth, _barsCount );
		_barsStepsCount = 0;
		for( int i = 0; i < _barsCount; i++ ) {
			if( _barsSteps[ i ] == 0 ) {
				_barsSteps[ i ] = 1;
			}
			_barsStepsCount += _barsSteps[ i ];
		}
		Array.Resize( ref _barsStepsHeight, _barsStepsCount );
		Array.Resize( ref _barsStepsColors, _barsStepsCount );
	}
	public void SetBarProperties( int idBar, float width, float space, int steps ) {
		// A step count of zero counts as one, matching SetColumn and SetBars.
		if( steps == 0 ) {
			steps = 1;
		}
		// An out-of-range bar index is ignored without error.
		if( idBar >= 0 && idBar < _barsCount ) {
			int barSteps = _barsSteps[ idBar ];
			if( steps > barSteps ) {
				_barsStepsCount += ( steps - barSteps );
			} else {
				_barsStepsCount -= ( barSteps - steps );
			}
			_barsSpacesBetweenBars[ idBar ] = space;
			_barsWidth[ idBar ] = width;
			_barsSteps[ idBar ] = steps;
			// Only this bar's slots grow or shrink; the heights and colors of later bars move with
			// them.
			int start = 0;
			for( int i = 0; i < idBar; i++ ) {
				start += _barsSteps[ i ];
			}
			// Example: steps [2,3,1] (6 slots) with bar 1 set to 5 gives a total of 8 and start 2.
			// Head copies slots 0-4 unchanged, tail copies old slot 5 to new slot 7, and new slots
			// 5-6 stay zeroed for the added steps.
			float[] heights = new float[ _barsStepsCount ];
			Color[] colors = new Color[ _barsStepsCount ];
			int head = start + Math.Min( steps, barSteps );
			int tail = _barsStepsCount - start - steps;
			Array.Copy( _barsStepsHeight, 0, heights, 0, head );
			Array.Copy( _barsStepsColors, 0, colors, 0, head );
			// When shrinking, the dropped slots are skipped because this copy starts at the old
			// end of the bar.
			Array.Copy( _barsStepsHeight, start + barSteps, heights, start + steps, tail );
			Array.Copy( _barsStepsColors, start + barSteps, colors, start + steps, tail );
			_barsStepsHeight = heights;
			_barsStepsColors = colors;
		}
	}
	/// <summary>
	/// Maps (bar, step) to a flat slot by adding the step counts of every earlier bar; an index
	/// outside either range is ignored.
	/// </summary>
	public void SetBarStepProperties( int idBar, int idStep, float height, Color color ) {
		if( idBar >= 0 && idBar < _barsCount ) {
			if( idStep >= 0 && idStep < _barsSteps[ idBar ] ) {
				int stepIn = idStep;
				for( int i = 0; i < idBar; i++ ) {
					stepIn += _barsSteps[ i ];
				}
				_barsStepsHeight[ stepIn ] = height;
				_barsStepsColors[ stepIn ] = color;
			}
		}
	}
	/// <summary>
	/// Returns what the chart shows at horizontal position delta, as entries named after the
	/// GameObject. The list is empty when isEmpty is set, and MixedLine adds nothing.
	/// </summary>
	public List<syvelinGui3dMeshChartData> GetChartValueAtDelta( float delta ) {
		List<syvelinGui3dMeshChartData> ret = new List<syvelinGui3dMeshChartData>();
		if( _isEmpty ) {
			return ret;
		}
		switch( _eType ) {
			case EChartType.MixedLine: {
				break;
			}
			// Each bar is tested against its own space and width, not against positions summed
			// over earlier bars. The first bar with space < delta < space + width yields one entry
			// per step, and step tracks where that bar's slots begin.
			case EChartType.Column: {
				Vector2 p = Vector2.zero;
				int step = 0;
				for( int i = 0, count = _barsCount; i < count; i++ ) {
					float space = _barsSpacesBetweenBars[ i ];
					float width = _barsWidth[ i ];
					int steps = _barsSteps[ i ];
					if( delta > space && delta < space + width ) {
						p.x = delta;
						for( int j = 0; j < steps; j++ ) {
							p.y = _barsStepsHeight[ step + j ];
							syvelinGui3dMeshChartData d = new syvelinGui3dMeshChartData();
							d.name = name;
							d.color = _barsStepsColors[ step + j ];
							d.x = p.x;
							d.y = p.y;
							ret.Add( d );
						}
						break;
					}
					step += steps;
				}
				break;
			}
			// Walks the points in array order, so x is taken to be ascending. index keeps the last
			// point at or left of delta. At the first point right of it, d is the distance from
			// delta to that point as a fraction of the gap, and d >= 0.5 picks the left point.
			// Example: x 0 and 10 with delta 3 gives d 0.7, so the point at 0; delta 7 gives 0.3,
			// so the point at 10.
			case EChartType.AreaLine: {
				Vector2 p = Vector2.zero;
				int index = 0;
				for( int i = 0, count = _areaLinePosition.Length; i < count; i++ ) {
					p.y = _areaLinePosition[ i ].y;
					p.x = _areaLinePosition[ i ].x;
					if( delta >= _areaLinePosition[ i ].x ) {
						index = i;
					} else {
						// Past the last point, the last point is kept. Left of the first point,
						// the gap is zero, d is infinite and point 0 is picked. With no points the
						// entry is (0,0).
						float d = ( _areaLinePosition[ i ].x - delta ) / ( _areaLinePosition[ i ].x - _areaLinePosition[ index ].x );
						if( d >= 0.5f ) {
							p.x = _areaLinePosition[ index ].x;
							p.y = _areaLinePosition[ index ].y;
							break;
						}
						break;
					}
				}
				syvelinGui3dMeshChartData d2 = new syvelinGui3dMeshChartData();
				d2.name = name;
				// Uses the material color, not a per-point color.
				d2.color = color;
				d2.x = p.x;
				d2.y = p.y;
				ret.Add( d2 );
				break;
			}
			// Same nearest-point search as AreaLine, run over the line points.
			case EChartType.Line: {
				Vector2 p = Vector2.zero;
				int index = 0;
				for( int i = 0, count = _linePointsPosition.Length; i < count; i++ ) {
					p.x = _linePointsPosition[ i ].x;
					p.y = _linePointsPosition[ i ].y;
					if( delta >= _linePointsPosition[ i ].x ) {
						index = i;
					} else {
						float d = ( _linePointsPosition[ i ].x - delta ) / ( _linePointsPosition[ i ].x - _linePointsPosition[ index ].x );
						if( d >= 0.5f ) {
							p.x = _linePointsPosition[ index ].x;
							p.y = _linePointsPosition[ index ].y;
							break;
						}
						break;
					}
				}
				syvelinGui3dMeshChartData d2 = new syvelinGui3dMeshChartData();
				d2.name = name;
				d2.color = color;
				d2.x = p.x;
				d2.y = p.y;
				ret.Add( d2 );
				break;
			}
		}
		return ret;
	}
	public void Clear() {
		clear_data();
	}
	public void Update() {
		update_mesh();
	}
	// constructor
	public syvelinGui3dMeshChart( int stencil = 0 ) {
		_stencil = stencil;
	}
	public void Init() {
		_obj = new GameObject( "syvelinGui3dMeshChart" );
		_transform = _obj.transform;
		_meshFilter = _obj.AddComponent<MeshFilter>();
		_meshRender = _obj.AddComponent<MeshRenderer>();
		_meshRender.shadowCastingMode			= UnityEngine.Rendering.ShadowCastingMode.Off;
		_meshRender.receiveShadows				= false;
		_meshRender.useLightProbes				= false;
		_meshRender.reflectionProbeUsage		= UnityEngine.Rendering.ReflectionProbeUsage.Off;
		_meshRender.enabled						= true;
		// Stencil 1 selects the stencil material; any other value falls back to the plain RGBA
		// material.
		switch( _stencil ) { // build in
			default: {
				_meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
				break;
			}
			case 1: {
				_meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvStencil1Material;
				break;
			}
		}
		// Starts with no texture in the main slot.
		_meshRender.material.SetTexture( "_MainTex", null );
	}
	/// <summary>
	/// Frees this chart's mesh and material; the GameObject itself is left in place.
	/// </summary>
	public void Term() {
		_meshFilter.mesh.Clear();
		_meshFilter.mesh.RecalculateBounds();
		UnityEngine.Object.Destroy( _meshFilter.mesh );
		UnityEngine.Object.Destroy( _meshRender.material );
		_meshRender.material = null;
	}
	/// <summary>
	/// Resets column and area data and empties the mesh; line and mixed-line points are left as
	/// they are.
	/// </summary>
	private void clear_data() {
		_barsCount = 0;
		_barsStepsCount = 0;
		_barsSteps = new int[ 0 ];
		_barsSpacesBetweenBars = new float[ 0 ];
		_barsWidth = new float[ 0 ];
		_barsStepsHeight = new float[ 0 ];
		_barsStepsColors = new Color[ 0 ];
		_areaLinePosition = new Vector3[ 0 ];
		_areaLineColor = Color.white;
		_meshFilter.mesh.Clear();
		_meshFilter.mesh.RecalculateBounds();
	}
	private void update_mesh() {
		// Empty clears the vertices but keeps the mesh object, which later factory calls receive
		// and rebuild.
		if( _isEmpty ) {
			_meshFilter.mesh.Clear();
			_meshFilter.mesh.RecalculateBounds();
			return;
		}
		switch( _eType ) {
			case EChartType.Column: {
				// canvasSize is passed to each factory call along with the current mesh.
				_meshFilter.mesh = MeshFactory.CreateChartColumn2( _barsCount, _barsSpacesBetweenBars, _barsWidth, _barsSteps, _barsStepsHeight, _barsStepsColors, _canvasSize, _meshFilter.mesh );
				break;
			}
			case EChartType.AreaLine: {
				_meshFilter.mesh = MeshFactory.CreateChartAreaLine( _areaLinePosition, _areaLineColor, _canvasSize, _meshFilter.mesh );
				break;
			}
			case EChartType.Line: {
				_meshFilter.mesh = MeshFactory.CreateChartLine( _linePointsPosition, _lineColors, _canvasSize, _meshFilter.mesh );
				break;
			}
			case EChartType.MixedLine: {
				_meshFilter.mesh = MeshFactory.CreateChartMixedLine( _linePointsPosition, _lineColors, _canvasSize, _meshFilter.mesh );
				break;
			}
		}
	}
}
