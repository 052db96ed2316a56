using System;
using WW.Cad.Model;
using WW.Cad.Drawing;

namespace CadLibCCW
{
   internal class CadLibUtil
   {
      /// <summary>
      /// The extension check is case-insensitive. Any extension other than .dwg or .dxf throws
      /// before the file is opened.
      /// </summary>
      internal static DxfModel GetDxfModel(string fileName)
      {
         DxfModel model = null;

         string extension = System.IO.Path.GetExtension(fileName).ToLower();
         if (extension == ".dwg")
         {
            model = WW.Cad.IO.DwgReader.Read(fileName);
         }
         else if (extension == ".dxf")
         {
            model = WW.Cad.IO.DxfReader.Read(fileName);
         }
         else
         {
            throw new ArgumentException("Unsupported file type (must be .dwg or .dxf)", nameof(fileName));
         }
         return model;
      }

      internal static DxfModel GetDxfModel(ICadModel cadModel)
      {
         // The cast with "as" gives null for a COM object that is not this CadModel class, so
         // calling GetDxfModel on it would then throw a NullReferenceException.
         CadModel cad = cadModel as CadModel;
         DxfModel model = cad.GetDxfModel();
         return model;
      }

      // Autocad does not use ActiveLayout for drawing to screen, what it draws to screen depends on
      // DxfHeader.ShowModelSpace and the Layout which model.ActiveLayoutIndex refers to.
      // If showModelSpace is false, autocad behaves as if activeLayout is PaperSpace, if not it behaves as if it is Modelspace
      internal static bool UseActiveLayout(DxfModel model)
      {
         // All three conditions must hold for paper space to be plotted. Otherwise model space is
         // used.
         return model.ActiveLayout != null && model.ActiveLayout.PaperSpace && !model.Header.ShowModelSpace;
      }
   }

}
