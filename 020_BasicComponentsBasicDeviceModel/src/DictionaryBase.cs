namespace BasicComponents.BasicDeviceModel
{
   using System;
   using System.Collections;
   using System.Collections.Generic;

   /// <summary>
   /// A public view over a Dictionary that lists only its values, typed to the interface through
   /// TIValue. ValueAdded is raised after each Add, with the added value as sender.
   /// </summary>
   public class DictionaryBase<TKey, TValue, TIValue, TICollection> : ICollection
      where TValue : TIValue
   {
      private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

      public event EventHandler ValueAdded;

      /// <summary>
      /// A missing key throws KeyNotFoundException.
      /// </summary>
      public TIValue this[TKey key]
      {
         get { return _dictionary[key]; }
      }

      public void CopyTo(TIValue[] array, int index)
      {
         ((ICollection)this).CopyTo(array, index);
      }

      void ICollection.CopyTo(Array array, int index)
      {
         ((ICollection)_dictionary.Values).CopyTo(array, index);
      }

      public int Count
      {
         get { return _dictionary.Count; }
      }

      /// <summary>
      /// Enumerates values, not key-value pairs.
      /// </summary>
      public IEnumerator GetEnumerator()
      {
         return _dictionary.Values.GetEnumerator();
      }

      public bool IsSynchronized
      {
         get { return ((ICollection)_dictionary.Values).IsSynchronized; }
      }

      public object SyncRoot
      {
         get { return ((ICollection)_dictionary.Values).SyncRoot; }
      }

      /// <summary>
      /// Throws on a duplicate or null key.
      /// </summary>
      public void Add(TKey key, TValue value)
      {
         _dictionary.Add(key, value);
         EventHandler handler = ValueAdded;
         if (handler != null)
            handler(value, EventArgs.Empty);
      }

      public bool ContainsKey(TKey key)
      {
         return _dictionary.ContainsKey(key);
      }

      /// <summary>
      /// A missing key is ignored.
      /// </summary>
      public void Remove(TKey key)
      {
         _dictionary.Remove(key);
      }

      public void Clear()
      {
         _dictionary.Clear();
      }
   }
}
