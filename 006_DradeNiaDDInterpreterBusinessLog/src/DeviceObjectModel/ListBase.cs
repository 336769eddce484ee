/*
 * Read-only public view over a List that stores concrete TValue items and exposes them as TIValue,
 * with Add and Replace kept internal. Items keep insertion order, and enumeration yields them in
 * that order. Changing the list during enumeration throws InvalidOperationException.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;

   public class ListBase<TValue, TIValue, TICollection> : ICollection 
      where TValue : TIValue
   {
      private readonly List<TValue> _list;

      public void CopyTo(TIValue[] array, int index)
      {
         ((ICollection)this).CopyTo(array, index);
      }

      [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers", Justification = "TKey must not restricted to int or string! It depends on the base!")]
      public TIValue this[int index]
      {
         [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "A reference type is needed to be returned!")]
         get { return _list[index]; }
      }

      void ICollection.CopyTo(Array array, int index)
      {
         ((ICollection)_list).CopyTo(array, index);
      }

      public int Count
      {
         get { return _list.Count; }
      }

      public IEnumerator GetEnumerator()
      {
         return _list.GetEnumerator();
      }

      public bool IsSynchronized
      {
         get { return ((ICollection)_list).IsSynchronized; }
      }

      public object SyncRoot
      {
         get { return ((ICollection)_list).SyncRoot; }
      }

      internal ListBase()
      {
         _list = new List<TValue>();
      }

      internal void Add(TValue value)
      {
         _list.Add(value);
      }

      internal void Replace(int index, TValue value)
      {
         // Overwrites an existing slot only. An index equal to Count throws
         // ArgumentOutOfRangeException instead of appending.
         _list[index] = value;
      }
   }
}
