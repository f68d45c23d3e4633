/*
 * Keeps a static registry of WPF wait animations hosted in Win32 windows, keyed by a
 * caller-supplied numeric ID. AddControl appends an entry. StartStopAnimation and
 * SetAnimationOffset act on the first entry with a matching ID and do nothing if none matches.
 * RemoveControl destroys and disposes the window of every matching entry. GlobalApp holds one
 * shared app reference, null until assigned.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.App;
internal class Globals
{
    private const int SW_HIDE = 0;
    /// <summary>
    /// Shows the window without activating it, so keyboard focus stays where it was.
    /// </summary>
    private const int SW_SHOWNA = 8;

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool DestroyWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    private class ControlStruct
    {
        public ulong ID;
        public HwndSource srcHwnd;
        public WPFWaitAnimation ctrlAnimation;
    }
    /// <summary>
    /// Registry of hosted animations, kept in insertion order. Empty until the first AddControl, so
    /// the other methods find nothing if called before any control is added.
    /// </summary>
    private static ControlStruct[] s_arrayControls = new ControlStruct[0];
    public static void AddControl(ulong ID, HwndSource src, WPFWaitAnimation ctrl)
    {
        int index = 0;
        if (s_arrayControls != null)
        {
            index = s_arrayControls.Length;
        }

        // Grows the array by one slot and keeps existing entries, so with two entries the length
        // becomes 3 and index 2 is filled. Duplicate IDs are accepted, and lookups then find the
        // earliest one.
        Array.Resize(ref s_arrayControls, index + 1);

        s_arrayControls[index] = new ControlStruct();

        s_arrayControls[index].ID = ID;
        s_arrayControls[index].srcHwnd = src;
        s_arrayControls[index].ctrlAnimation = ctrl;
    }
    public static void RemoveControl(ulong ID)
    {
        // nextempty is the write position: kept entries slide down in place. For IDs [5,7,5],
        // removing 5 moves 7 to slot 0, and the array shrinks to length 1.
        int cur, nextempty = 0;
        for (cur = 0; cur < s_arrayControls.Length; ++cur)
        {
            if (s_arrayControls[cur].ID == ID)
            {
                DestroyWindow(s_arrayControls[cur].srcHwnd.Handle);
                s_arrayControls[cur].srcHwnd.Dispose();
            }
            else
            {
                s_arrayControls[nextempty] = s_arrayControls[cur];
                nextempty++;
            }
        }
        Array.Resize(ref s_arrayControls, nextempty);
    }
    public static void StartStopAnimation(ulong ID, [MarshalAs(UnmanagedType.U1)] bool boStart)
    {
        int index;
        for (index = 0; index < s_arrayControls.Length; ++index)
        {
            if (s_arrayControls[index].ID == ID)
            {
                break;
            }
        }

        // index equals Length only when the loop found no match.
        if (index < s_arrayControls.Length)
        {
            IntPtr h = s_arrayControls[index].srcHwnd.Handle;

            if (boStart)
            {
                ShowWindow(h, SW_SHOWNA);
                s_arrayControls[index].ctrlAnimation.ShowAnimation();
            }
            else
            {
                ShowWindow(h, SW_HIDE);
                s_arrayControls[index].ctrlAnimation.HideAnimation();
            }
        }
    }
    public static void SetAnimationOffset(ulong ID, double dbX, double dbY)
    {
        int index;
        for (index = 0; index < s_arrayControls.Length; ++index)
        {
            if (s_arrayControls[index].ID == ID)
            {
                break;
            }
        }

        if (index < s_arrayControls.Length)
        {
            s_arrayControls[index].ctrlAnimation.SetAnimationOffset(dbX, dbY);
        }
    }
}
class GlobalApp
{
    public static ModernUIApp theApp = null;
}
