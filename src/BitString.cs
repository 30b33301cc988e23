/// <summary>
/// Holds an integer value together with a length, as public fields.
/// </summary>
internal class BitString {
  public int len;
  public int val;
}
