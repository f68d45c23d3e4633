/*
 * Holds one value in a class instance so holders share updates.
 */
namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public class ReferenceContainer<T>
    {
        public T m_TValue;

        public ReferenceContainer(T u_TValue)
        {
            m_TValue = u_TValue;
        }
    }
}
