using System;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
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
   // Create a .NET model class handling the DxfModel

   /// <summary>
   /// Interface for the .NET COM model
   /// </summary>
   [Guid("75319982-A8BC-45E6-8ED2-AF848C8E7713")]
   [InterfaceType(ComInterfaceType.InterfaceIsDual)]
   [ComVisible(true)]
   public interface ICadModel
   {
      //--------------------------------------------------------------------------------
      //##FunctionName: OpenCadFile()
      //##Description: Opens a native vector format (.dwg or .dxf)
      //##Parameters:
      //   1: cadFileName(I): FileName with .dwg or .dxf extension
      //
      //##PostCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: an exception is thrown if not success
      //
      //##History:
      // Date       Comment
      // 2014-06-13 First version
      //--------------------------------------------------------------------------------
      void OpenCadFile(string cadFileName);

      /// <summary>
      /// Returns the model's Filename. It throws when no file has been opened.
      /// </summary>
      string GetFileName();

      //--------------------------------------------------------------------------------
      //##FunctionName: ExportAsPdf
      //##Description: Draws the model as .pdf document
      //##Parameters:
      //   1: outFileName(I): FileName of .pdf to be created
      //
      //##Notes:
      //   1: BasicModelExplorer Page 360
      //
      //##History:
      // Date       Comment
      // 2014-06-13 First version
      //--------------------------------------------------------------------------------
      bool ExportAsPdf(string outFileName);

      //--------------------------------------------------------------------------------
      //##FunctionName: ExportAsPdfEx
      //##Description: Draws the model as .pdf document
      //##Parameters:
      //   1: outFileName(I): FileName of .pdf to be created
      //
      //##Notes:
      //   1: BasicModelExplorer Page 360
      //
      //##History:
      // Date       Comment
      // 2014-06-13 First version
      //--------------------------------------------------------------------------------
      bool ExportAsPdfEx(string outFileName, double margin, double xOffset, double yOffset);

      //--------------------------------------------------------------------------------
      //##FunctionName: ExportAsImage
      //##Description: Draws the model as .jpeg, .png or .bmp depending on file extension
      //##Parameters:
      //   1: outFileName(I): FileName with .jpg .png or .bmp extension
      //
      //##PreCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: BasicModelExplorer page 322
      //
      //##History:
      // Date       Comment
      // 2014-03-21 First version
      //--------------------------------------------------------------------------------
      bool ExportAsImage(string outFileName);

      //--------------------------------------------------------------------------------
      //##FunctionName: GetAllLayers()
      //##Description: Gets a string with all layers found by model.Layers, separated by the string separator
      //##Parameters:
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      string GetAllLayers();

      //--------------------------------------------------------------------------------
      //##FunctionName: SetVisibleLayers()
      //##Parameters:
      //   1: visibleLayers(I): Containing all layers that should be visible, delimited by the string separator
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      void SetVisibleLayers(string visibleLayers);

      //--------------------------------------------------------------------------------
      //##FunctionName: GetAllTexts()
      //##Parameters:
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      string GetAllTexts();

      //--------------------------------------------------------------------------------
      //##FunctionName: SetAllTexts()
      //##Parameters:
      //   1: oldTexts(I): List of current texts, delimited by the string separator
      //   2: newTexts(I): List of new texts, delimited by the string separator
      //
      //##Notes:
      //   1: The list of texts must be the same as returned by GetAllTexts
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      void SetAllTexts(string oldTexts, string newTexts);

      //--------------------------------------------------------------------------------
      //##FunctionName: AddText
      //##Parameters:
      //   1: text(I): The text to add
      //   2: x(I): 
      //   3: y(I):
      //   4: z(I):
      //   5: height(I):
      //   6: styleName(I):
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-04-30 First version
      //--------------------------------------------------------------------------------
      void AddText(string text, double x, double y, double z, double height, string styleName);

      /// <summary>
      /// The separator is per-instance and defaults to "¤". It is used both for joining and for
      /// splitting, so a caller must use the same value for Get and Set calls.
      /// </summary>
      string GetStringSeparator();
      void SetStringSeparator(string Separator);

      //--------------------------------------------------------------------------------
      //##FunctionName: PlotIndexedColorAs()
      //##Description: Maps indexed colors to given color values when plotting
      //##Parameters:
      //   1: colorMapStrings(I): String with color pairs Index=Color, separated by the string separator
      //
      //##PreCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: Do this before ExportAsPdf or ExportAsImage
      //
      //##History:
      // Date       Comment
      // 2014-04-30 First version
      //--------------------------------------------------------------------------------
      void PlotIndexedColorAs(string colorMapStrings);
   }

   /// <summary>
   /// One instance holds one drawing. The color map and separator are kept for each instance and
   /// carry over when a new file is opened.
   /// </summary>
   [ComVisible(true)]
   [Guid("84D06C64-5A65-4A18-A1F0-69906F142698")]
   [ProgId("CadLibCCW.CadModel")]
   [ClassInterface(ClassInterfaceType.None)]
   [ComDefaultInterface(typeof(ICadModel))]
   public class CadModel : ICadModel
   {
      /// <summary>
      /// The same separator joins layer and text lists and splits the inputs. If a layer name or
      /// text contains it, a round trip splits that entry in two.
      /// </summary>
      private string stringSeparator = "¤";

      private DxfModel model;
      private Dictionary<short, ArgbColor> colorMapDict;
      private string extractedTexts;
      private Dictionary<string, string> translationDictionary;

      //--------------------------------------------------------------------------------
      //##FunctionName: OpenCadFile()
      //##Description: Opens a native vector format (.dwg or .dxf)
      //##Parameters:
      //   1: cadFileName(I): FileName with .dwg or .dxf extension
      //
      //##PostCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: an exception is thrown if not success
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      // 2014-02-22 The functionality moved into this model
      // 2014-03-21 Changed to same as BasicModelExplorer
      // 2014-06-13 Added support for dwg format
      //--------------------------------------------------------------------------------
      public void OpenCadFile(string cadFileName)
      {
         // Replaces any loaded model. On an unsupported extension or a read failure the exception
         // propagates, and the previous model stays in place.
         model = CadLibUtil.GetDxfModel(cadFileName);
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: GetFileName()
      //##Description: Returns the filename of the loaded model
      //##Parameters:
      //
      //##PostCondition: Returns the filename
      //
      //##History:
      // Date       Comment
      // 2017-10-13 First version
      //--------------------------------------------------------------------------------
      public string GetFileName()
      {
         CheckCadModel();

         return model.Filename;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: ExportAsPdfEx
      //##Description: Draws the model as .pdf document
      //##Parameters:
      //   1: outFileName(I): FileName of .pdf to be created
      //
      //##Notes:
      //   1: BasicModelExplorer Page 360
      //
      //##History:
      // Date       Comment
      // 2014-01-14 First version
      // 2014-03-21 Changed to same as BasicModelExplorer
      // 2014-04-27 Changed so that if model space is off, paper space is plotted to pdf if model.UseActiveLayout
      // 2019-03-20 Added positioning for final print 
      // 2023-11-21 Changed from old .NET Style: using var field = new Field to using (var field = new Field)
      // 2023-11-21 Changed from old to new file streaming
      //--------------------------------------------------------------------------------
      public bool ExportAsPdfEx(string outFileName, double margin, double xOffset, double yOffset)
      {
         // The extension is read below but not used. The output is always written as PDF whatever
         // the name.
         CheckCadModel();

         string extension = Path.GetExtension(outFileName).ToLower();

         BoundsCalculator boundsCalculator = new BoundsCalculator();
         // Bounds are taken from the same source that is plotted further down, paper space layout
         // or model space, so the scale transform matches what DrawPage draws.
         if (CadLibUtil.UseActiveLayout(model))
         {
            // Autocad behaviour when committing.
            // The exported/committed model will be the contents
            // of the layout before the active one present in autocad has been activated.
            // It will fit the full content of the PaperSize, so subsequent plotting will
            // most of the time need to have paper size rotated to auto portrait/landscape and scaled to fit.
            boundsCalculator.GetBounds(
               model, model.ActiveLayout, null
            );
         }
         else
         {
            boundsCalculator.GetBounds(model);
         }

         Bounds3D bounds = boundsCalculator.Bounds;
         // An empty drawing has uninitialized bounds. It returns false with no file created,
         // because File.Create runs later.
         if (!bounds.Initialized)
         {
            return false;
         }

         PaperSize paperSize; 
         // Portrait when the extents are taller than they are wide, wherever the drawing lies.
         if (bounds.Max.Y - bounds.Min.Y > bounds.Max.X - bounds.Min.X)
         {
            paperSize = PaperSizes.GetPaperSize(PaperKind.A4); // Portrait orientation is the default
         }
         else
         {
            paperSize = PaperSizes.GetPaperSize(PaperKind.A4Rotated); // Landscape orientation
         }

         // PaperSize is in hundredths of an inch. Dividing by 100 gives inches, and dividing by
         // 0.3937 gives cm. For example, A4 is 827 wide, so 8.27 in becomes 21.0 cm.
         float width = (float)paperSize.Width / 100 / 0.3937007874f; // paperSize Width in cm
         float height = (float)paperSize.Height / 100 / 0.3937007874f; // paperSize Height in cm

         double rotation = 0; // will be filled in by the GetScaleTransform function call
         // 28.346 is the number of points per cm. Margin and offsets are in cm and are converted
         // to PDF points. With margin 1, the A4 portrait target runs from 28.3 to 566.9 points in
         // width. The offsets move the drawing's center away from the page center.
         Matrix4D scaleTransform = DxfUtil.GetScaleTransform(
            bounds.Corner1, bounds.Corner2,
            new Point3D(bounds.Center.X, bounds.Center.Y, 0),
            new Point3D(new Vector3D(margin, margin, 0) * 28.34645652770996), // margins in cm
            new Point3D(new Vector3D(width - margin, height - margin, 0) * 28.34645652770996),
            new Point3D(new Vector3D(width / 2 + xOffset, height / 2 + yOffset, 0) * 28.34645652770996),
            ref rotation
         );

         // File.Create overwrites an existing file. If DrawPage throws, the partly written file
         // stays on disk.
         using (Stream pdfFile = File.Create(outFileName))
         {
            PdfExporter exporter = new PdfExporter(pdfFile);
            // Embedding fonts makes text render the same way on machines without the CAD fonts.
            // TryDrawingTextAsText keeps the text selectable instead of turning it into vectors.
            exporter.EmbedFonts = true;
            exporter.UseMultipleLayers = false; // Set this to true if you want activatable layers. Is slower to plot
            GraphicsConfig config = CreateGraphicsConfig();
            config.TryDrawingTextAsText = true;
            if (CadLibUtil.UseActiveLayout(model))
            {
               // The layout overload must be used whenever the bounds came from the layout.
               // Otherwise model space would be placed with paper-space bounds.
               exporter.DrawPage(model, config, scaleTransform, rotation, model.ActiveLayout, null, paperSize);
            }
            else
            {
               exporter.DrawPage(model, config, scaleTransform, paperSize);
            }
            exporter.EndDocument();
         }

         return true;
      }

      public bool ExportAsPdf(string outFileName)
      {
         // Default: 1 cm margin and the drawing centered on the page.
         return ExportAsPdfEx(outFileName, 1, 0, 0);
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: ExportAsImage
      //##Description: Draws the model as .jpeg, .png or .bmp depending on file extension
      //##Parameters:
      //   1: outFileName(I): FileName with .jpg .png or .bmp extension
      //
      //##PreCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: BasicModelExplorer page 322
      //
      //##History:
      // Date       Comment
      // 2014-03-21 First version
      //--------------------------------------------------------------------------------
      public bool ExportAsImage(string outFileName)
      {
         CheckCadModel();

         // The extension check is case-insensitive, so ".PNG" works. ".jpeg" is not accepted and
         // goes to the default branch.
         string extension = Path.GetExtension(outFileName).ToLower();
         GraphicsConfig config = CreateGraphicsConfig();
         GDIGraphics3D graphics3D = new GDIGraphics3D(config);

         // The bitmap is auto-sized to fit the drawing within 1024x1024 pixels, keeping the aspect
         // ratio.
         Size size = new Size(1024, 1024); // Size(width: 1024, height: 1024)

         // The bitmap is rendered before the extension is checked. An unsupported extension throws
         // only after rendering, and no file is created in that case.
         Image res = ImageExporter.CreateAutoSizedBitmap(model, graphics3D, Matrix4D.Identity, Color.White, size);

         switch (extension)
         {
            case ".bmp":
               using (Stream s = File.Create(outFileName))
               {
                  ImageExporter.EncodeImageToBmp(res, s);
               }
               break;
            
            case ".png":
               using (Stream s = File.Create(outFileName))
               {
                  ImageExporter.EncodeImageToPng(res, s);
               }
               break;
            
            case ".jpg":
               using (Stream s = File.Create(outFileName))
               {
                  ImageExporter.EncodeImageToJpeg(res, s);
               }
               break;
            
            default:
               // Thrown before any file is created for this call.
               res.Dispose();
               throw new ArgumentException("Unsupported file type (must be .bmp .png or .jpg)", nameof(outFileName));
         }

         res.Dispose();
         return true;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: GetAllLayers()
      //##Description: Gets a string with all layers found by model.Layers, separated by the string separator
      //##Parameters:
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      public string GetAllLayers()
      {
         CheckCadModel();
         // Returns an empty string when the model has no layers.
         string msg = "";

         foreach (DxfLayer layer in model.Layers)
         {
            // Only the first name is added without a separator. If that first layer name is empty,
            // the next name is also added without one.
            if (string.IsNullOrEmpty(msg))
            {
               msg = layer.Name;
            }
            else
            {
               msg = msg + stringSeparator + layer.Name;
            }
         }

         return msg;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: SetVisibleLayers()
      //##Parameters:
      //   1: visibleLayers(I): Containing all layers that should be visible, delimited by the string separator
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      public void SetVisibleLayers(string visibleLayers)
      {
         CheckCadModel();

         if (visibleLayers == null)
            visibleLayers = "";

         string[] layerArray;
         // RemoveEmptyEntries makes null or "" switch every layer off. Matching is exact and
         // case-sensitive, and unknown names are ignored.
         layerArray = visibleLayers.Split(new string[] { stringSeparator }, StringSplitOptions.RemoveEmptyEntries);

         foreach (DxfLayer layer in model.Layers)
         {
            // Every layer is set, so a layer missing from the list is disabled even if it was
            // visible before.
            layer.Enabled = Array.IndexOf<string>(layerArray, layer.Name) > -1;
         }
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: GetAllTexts()
      //##Parameters:
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      public string GetAllTexts()
      {
         CheckCadModel();

         // The result is built in a field because the visitor reports texts through an event
         // callback. The field is reset afterwards so that later calls do not pick up stale text.
         extractedTexts = "";
         // A fresh visitor is created for each call, so its set of visited blocks starts empty.
         // Each block definition's texts are then reported only once, however many inserts refer
         // to it.
         TextEntityVisitor visitor = new TextEntityVisitor();
         visitor.VisitTextEvent += new VisitTextEventHandler(ExtractTextEventHandler);
         BasicEntityVisitor.Visit(model, visitor);

         string res = extractedTexts;
         extractedTexts = null;
         return res;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: SetAllTexts()
      //##Parameters:
      //   1: oldTexts(I): List of current texts, delimited by the string separator
      //   2: newTexts(I): List of new texts, delimited by the string separator
      //
      //##Notes:
      //   1: The list of texts must be the same as returned by GetAllTexts
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      public void SetAllTexts(string oldTexts, string newTexts)
      {
         CheckCadModel();

         if (oldTexts == null)
            oldTexts = "";
         if (newTexts == null)
            newTexts = "";

         // The split uses None, unlike SetVisibleLayers, so empty entries stay in place and keep
         // the two arrays aligned by position.
         string[] oldTextArray = oldTexts.Split(new string[] { stringSeparator }, StringSplitOptions.None);
         string[] newTextArray = newTexts.Split(new string[] { stringSeparator }, StringSplitOptions.None);

         // The lists are paired by position. A count mismatch throws before any text is changed.
         if (oldTextArray.Length != newTextArray.Length)
            throw new ArgumentException("oldTexts does not match newTexts");

         translationDictionary = new Dictionary<string, string>();
         for (int i = 0; i < oldTextArray.Length; i++)
         {
            // For duplicate old texts the first pair wins. All occurrences of a text get the same
            // replacement, because replacement is done by value, not by position.
            if (!translationDictionary.ContainsKey(oldTextArray[i]))
               translationDictionary.Add(oldTextArray[i], newTextArray[i]);

         }

         TextEntityVisitor visitor = new TextEntityVisitor();
         visitor.VisitTextEvent += new VisitTextEventHandler(TranslateTextEventHandler);
         BasicEntityVisitor.Visit(model, visitor);

         // Cleared so that the handler does nothing if it is ever invoked outside this call.
         translationDictionary = null;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: AddText
      //##Parameters:
      //   1: text(I): The text to add
      //   2: x(I): 
      //   3: y(I):
      //   4: z(I):
      //   5: height(I):
      //   6: styleName(I):
      //
      //##PreCondition: Model is loaded into memory
      //
      //##History:
      // Date       Comment
      // 2014-04-30 First version
      //--------------------------------------------------------------------------------
      public void AddText(string text, double x, double y, double z, double height, string styleName)
      {
         CheckCadModel();

         // An empty or null text is silently ignored, and nothing is added.
         if (string.IsNullOrEmpty(text))
         {
            return;
         }

         DxfText t = new DxfText(text, new Point3D(x, y, z), height);
         // An unknown or null styleName keeps the text's default style instead of throwing.
         if (model.TextStyles.Contains(styleName))
         {
            t.Style = model.TextStyles[styleName];
         }

         // The text is added to model space only, never to a paper space layout.
         model.Entities.Add(t);
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: PlotIndexedColorAs()
      //##Description: Maps indexed colors to given color values when plotting
      //##Parameters:
      //   1: colorMapStrings(I): String with color pairs Index=Color, separated by the string separator
      //
      //##PreCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: Do this before ExportAsPdf or ExportAsImage
      //
      //##History:
      // Date       Comment
      // 2014-04-30 First version
      // 2017-05-01 Trimmed pair values 
      // 2019-02-07 Changed this function to not polute the config colors
      //--------------------------------------------------------------------------------
      public void PlotIndexedColorAs(string colorMapStrings)
      {
         // reset colormap
         colorMapDict = null;
         // An empty input leaves the map null, which turns off color remapping for later exports.
         if (!string.IsNullOrEmpty(colorMapStrings))
         {
            string[] pairs = colorMapStrings.Split(new string[] { stringSeparator }, StringSplitOptions.None);
            ArgbColorTypeConverter converter = new ArgbColorTypeConverter();
            for (int i = 0; i < pairs.Length; i++)
            {
               string pair = pairs[i];
               string[] v = pair.Split('=');
               // Malformed pairs, or indexes that are not numbers, are skipped quietly. A color
               // string the converter rejects, however, throws and leaves only part of the map
               // built.
               if (v.Length == 2 && short.TryParse(v[0], out short idx))
               {
                  ArgbColor aColor = (ArgbColor)converter.ConvertFromString(v[1]);
                  if (colorMapDict == null)
                  {
                     colorMapDict = new Dictionary<short, ArgbColor>();
                  }
                  // For a duplicate index the first pair wins.
                  if (!colorMapDict.ContainsKey(idx))
                  {
                     colorMapDict.Add(idx, aColor);
                  }
               }
            }
         }
      }

      public string GetStringSeparator()
      {
         return stringSeparator;
      }

      public void SetStringSeparator(string Separator)
      {
         // A null or empty separator is not rejected. String.Split would then treat the whole
         // string as one entry.
         stringSeparator = Separator;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: GetDxfModel
      //##Parameters:
      //
      //##PreCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: This function is not part of public interface ICadModel
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      internal DxfModel GetDxfModel()
      {
         return model;
      }

      //--------------------------------------------------------------------------------
      //##FunctionName: CreateGraphicsConfig
      //##Description: GraphicsConfig.PlotStyleManager is set if colorMapDict is not empty
      //##Parameters:
      //
      //##PreCondition: Model is loaded into memory
      //
      //##Notes:
      //   1: This function is not part of public interface ICadModel
      //   2: BasicModelExplorer Page 361
      //
      //##History:
      // Date       Comment
      // 2014-03-24 First version
      //--------------------------------------------------------------------------------
      internal GraphicsConfig CreateGraphicsConfig()
      {
         // The shared preset is cloned so that setting PlotStyleManager does not change the global
         // AcadLikeWithWhiteBackground for other users.
         GraphicsConfig g = (GraphicsConfig)GraphicsConfig.AcadLikeWithWhiteBackground.Clone();
         // The map is read at export time. PlotIndexedColorAs must therefore be called before
         // exporting, and it stays in effect until it is reset.
         if (colorMapDict != null && colorMapDict.Count > 0)
         {
            IndexedColorExchanger ex = new IndexedColorExchanger(colorMapDict);
            g.PlotStyleManager = new PlotStyleProvider(ex.GetPlotStyle);
         }
         return g;
      }

      private void CheckCadModel()
      {
         if (model == null)
         {
            throw new NullReferenceException("Model is not assigned, fist call OpenCadFile.");
         }
      }

      #region Export Texts
      /// <summary>
      /// Empty texts are skipped, so the extracted list can be shorter than the number of text
      /// entities.
      /// </summary>
      private void ExtractTextEventHandler(VisitTextEventArgs e)
      {
         if (!String.IsNullOrEmpty(e.Text))
         {
            if (String.IsNullOrEmpty(extractedTexts))
            {
               extractedTexts = e.Text;
            }
            else
            {
               extractedTexts = extractedTexts + stringSeparator + e.Text;
            }
         }
      }

      private void TranslateTextEventHandler(VisitTextEventArgs e)
      {
         if (translationDictionary != null)
         {
            // An unmatched text keeps NewText null, and the visitor then leaves the entity
            // unchanged.
            if (!string.IsNullOrEmpty(e.Text) && translationDictionary.ContainsKey(e.Text))
            {
               e.NewText = translationDictionary[e.Text];
            }
         }
      }
      #endregion

   }
}
