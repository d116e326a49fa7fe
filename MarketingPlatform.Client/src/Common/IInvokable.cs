/*
 * A contract for an object that produces a value of type T when invoked.
 */
namespace MarketingPlatform.Client.Common
{
    public interface IInvokable<T>
    {
        T Invoke();
    }
}
