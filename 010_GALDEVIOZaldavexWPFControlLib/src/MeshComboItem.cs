/*
 * Pairs an integer value with a display name for combo box lists, and orders items by that value
 * alone.
 */
using System;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public class MeshComboItem : IComparable
    {
        public int Value { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// A null argument sorts before this item; any other argument that is not a MeshComboItem
        /// throws the library's invalid-parameter exception.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) 
                return 1;

            MeshComboItem otherItem = obj as MeshComboItem;
            if (otherItem != null)
                return this.Value.CompareTo(otherItem.Value);
            else
                throw ZaldavexExceptions.CreateException(EZaldavexExceptionLib.Zaldavex_Exception_Lib_Invalid_Parameter, eParamIndexToComplete: 1);
        }
    }
}
