/*
 * Starts at a random point along angle, then keeps rotating by angle times speed per real second,
 * ignoring Time.timeScale.
 */
using UnityEngine;

public class RotateAngle : MonoBehaviour
{
	private Transform _trans;
	public Vector3 angle;
	public float speed = 1;

	private Transform trans { get { if (_trans == null) { _trans = transform; } return _trans; } }

	void Start()
	{
		trans.Rotate(angle * Random.Range(0f, 360f));
	}

	void Update()
	{
		trans.Rotate(angle * speed * Time.unscaledDeltaTime);
	}
}
