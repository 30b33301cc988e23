// Parts of SLinq that files import; every method they call is in SLinq.Sequence.
namespace SLinq.Linq { }
namespace SLinq.Parallel { }
namespace SLinq.Operations { }
namespace SLinq.Dictionary { }
