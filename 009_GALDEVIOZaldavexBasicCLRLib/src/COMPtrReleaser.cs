/*
 * Holds a COM runtime callable wrapper and calls Marshal.ReleaseComObject on it a set number of
 * times, once only, either from Dispose at the end of a using block or from the finalizer if
 * Dispose never ran. A null or non-COM argument is not stored, so Ptr then returns default(T) and
 * disposal releases nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public class COMPtrReleaser<T> : IDisposable
    {
        private int m_inReleaseCnt;
        private T m_RCW;
        private bool m_boDisposed;
        private Object m_DisposedLocker = new Object();

        public COMPtrReleaser(T u_pObj, int u_inReleaseCnt = 1)
        {
            if (u_pObj != null && Marshal.IsComObject(u_pObj))
            {
                m_RCW = u_pObj;
                m_inReleaseCnt = u_inReleaseCnt;
            }
        }
        ~COMPtrReleaser()
        {
            DisposeInt();
        }

        public T Ptr
        {
            get { return m_RCW; }
        }

        public void Dispose()
        {
            DisposeInt();
            GC.SuppressFinalize(this);
        }

        protected virtual void DisposeInt()
        {
            lock (m_DisposedLocker)
            {
                if (!m_boDisposed)
                {
                    // The count stays 0 for a null or non-COM argument, so this loop does not run
                    // and ReleaseComObject never sees a non-COM object.
                    for (int i = 0; i < m_inReleaseCnt; ++i)
                        Marshal.ReleaseComObject(m_RCW);

                    m_RCW = default(T);
                    m_boDisposed = true;
                }
            }
        }
    }
}
