// Stand-in for Boo.Lang.ICallable (Boo runtime, not available here): an object that can be called with an argument array.
namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}
