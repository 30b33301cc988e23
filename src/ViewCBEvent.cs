// Event which is broadcasted when the user clicks on a celestial body.


public class ViewCBEvent
{
	#region Public properties

	public SystemBody BodyData;
	public SystemRingData RingData;

	#endregion

	#region Ctor

	/// <summary>
	/// Each constructor sets only one of the two fields; the other stays null.
	/// </summary>
	public ViewCBEvent(SystemBody bodyData)
	{
		this.BodyData = bodyData;
	}

	public ViewCBEvent(SystemRingData ringData)
	{
		this.RingData = ringData;
	}

	public ViewCBEvent()
	{
		BodyData = null;
		RingData = null;
	}

	/// <summary>
	/// True when a body or a ring is set; the empty constructor gives an invalid event.
	/// </summary>
	public bool Valid
	{
		get { return BodyData != null || RingData != null; }
	}
	#endregion
}
