/*
 * Provides typed weak references. Create hands out one shared placeholder for null targets, and
 * that placeholder always reports itself alive. WeakKeyReference stores the key's hash, computed
 * by a WeakKeyComparer at construction, so the hash stays readable after the key is collected.
 */
using System;


using System.Windows;
using TextMgrLib;
using System.Windows.Media.Media3D;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    #region Weak references
    internal class WeakReference<T> : WeakReference where T : class
    {
        public static WeakReference<T> Create(T target)
        {
            if (target == null)
                return WeakNullReference<T>.Singleton;
            return new WeakReference<T>(target);
        }
        protected WeakReference(T target)
            : base(target)
        { }
        public new T Target { get { return (T)base.Target; } }
    }

    internal class WeakNullReference<T> : WeakReference<T> where T : class
    {
        private WeakNullReference()
            : base(null)
        { }
        public override bool IsAlive
        { get { return true; } }
        public static readonly WeakNullReference<T> Singleton = new WeakNullReference<T>();
    }

    internal sealed class WeakKeyReference<T> : WeakReference<T> where T : class
    {
        /// <summary>
        /// Fixed at construction, because once the target is collected it can no longer be hashed.
        /// </summary>
        public readonly int HashCode;
        public WeakKeyReference(T key, WeakKeyComparer<T> comparer)
            : base(key)
        {
            this.HashCode = comparer.GetHashCode(key);
        }
    }
    #endregion

}
