/*
 * Applies one set of widget colors when this component is enabled and another when it is disabled.
 * Groups are applied in order, so a widget listed in several groups ends with the last group's
 * color. Null entries are skipped, and a group's color defaults to white.
 */
using UnityEngine;
using System;

public class WidgetColorChangeOnEnable : MonoBehaviour {
	
	[SerializeField] private WidgetColorGroup[] widgetsOnEnable;
	[SerializeField] private WidgetColorGroup[] widgetsOnDisable;
	
	private void OnEnable() {
		SetWidgetColors(widgetsOnEnable);
	}
	
	private void OnDisable() {
		SetWidgetColors(widgetsOnDisable);
	}
	
	private void SetWidgetColors(WidgetColorGroup[] widgetGroup) {
		for(int i = 0; i < widgetGroup.Length; i++) {
			var widgets = widgetGroup[i].Widgets;
			var color = widgetGroup[i].Color;
		    
			for(int j = 0; j < widgets.Length; j++) {
				if(widgets[j] != null) {
					widgets[j].color = color;
				}
			}
		}
	}
	
	[Serializable]
	private class WidgetColorGroup
	{
		[SerializeField] public UIWidget[] Widgets;
		
		[SerializeField] public Color Color = Color.white;
	}
}
