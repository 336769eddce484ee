namespace BasicComponents.BasicDeviceModel
{
   using System;
   using System.Collections;
   using System.Collections.Generic;

   /// <summary>
   /// A public view over a List with index access typed to the interface. ValueAdded is raised
   /// after each Add, with the added value as sender.
   /// </summary>
   public class ListBase<TValue, TIValue, TICollection> : ICollection
      where TValue : TIValue
   {
      private readonly List<TValue> _list = new List<TValue>();

      public event EventHandler ValueAdded;

      public TIValue this[int index]
      {
         get { return _list[index]; }
      }

      public void CopyTo(TIValue[] array, int index)
      {
         ((ICollection)this).CopyTo(array, index);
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

      public void Add(TValue value)
      {
         _list.Add(value);
         EventHandler handler = ValueAdded;
         if (handler != null)
            handler(value, EventArgs.Empty);
      }

      /// <summary>
      /// The index must be between 0 and Count - 1; it cannot append.
      /// </summary>
      public void Replace(int index, TValue value)
      {
         _list[index] = value;
      }

      public void Clear()
      {
         _list.Clear();
      }
   }
}
