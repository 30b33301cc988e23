/*
 * Links a UI slider to one editable shader property and to a shared table of design values.
 * Initialize must run before any slider change: it stores the key, table and property, hooks the
 * slider's change event and seeds the slider from the table. Changed then writes each new value to
 * both.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CBS
{
	// Binds a slider to a color hsv property of the material
	public class CBEditorElement : MonoBehaviour 
	{
		[SerializeField]
		private UILabel description;

		[SerializeField]
		private UISlider slider;

		private string id;
		private Dictionary<string, float> lookup;

		private CBEditablePropertyBase shaderProperty;

		protected float value 
		{ 
			get
			{
				return slider.value;
			}

			set
			{
				slider.value = value;
			}
		}

		public void Initialize( string id, Dictionary<string, float> lookup, CBEditablePropertyBase shaderProperty )
		{
			this.id = id;
			this.lookup = lookup;
			this.shaderProperty = shaderProperty;

			if( description != null )
			{
				Localization.LocalizedStringItem desc = new Localization.LocalizedStringItem( shaderProperty.Description.LocalizedSheet, shaderProperty.Description.LocalizedKey, StringItem.Effect.ForcedUpper);
				description.text = desc;
			}

			// Replaces any slider set in the inspector; the true argument also searches inactive
			// children.
			slider = GetComponentInChildren<UISlider>(true);

			EventDelegate del = new EventDelegate(this, "Changed");
			EventDelegate.Add(slider.onChange, del);

			slider.value = lookup[id];
		}

		protected virtual void Changed()
		{
			lookup[id] = slider.value;
			shaderProperty.SetValue(slider.value);
		}
	}

}
