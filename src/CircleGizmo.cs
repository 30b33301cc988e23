/*
 * In scene-view gizmos, draws a white circle of the set radius around this object.
 */
using UnityEngine;

public class CircleGizmo : MonoBehaviour
{
	[SerializeField] private float radius = 1;

	private void OnDrawGizmos()
	{
		GLMat.whiteMat.SetPass(0);
		GLUtils.DrawCircle(new Math2D.Circle(transform.position.xz(), radius));
	}
}
