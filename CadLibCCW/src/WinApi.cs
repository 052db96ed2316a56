/*
 * Declares the user32 SetParent call used to reparent the viewer window.
 */
using System;
using System.Runtime.InteropServices;

namespace CadLibCCW
{
   public static class WinApi
   {
      [DllImport("user32.dll")]
      public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
   }
}
