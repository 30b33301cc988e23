using UnityEngine;

namespace CBS
{
	/// <summary>
	/// A colour property of a body's material, set on every renderer of the body's graphics.
	/// </summary>
	public class CBColorProperty : CBEditablePropertyBase
	{
		private readonly string property;
		private readonly Renderer[] renderers;

		public CBColorProperty(string property, Renderer[] renderers)
		{
			this.property = property;
			this.renderers = renderers;
			Description = new SerializedString { LocalizedSheet = "text", LocalizedKey = "designer_color" + property.ToLower() };
		}

		public override void SetValue(float value)
		{
			foreach (Renderer renderer in renderers)
			{
				renderer.material.SetFloat(property, value);
			}
		}
	}
}
