/*
 * Swaps indexed entity colors for fixed colors while plotting. CadModel wraps GetPlotStyle in a
 * PlotStyleProvider, so the renderer calls it for each entity it draws. If the entity's color is
 * an index found in the map, the entity gets an override style; otherwise it gets the default
 * style.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WW.Cad.Base;
using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Drawing;

namespace CadLibCCW
{
   public class IndexedColorExchanger
   {
      private readonly IDictionary<short, ArgbColor> indexToColorMapping;

      public IndexedColorExchanger(IDictionary<short, ArgbColor> colorMap)
      {
         indexToColorMapping = colorMap;
      }

      public IPlotStyle GetPlotStyle(IPlotPropertyOwner plotPropertyOwner, DrawContext drawContext)
      {
         EntityColor entityColor = plotPropertyOwner.GetEntityColor(drawContext);
         // Only explicit index colors are matched; any other color type falls through to the
         // default style, even when the map is non-empty.
         if (entityColor.ColorType == EntityColor.Type.ByColorIndex &&
             indexToColorMapping.TryGetValue(entityColor.ColorIndex, out ArgbColor overridingColor))
         {
            return new OverrideColorPlotStyle(overridingColor, plotPropertyOwner, drawContext);
         }
         return new DefaultPlotStyle(plotPropertyOwner, drawContext);
      }
   }

}
