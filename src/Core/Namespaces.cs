// Namespaces that files import and take nothing from.
namespace Core { }
namespace Fan { }
namespace Primer { }
namespace ProjectCommon { }
namespace Spline { }

namespace P31RestKit
{
	/// <summary>
	/// Four files alias this Math and call nothing on it; the studio's Math is the global one.
	/// </summary>
	public static class Math { }
}
