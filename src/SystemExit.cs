/*
 * Exit marker that raises onExitActivated when an object tagged "Ship" enters its trigger. It
 * plays a half-second wobble scale-in and, each frame, publishes its position and applies the
 * current scale to its graphics.
 */
using System;
using System.Collections;
using UnityEngine;

public class SystemExit : MonoBehaviour
{
	[SerializeField]
	private ColliderEvents collider;
	[SerializeField]
	private Transform gfxTrans;

	public event Action onExitActivated = () => { };

	private Transform trans;

	[HideInInspector]
	public Vector2 position;
	[HideInInspector]
	public float scale = 1.0f;

	void Start()
	{
		trans = transform;

		collider.onTriggerEnter += (obj) =>
		{
			if (obj.tag == "Ship")
			{
				onExitActivated();
			}
		};

		gfxTrans.localScale = Vector3.one * scale;
		StartCoroutine(DoIntro());
	}

	private IEnumerator DoIntro()
	{
		Timer t = new Timer(0.5f);
		while (t)
		{
			scale = UIAnimationUtils.Wobble(t.progress);
			yield return null;
		}
		// Snaps to exactly 1 so the wobble leaves no residual scale.
		scale = 1.0f;
	}

	void Update()
	{
		position = trans.position.xz();
		// Applied every frame so changes to scale from the coroutine show up.
		gfxTrans.localScale = Vector3.one * scale;
	}
}
