using SLinq;


/// <summary>
/// Every resource type need to be added here
/// BEWARE: older 'resourcetype' webservice types contain some wrong (and unused) resource types!
/// </summary>
public enum ResourceType {
    /// <summary>
    /// None is zero and so is the default of an unset field.
    /// </summary>
    None,
    ResearchPoints,
    Rock,
    Water,
    Metal,
    Gas,
    Solar,
    Fuel,
}
