/*
 * Pairs a key that only this type and derived types can reassign with a freely writable value,
 * which stays at its type default unless given.
 */
namespace ZENMETIX.Toolbox.Data.Values
{
    public class MutableKeyValue<TK, T>
    {
      //===============
      //===== PROPERTIES 

      public TK Key { get; protected set; }
        public T Value { get; set; }


        //==================
        //===== CONSTRUCTION 

        public MutableKeyValue( TK key )
        {
            Key = key;
        }

        public MutableKeyValue( TK key, T value ) : this( key )
        {
            Value = value;
        }
    }
}
