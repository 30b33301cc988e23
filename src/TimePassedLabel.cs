/*
 * Fills the d, h, m and s parameters of the label on this object from a TimeSpan. Awake must have
 * run first, because the label is looked up there.
 */
using System;
using UnityEngine;

public class TimePassedLabel : MonoBehaviour {
	
	private const string DAYS_PARAMETER = "d";
	private const string HOURS_PARAMETER = "h";
	private const string MINUTES_PARAMETER = "m";
  private const string SECONDS_PARAMETER = "s";

	private UILabel label;

	protected void Awake() {
		label = GetComponent<UILabel>();
	}

  public void UpdateTimepan(TimeSpan timeSpan)
  {
    // Days are unpadded and the rest have two digits, so 1 day, 2 hours, 3 minutes and 4 seconds
    // give 1, 02, 03 and 04. Hours, minutes and seconds are components, not totals, so they stay
    // below 24 and 60.
    var daysItem = new UnlocalizedStringItem(timeSpan.Days.ToString(), StringItem.Effect.NoEffect);
    var hoursItem = new UnlocalizedStringItem(timeSpan.Hours.ToString("00"), StringItem.Effect.NoEffect);
    var minutesItem = new UnlocalizedStringItem(timeSpan.Minutes.ToString("00"), StringItem.Effect.NoEffect);
    var secondsItem = new UnlocalizedStringItem(timeSpan.Seconds.ToString("00"), StringItem.Effect.NoEffect);

    label.SetParameter(DAYS_PARAMETER,daysItem); 
    label.SetParameter(HOURS_PARAMETER,hoursItem);
    label.SetParameter(MINUTES_PARAMETER,minutesItem);
    label.SetParameter(SECONDS_PARAMETER,secondsItem);
  }
}
