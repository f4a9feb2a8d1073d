// Stands in for Boo.Lang.Runtime.DynamicDispatching: the callers only import the namespace, so one type keeps it in existence.
namespace Boo.Lang.Runtime.DynamicDispatching
{
	public delegate object Dispatcher(object target, object[] args);
}
