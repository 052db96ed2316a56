using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WW.Cad;
using WW.Cad.Base;
using WW.Cad.Drawing;
using WW.Cad.Drawing.GDI;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.CodeAnnotation;
using WW.Drawing;
using WW.Math;
using PaperSize = System.Drawing.Printing.PaperSize;
using PaperKind = System.Drawing.Printing.PaperKind;

namespace CadLibCCW
{
   /// <summary>
   /// Interface for the .NET COM control
   /// </summary>
   [Guid("4A906917-7237-4BA8-8145-82888C26EB6B")]
   [InterfaceType(ComInterfaceType.InterfaceIsDual)]
   [ComVisible(true)]
   public interface ICadViewControl
   {
      //--------------------------------------------------------------------------------
      //##FunctionName: SetParentWindow
      //##Description: Native win32 call wrapper for SetParent
      //##Parameters:
      //   1: parentWindow(I): HWND of the parent as IntPtr
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      //--------------------------------------------------------------------------------
      void SetParentWindow(IntPtr parentWindow);

      //--------------------------------------------------------------------------------
      //##FunctionName: SetPosition
      //##Description: Sets position and size of the control
      //##Parameters:
      //   1: Left(I): Left position
      //   2: Top(I): Top position
      //   3: Right(I): Width
      //   4: Bottom(I): Height
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      // 2014-03-19 Changed arguments to be width and height instead of right and bottom  
      //--------------------------------------------------------------------------------
      void SetPosition(int Left, int Top, int Right, int Bottom);

      //--------------------------------------------------------------------------------
      //##FunctionName: SetFocus
      //##Description: Gives the focus to the control if it can receive it
      //##Parameters:
      //   
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      //--------------------------------------------------------------------------------
      bool SetFocus();

      //--------------------------------------------------------------------------------
      //##FunctionName: SetCadModel
      //##Parameters:
      //   1: cadModel(I): The model to view
      //
      //##History:
      // Date       Comment
      // 2014-02-22 First version
      //--------------------------------------------------------------------------------
      void SetCadModel(ICadModel cadModel);

      //--------------------------------------------------------------------------------
      //##FunctionName: GetCadModel()
      //##Parameters:
      //   
      //##PostCondition: That the model is returned
      //
      //##History:
      // Date       Comment
      // 2014-02-22 First version
      //--------------------------------------------------------------------------------
      ICadModel GetCadModel();

      //--------------------------------------------------------------------------------
      //##FunctionName: UpdateCadView()
      //##Parameters:
      //   
      //##PreCondition: That the model has been loaded (SetCadModel)
      //
      //##History:
      // Date       Comment
      // 2014-02-22 First version
      //--------------------------------------------------------------------------------
      void UpdateCadView();

      /// <summary>
      /// Fits the view to the drawing extents. Like UpdateCadView, it acts on the model passed to
      /// SetCadModel.
      /// </summary>
      void ZoomExtents();
   }

   // Create a .NET control class handling the CadViewUserControl
   [ComVisible(true)]
   [Guid("052950DE-C503-4423-B5CB-5E3463CBEEC0")]
   [ProgId("CadLibCCW.CadViewControl")]
   [ClassInterface(ClassInterfaceType.None)]
   [ComDefaultInterface(typeof(ICadViewControl))]
   public class CadViewControl : ICadViewControl
   {
      /// <summary>
      /// Created in the constructor and never replaced, so every interface call acts on the same
      /// hidden control until SetParentWindow shows it.
      /// </summary>
      private CadViewUserControl cadControl;

      //--------------------------------------------------------------------------------
      //##FunctionName: CadViewControl constructor
      //##Parameters:
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      //--------------------------------------------------------------------------------
      public CadViewControl()
      {
         // Created hidden so that the control does not show as a top-level window before a host
         // window is known.
         cadControl = new CadViewUserControl
         {
            // Initially not visible, wait for SetParentWindow
            Visible = false
         };
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: SetParentWindow
      //##Description: Native win32 call wrapper for SetParent
      //##Parameters:
      //   1: hWndParent(I): HWND of the parent as IntPtr
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      // 2014-03-19 Made visible
      //--------------------------------------------------------------------------------
      public void SetParentWindow(IntPtr hWndParent)
      {
         // Reading Handle forces the window handle to be created. SetParent needs a real HWND, and
         // a control that has never been shown has none yet.
         IntPtr hWndChild = cadControl.Handle; // Just accessing the Handle will create a window handle
         // The control is reparented into the host's native window. The host is given as an IntPtr
         // because a COM client has no .NET Control to add it to.
         WinApi.SetParent(hWndChild, hWndParent);
         // Made visible only after reparenting, so the control first appears inside the host
         // window and not on its own.
         cadControl.Visible = true;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: SetPosition
      //##Description: Sets position and size of the control
      //##Parameters:
      //   1: Left(I): Left position
      //   2: Top(I): Top position
      //   3: Width(I): Width
      //   4: Height(I): Height
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      //--------------------------------------------------------------------------------
      public void SetPosition(int Left, int Top, int Width, int Height)
      {
         // Left and Top are relative to the parent window's client area. Width and Height are
         // sizes, not right and bottom edges, despite the names used in the interface declaration.
         cadControl.Left = Left;
         cadControl.Top = Top;
         cadControl.Width = Width;
         cadControl.Height = Height;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: SetFocus
      //##Description: Gives the focus to the control if it can receive it
      //##Parameters:
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      //--------------------------------------------------------------------------------
      public bool SetFocus()
      {
         // Focus() is only tried when CanFocus is true. For a hidden control, or one with no
         // parent yet, this returns false instead of calling Focus().
         if (cadControl.CanFocus)
            return cadControl.Focus();
         else
            return false;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: SetCadModel
      //##Parameters:
      //   1: cadModel(I): The model to view
      //
      //##History:
      // Date       Comment
      // 2014-02-22 First version
      //--------------------------------------------------------------------------------
      public void SetCadModel(ICadModel cadModel)
      {
         // Stores the model in the user control. Nothing is drawn until UpdateCadView or
         // ZoomExtents is called.
         cadControl.SetCadModel(cadModel);
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: GetCadModel()
      //##Parameters:
      //
      //##PostCondition: That the model is returned
      //
      //##History:
      // Date       Comment
      // 2014-02-22 First version
      //--------------------------------------------------------------------------------
      public ICadModel GetCadModel()
      {
         // Returns the model last given to SetCadModel, or null if none was set.
         return cadControl.cadModel;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: UpdateCadView()
      //##Parameters:
      //
      //##PreCondition: That the model has been loaded (SetCadModel)
      //
      //##History:
      // Date       Comment
      // 2014-02-22 First version
      //--------------------------------------------------------------------------------
      public void UpdateCadView()
      {
         cadControl.UpdateCadView();
      }

      public void ZoomExtents()
      {
         cadControl.ZoomExtents();
      }
   }

}
