namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel {
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    ///<para>
    /// Define the status of the axis LED
    ///</para>
    /// <para>attribute: [System.Runtime.InteropServices.ComVisibleAttribute(true)]</para>
    /// <para>attribute: [System.Runtime.InteropServices.GuidAttribute("D22D1C06-44CE-4E65-9CDA-CCC2DBAFA552")]</para>
    /// </summary>
    [ComVisible(true)]
    [Guid("D22D1C06-44CE-4E65-9CDA-CCC2DBAFA552")]
    public enum EAxisLEDStatus : int {
        
        /// <summary>
        /// FirstColor and LastColor alias Off and On_Green, so they mark the range 0..3 and are not
        /// separate states. Adding a colour needs LastColor moved.
        /// </summary>
        FirstColor = 0,
        
        Off = 0,
        
        On_Red = 1,
        
        On_Yellow = 2,
        
        On_Green = 3,
        
        LastColor = 3,
    }
}
