namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    using ObserverModuleLib;
    using System;
    using System.Runtime.InteropServices;
    public static class ObserverHelper
    {
        private static WeakDictionary<Object, UInt64>
            g_IDs = new WeakDictionary<Object, UInt64>();

        /// <summary>
        /// Counting starts at 1, so this method never hands out 0.
        /// </summary>
        private static UInt64 g_ID = 1;

        private static Object g_IDLocker = new Object();

        //Returned object is ObserverID
        public static UInt64 GetObserverIDForManagedObject(this Object u_Object)
        {
            UInt64 uiReturn;

            // The lock keeps the lookup, the insert and the increment together, so two threads
            // asking for one object get one ID and no ID is issued twice.
            lock (g_IDLocker)
            {
                // An object already in the table keeps the ID it got first.
                if (g_IDs.ContainsKey(u_Object))
                {// We alredy have a key for this
                    uiReturn = g_IDs[u_Object];
                }
                else
                {// We need to create a new ID
                    g_IDs[u_Object] = g_ID;
                    uiReturn = g_ID;

                    g_ID++;
                }
            }
            return uiReturn;
        }

        public static void ObserveCOMObject(Object u_Observer, Object u_ObservedCOMObject)
        {
            IObserver pGlobalObserver = null;

            // The as casts give null for objects without IObserverSink; a null observed sink then
            // throws at GetObserverID.
            IObserverSink pObserverSink = u_ObservedCOMObject as ObserverModuleLib.IObserverSink;

            IObserverSink pObserver = u_Observer as ObserverModuleLib.IObserverSink;
            try
            {
                // The global observer is fetched on each call and released in finally even when a
                // later call throws.
                ArionGlobals.DllGetObserver(ref pGlobalObserver, false);


                UInt64 ObserverID;
                // The registration key is the observed object's own ID, not one from
                // GetObserverIDForManagedObject.
                pObserverSink.GetObserverID(out ObserverID);
                pGlobalObserver.AddObserver(ObserverID,
                    pObserver);
            }
            finally
            {
                if (pGlobalObserver != null)
                {
                    Marshal.ReleaseComObject(pGlobalObserver);
                }
            }
        }

        /// <summary>
        /// This function allows managed code to unregister an observer from COM observers.
        /// </summary>
        public static void UnObserveCOMObject(Object u_Observer, Object u_ObservedCOMObject)
        {
            // No need for lock here. only pObserver and pObserverSink are accessed.
            // No state is changed either, besides calls to functions are not blocking
            IObserver pGlobalObserver = null;

            IObserverSink pObserverSink = u_ObservedCOMObject as ObserverModuleLib.IObserverSink;
            IObserverSink pObserver = u_Observer as ObserverModuleLib.IObserverSink;
            try
            {
                ArionGlobals.DllGetObserver(ref pGlobalObserver, false);

                UInt64 ObserverID = 0;
                // The ID is read the same way as in ObserveCOMObject, so removal matches the
                // registration.
                pObserverSink.GetObserverID(out ObserverID);

                pGlobalObserver.RemoveObserver(ObserverID,
                    pObserver);
            }
            finally
            {
                if (pGlobalObserver != null)
                {
                    Marshal.ReleaseComObject(pGlobalObserver);
                }
            }
        }
    }
}
