/*
 * Anything in the SLinq namespace that exposes a float weight.
 */
namespace SLinq
{
	public interface IWeighted {
		float Weight {
			get;
		}
	}
}
