/*
 * Read-only public view over a Dictionary, with Add and Remove kept internal to the assembly.
 * Values are stored as the concrete TValue and handed out as the interface type TIValue.
 * Enumeration, counting and copying see only the values, never the keys.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;

   public class DictionaryBase<TKey, TValue, TIValue, TICollection> : ICollection 
      where TValue : TIValue
   {
      private readonly Dictionary<TKey, TValue> _dictionary;

      [SuppressMessage("Microsoft.Naming", "CA1720: AvoidTypeNamesInParameters", Scope = "member", Target = "CDradeNia.DDInterpreter.BusinessLogic.DictionaryBase<TKey,TValue,TIValue,TICollection>.#CopyTo(System.UInt64[], System.Int32)", MessageId = "int", Justification = "It refers to a native data type.")]
      public void CopyTo(TIValue[] array, int index)
      {
         ((ICollection)this).CopyTo(array, index);
      }

      [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers", Justification = "TKey must not restricted to int or string! It depends on the base!")]
      public TIValue this[TKey key]
      {
         [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "A reference type is needed to be returned!")]
         get { return _dictionary[key]; }
      }

      void ICollection.CopyTo(Array array, int index)
      {
         ((ICollection)_dictionary.Values).CopyTo(array, index);
      }

      public int Count
      {
         get { return _dictionary.Count; }
      }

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

      internal DictionaryBase()
      {
         _dictionary = new Dictionary<TKey, TValue>();
      }

      internal void Add(TKey key, TValue value)
      {
         // As with Dictionary.Add, a duplicate key throws ArgumentException and a null key throws
         // ArgumentNullException.
         _dictionary.Add(key, value);
      }

      internal bool ContainsKey(TKey key)
      {
         var result = false;
         if (_dictionary.ContainsKey(key))
         {
            result = true;
         }
         return result;
      }

      internal void Remove(TKey key)
      {
         _dictionary.Remove(key);
      }
   }
}
