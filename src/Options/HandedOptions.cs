/*
 * Stores the player's handedness in PlayerPrefs as the position of the enum member in AllValues,
 * and restores the value from that stored position on initialization.
 */
using UnityEngine;
using System.Collections.Generic;
using SLinq;
using SLinq.Linq;

namespace Options
{
	public class HandedOptions : PlayerPrefOption<HandedOptions.Hand>, 
	IToggledValueProvider<HandedOptions.Hand>
	{

        public enum Hand
		{
            RIGHT = 0, //default value is 0
            LEFT = 1
        }

		public override string Identifier
		{
			get
			{
				return "rightlefthanded";
			}
		}
		
		public List<HandedOptions.Hand> AllValues
		{
			get
			{
				// Enum.GetValues lists members sorted by value, so here a member's index equals
				// its numeric value.
				return ((HandedOptions.Hand[])System.Enum.GetValues(typeof(HandedOptions.Hand))).ToList<HandedOptions.Hand>();
			}
		}
		
		protected override HandedOptions.Hand OnInitializeValue()
		{
			// With no saved key this reads 0, which gives RIGHT; a saved 1 gives LEFT.
			int index = PlayerPrefs.GetInt(this.Identifier, 0);
			base.Value = this.AllValues[index];
			return this.AllValues[index];
		}
		
		protected override void OnValueChanged(HandedOptions.Hand value)
		{
			int index = this.AllValues.IndexOf(value);
			PlayerPrefs.SetInt(this.Identifier, index);
		}
	}
}
