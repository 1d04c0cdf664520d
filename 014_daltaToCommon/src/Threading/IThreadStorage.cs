/*
 * Contract for named per-thread data slots: check availability, then get, set or free a slot by
 * name.
 */
namespace daltaTo.Common.Threading
{
    public interface IThreadStorage
    {
        bool IsAvailable();

        object GetData(string name);

        void SetData(string name, object value);

        void FreeNamedDataSlot(string name);
    }
}
