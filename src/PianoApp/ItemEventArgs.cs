/*
 * Event arguments carrying one item of type T, set once at construction.
 */
using System;

namespace PianoApp
{
    public class ItemEventArgs<T> : EventArgs
    {
        public ItemEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }
}
