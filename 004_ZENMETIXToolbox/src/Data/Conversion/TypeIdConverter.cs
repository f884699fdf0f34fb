/*
 * Translates COM variant type codes, as found in VarEnum, into the application's one-byte type
 * codes. The static constructor fills two sorted tables once, under a lock and a done flag, before
 * any lookup can run. The forward table answers VnetTypeIdFromVariantTypeId, and the reverse table
 * is filled alongside it. A code that was never added falls back to 1, which is the same code
 * VT_EMPTY maps to.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZENMETIX.Toolbox.Data.Conversion
{
    public static class TypeIdConverter
    {
        /// <summary>
        /// Guards the table build together with the flag below, so a second call to
        /// GenerateTranslationTables returns at once.
        /// </summary>
        private static readonly object sTrLockObj__ = new object();
        private static          bool   sTranslationTablesGen__;

        /// <summary>
        /// Keys are whole variant codes. VT_ARRAY is a flag ORed onto the element type, so an array
        /// of bytes is a separate key from a single byte.
        /// </summary>
        private static readonly SortedList<int,  byte>   sTtVariantToVnetType__ = new SortedList<int, byte>();
        /// <summary>
        /// Several variant codes share one application code; for example VT_I4, VT_INT and
        /// VT_HRESULT all give 7. Each add overwrites the entry, so this table keeps the last code
        /// added for each value, here VT_HRESULT.
        /// </summary>
        private static readonly SortedList<byte, int>    sTtVnetTypeToVariant__ = new SortedList<byte, int>();

        static TypeIdConverter()
        {
            GenerateTranslationTables();
        }

        private static void GenerateTranslationTables()
        {
            lock (sTrLockObj__)
            {
                if (sTranslationTablesGen__) { return; }

                AddVariantToVNetTrans(( int )VarEnum.VT_BOOL, 2);
                AddVariantToVNetTrans(( int )VarEnum.VT_EMPTY, 1);
                AddVariantToVNetTrans(( int )VarEnum.VT_DATE, 22);
                AddVariantToVNetTrans(( int )VarEnum.VT_NULL, 0);
                AddVariantToVNetTrans(( int )VarEnum.VT_DECIMAL, 21);
                AddVariantToVNetTrans(( int )VarEnum.VT_PTR, 14);
                AddVariantToVNetTrans(( int )VarEnum.VT_I1, 3);
                AddVariantToVNetTrans(( int )VarEnum.VT_I2, 5);
                AddVariantToVNetTrans(( int )VarEnum.VT_I4, 7);
                AddVariantToVNetTrans(( int )VarEnum.VT_I8, 9);
                AddVariantToVNetTrans(( int )VarEnum.VT_INT, 7);
                AddVariantToVNetTrans(( int )VarEnum.VT_HRESULT, 7);
                AddVariantToVNetTrans(( int )VarEnum.VT_UI1, 4);
                AddVariantToVNetTrans(( int )VarEnum.VT_UI2, 6);
                AddVariantToVNetTrans(( int )VarEnum.VT_UI4, 8);
                AddVariantToVNetTrans(( int )VarEnum.VT_UI8, 10);
                AddVariantToVNetTrans(( int )VarEnum.VT_UINT, 8);
                AddVariantToVNetTrans(( int )VarEnum.VT_R4, 11);
                AddVariantToVNetTrans(( int )VarEnum.VT_R8, 12);
                AddVariantToVNetTrans(( int )VarEnum.VT_BSTR, 16);
                AddVariantToVNetTrans(( int )VarEnum.VT_LPWSTR, 16);
                AddVariantToVNetTrans(( int )VarEnum.VT_LPSTR, 16);
                AddVariantToVNetTrans(( int )VarEnum.VT_VOID, 0);
                AddVariantToVNetTrans(( int )(VarEnum.VT_ARRAY | VarEnum.VT_UI1), 17);
                AddVariantToVNetTrans(( int )(VarEnum.VT_ARRAY | VarEnum.VT_BSTR), 18);
                AddVariantToVNetTrans(( int )(VarEnum.VT_ARRAY | VarEnum.VT_VARIANT), 19);
                AddVariantToVNetTrans(( int )(VarEnum.VT_ARRAY | VarEnum.VT_I4), 20);
                AddVariantToVNetTrans(( int )(VarEnum.VT_ARRAY | VarEnum.VT_DATE), 23);

                sTranslationTablesGen__ = true;
            }
        }


        private static void AddVariantToVNetTrans(int ve, byte vnetEnum)
        {
            sTtVariantToVnetType__[ve]   = vnetEnum;
            sTtVnetTypeToVariant__[vnetEnum] = ve;
        }

        public static byte VnetTypeIdFromVariantTypeId(int varType)
        {
                // Example: (int)VarEnum.VT_R8 gives 12, while a code that was never added, such as
                // VT_CY, falls through to 1.
                if (sTtVariantToVnetType__.TryGetValue(varType, out var vnetType)) { return vnetType; }

            return 1;
        }
    }
}
