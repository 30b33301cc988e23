/*
 * Pan-zoom camera whose pan limit is an axis-aligned box. Panning may go past the box by
 * MaxStretchAmount, and the base class then pulls the offset back to the plain box.
 */
using System;
using UnityEngine;

public class PanZoomCameraBehaviour : PanZoomCameraBehaviourBase {

	#region variables

	[SerializeField]
	protected BoundsPanLimit panningLimit;

	public override PanLimit PanningLimit { get { return this.panningLimit; } }

	#endregion

	[Serializable]
	public class BoundsPanLimit : PanLimit {

		[SerializeField]
		private Bounds panningBounds = new Bounds(Vector3.zero, new Vector3(100, 100, 100));
		public Bounds PanningBounds { get { return panningBounds; } set { panningBounds = value; } }

		public override Vector3 Clamp(Vector3 point, bool max) {
			if(Enabled) {
				Bounds maxBounds = PanningBounds;
				if(max) {
					// Bounds.Expand adds the amount to the full size, so each face moves out by
					// half: a size of 100 with 0.1 puts the faces at ±50.05 instead of ±50.
					maxBounds.Expand(MaxStretchAmount);
				}
				point = maxBounds.Clamp(point);
			}
			return point;
		}

		public override void DrawGizmos() {
			base.DrawGizmos();

			Color initialColor = Gizmos.color;
			Bounds initialBounds = PanningBounds;

			//Normal bounds
			Gizmos.color = initialColor * (Enabled ? new Color(0, 1, 0, 0.5f) : new Color(1, 0, 0, 0.5f));
			// Drawn green when the limit is enabled and red when it is not, at half alpha; the
			// expanded box below is drawn dimmer.
			Gizmos.DrawWireCube(initialBounds.center, initialBounds.size);

			//expanded bounds
			initialBounds.Expand(MaxStretchAmount); //Doesnt work with a scaled parent
			Gizmos.color *= 0.7f;
			Gizmos.DrawWireCube(initialBounds.center, initialBounds.size);

			Gizmos.color = initialColor;
		}
	}
}
