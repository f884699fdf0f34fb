/*
 * Holds one value that may be absent, together with a flag telling whether it was set. Atom guards
 * the flag and the value with one lock so readers see them in step. Assigning Value marks the atom
 * set, and Clean resets it to unset with the type default. Atom<T> fixes the identifier type to
 * object. ObservableAtom uses the same lock and invokes each registered observer after an
 * assignment that changes the value.
 */
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Base.Delegates;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Data.Values
{
   public class Atom<TID, TVal> : ObjectWithId<TID>, IAtom<TVal>, IValueHolder<TVal>
   {
      protected bool mHasValue_;
      protected TVal mValue_;

      protected readonly object mLock_ = new object();


      public Atom()
      {
         mHasValue_ = false;
         mValue_ = default(TVal);
      }

      public Atom( TVal val )
      {
         mHasValue_ = true;
         mValue_ = val;
      }


      #region IAtom<T> Members

      public virtual bool HasValue
      {
         get
         {
            lock( mLock_ )
            {
               return mHasValue_;
            }
         }
      }

      public virtual TVal Value
      {
         get
         {
            lock( mLock_ )
            {
               return mValue_;
            }
         }

         set
         {
            lock( mLock_ )
            {
               mValue_ = value;
               mHasValue_ = true;
            }
         }
      }

      public virtual void Clean()
      {
         lock( mLock_ )
         {
            mHasValue_ = false;
            mValue_ = default(TVal);
         }
      }

      #endregion
   }

   public class Atom<T> : Atom<object, T>
   {
      public Atom()
      {
      }

      public Atom( T val )
         : base( val )
      {
      }
   }

   public class ObservableAtom<TID, TVal> : Atom<TID, TVal>
   {
      protected readonly List<EmptyDelegate> 
         mObservers_ = new List<EmptyDelegate>();

      public override TVal Value
      {
         set
         {
            var notify = true;

            lock( mLock_ )
            {
               // A first assignment always notifies, even when it stores the type default, because
               // no value was held before; later assignments notify only when Equals reports a
               // change.
               if( mHasValue_ )
               {
                  if( Equals( mValue_, value ) )
                  {
                     notify = false;
                  }
               }

               mValue_ = value;
               mHasValue_ = true;
            }

            if( !notify )
               return;

            // Observers run after the lock is released, in the order they were added to the list.
            foreach( var obs in mObservers_ )
            {
               obs();
            }
         }
      }

      public ObservableAtom()
      {

      }
   }

   public class ObservableAtom<T> : ObservableAtom<object, T>
   {
      public ObservableAtom()
      {
      }
   }
}
