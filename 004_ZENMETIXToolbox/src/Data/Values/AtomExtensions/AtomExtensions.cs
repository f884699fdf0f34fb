/*
 * Reads atoms with a fallback: a null property, a null atom or an atom holding no value yields the
 * given default; otherwise the stored value is converted to the requested type.
 */
using ZENMETIX.Toolbox.Data.Conversion;
using ZENMETIX.Toolbox.Data.Properties;

namespace ZENMETIX.Toolbox.Data.Values.AtomExtensions
{
   public static class AtomExtensions
   {
      public static TOut GetValue<TIn, TOut>( this Atom<TIn> self, TOut defaultValue )
      {
         if( self == null || !self.HasValue)
            return defaultValue;

         return self.Value.ConvertTo<TOut>();
      }

      public static TOut GetPropertyValue<TIn, TOut>( this Property<Atom<TIn>> self, TOut defaultValue )
      {
          return self == null ? defaultValue : GetValue(self.Value, defaultValue);
      }
   }
}
