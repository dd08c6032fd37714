// Stand-in for ManagedSteam: the handler of a Steam call's result.
namespace ManagedSteam
{
	public delegate void ResultEvent<T>(T _value, bool _ioFailure);
}
