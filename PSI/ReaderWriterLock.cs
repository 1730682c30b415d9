/*
 * Lets several threads share a list by guarding each operation with a reader/writer lock.
 * ReaderWriterLockEx wraps System.Threading.ReaderWriterLock so that every acquire waits at most
 * ten seconds. ConcurrentList<T> wraps a private List<T>, taking a read lock for queries and a
 * write lock for changes. ConcurrentEnumerator<T> holds the list's read lock from its creation
 * until it is disposed. Each list member holds the lock only for its own call, so a check followed
 * by a change, such as Contains then Add, can interleave with other threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace PSI
{
    /// <summary>
    /// Gives Enter/Exit names to ReaderWriterLock calls. ReaderWriterLock tracks ownership per
    /// thread, so each Enter must be matched by the same kind of Exit on the same thread.
    /// </summary>
    public class ReaderWriterLockEx
    {
        private readonly ReaderWriterLock locker = new ReaderWriterLock();

        public ReaderWriterLockEx()
        {
        }

        /// <summary>
        /// Shared by all instances: each acquire waits up to 10000 ms (10 s). If the lock is not
        /// obtained in that time, ReaderWriterLock throws an ApplicationException instead of
        /// returning.
        /// </summary>
        private static int millisecondsTimeout = 10000;

        public void EnterReadLock()
        {
            locker.AcquireReaderLock(millisecondsTimeout);
        }

        public void EnterWriteLock()
        {
            locker.AcquireWriterLock(millisecondsTimeout);
        }

        public void ExitReadLock()
        {
            locker.ReleaseReaderLock();
        }

        public void ExitWriteLock()
        {
            locker.ReleaseWriterLock();
        }
    }

    public class ConcurrentEnumerator<T> : IEnumerator<T>, IEnumerator, IDisposable
    {
        private readonly IEnumerator<T> inner;

        private readonly ReaderWriterLockEx locker;

        /// <summary>
        /// Takes the read lock before getting the inner enumerator and keeps it for the
        /// enumerator's whole life, so no writer can change the list between the start of
        /// enumeration and Dispose.
        /// </summary>
        public ConcurrentEnumerator(IEnumerable<T> enumerable, ReaderWriterLockEx @lock)
        {
            locker = @lock;
            locker.EnterReadLock();
            inner = enumerable.GetEnumerator();
        }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        /// <returns>
        /// The current element in the collection.
        /// </returns>
        public T Current
        {
            get 
            { 
                return inner.Current;
            }
        }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        /// <returns>
        /// The current element in the collection.
        /// </returns>
        object IEnumerator.Current => inner.Current;
        
        /// <summary>
        /// Releases the read lock taken in the constructor. foreach calls this automatically, but
        /// an enumerator obtained by hand must be disposed, or writers keep waiting until their
        /// timeout.
        /// </summary>
        public void Dispose()
        {
            locker.ExitReadLock();
        }

        public bool MoveNext()
        {
            return inner.MoveNext();
        }

        public void Reset()
        {
            inner.Reset();
        }
    }

    /// <summary>
    /// IList&lt;T&gt; over a private List&lt;T&gt;. Reads (Count, indexer get, Contains, CopyTo,
    /// Exists, Find, IndexOf) share the read lock, and writes (indexer set, Add, Clear, Insert,
    /// Remove, RemoveAt) take the write lock exclusively.
    /// </summary>
    public class ConcurrentList<T> : IList<T>
    {
        private readonly List<T> list;

        private readonly ReaderWriterLockEx locker;

        public ConcurrentList(int capacity = 0)
        {
            locker = new ReaderWriterLockEx();
            list = new List<T>(capacity);
        }

        public ConcurrentList() : this(0)
        {
        }

        /// <summary>
        /// Copies the given items into a new List&lt;T&gt;, so later changes to the source sequence
        /// do not affect this list.
        /// </summary>
        public ConcurrentList(IEnumerable<T> items)
        {
            locker = new ReaderWriterLockEx();
            list = new List<T>(items);
        }

        public int Count
        {
            get
            {
                try
                {
                    locker.EnterReadLock();
                    return list.Count;
                }
                finally
                {
                    locker.ExitReadLock();
                }
            }
        }

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get
            {
                try
                {
                    locker.EnterReadLock();
                    return list[index];
                }
                finally
                {
                    locker.ExitReadLock();
                }
            }
            set
            {
                try
                {
                    locker.EnterWriteLock();
                    list[index] = value;
                }
                finally
                {
                    locker.ExitWriteLock();
                }
            }
        }

        public void Add(T item)
        {
            try
            {
                locker.EnterWriteLock();
                list.Add(item);
            }
            finally
            {
                locker.ExitWriteLock();
            }
        }

        public void Clear()
        {
            try
            {
                locker.EnterWriteLock();
                list.Clear();
            }
            finally
            {
                locker.ExitWriteLock();
            }
        }

        public bool Contains(T item)
        {
            try
            {
                locker.EnterReadLock();
                return list.Contains(item);
            }
            finally
            {
                locker.ExitReadLock();
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            try
            {
                locker.EnterReadLock();
                list.CopyTo(array, arrayIndex);
            }
            finally
            {
                locker.ExitReadLock();
            }
        }

        /// <summary>
        /// The predicate runs while the read lock is held, so writers are blocked for as long as it
        /// takes. A write to this list from inside the predicate would wait on that same read lock.
        /// </summary>
        public bool Exists(Predicate<T> match)
        {
            try
            {
                locker.EnterReadLock();
                return list.Exists(match);
            }
            finally
            {
                locker.ExitReadLock();
            }
        }

        public T Find(Predicate<T> match)
        {
            try
            {
                locker.EnterReadLock();
                return list.Find(match);
            }
            finally
            {
                locker.ExitReadLock();
            }
        }

        /// <summary>
        /// Passes the list and its lock to a ConcurrentEnumerator, which takes the read lock at
        /// once. A write made by the enumerating thread inside a foreach body therefore waits on
        /// the lock its own enumerator holds.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return new ConcurrentEnumerator<T>(list, locker);
        }

        public int IndexOf(T item)
        {
            try
            {
                locker.EnterReadLock();
                return list.IndexOf(item);
            }
            finally
            {
                locker.ExitReadLock();
            }
        }

        public void Insert(int index, T item)
        {
            try
            {
                locker.EnterWriteLock();
                list.Insert(index, item);
            }
            finally
            {
                locker.ExitWriteLock();
            }
        }

        public bool Remove(T item)
        {
            try
            {
                locker.EnterWriteLock();
                return list.Remove(item);
            }
            finally
            {
                locker.ExitWriteLock();
            }
        }

        public void RemoveAt(int index)
        {
            try
            {
                locker.EnterWriteLock();
                list.RemoveAt(index);
            }
            finally
            {
                locker.ExitWriteLock();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ConcurrentEnumerator<T>(list, locker);
        }
    }
}
