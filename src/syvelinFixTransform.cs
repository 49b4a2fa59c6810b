using UnityEngine;


/// <summary>
/// Keeps an object at the world scale, rotation and position it had at Start, whatever its parent
/// does later.
/// </summary>
public class syvelinFixTransform : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////////////////// from MonoBehaviour
	void Start()
	{
		_scale = transform.lossyScale;
		_rotation = transform.rotation;
		_position = transform.position;
	}

	void Update()
	{
		// Dividing the stored world scale by the current one, read with the local scale reset, cancels
		// the parent's change, e.g. stored 1 with current 2 gives local scale 0.5. A zero component in
		// the current scale divides by zero.
		transform.localScale = Vector3.one;
		Vector3 currentScale = transform.lossyScale;
		transform.localScale = new Vector3(_scale.x / currentScale.x, _scale.y / currentScale.y, _scale.z / currentScale.z);
		transform.rotation = _rotation;
		transform.position = _position;
	}

	//////////////////////////////////////////////////////////////////////////////// members
	private Vector3 _scale;
	private Quaternion _rotation;
	private Vector3 _position;
}
