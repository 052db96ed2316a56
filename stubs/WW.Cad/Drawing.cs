// Stand-in for Wout Ware's CadLib (WW.Cad), a commercial CAD library that is not available here.
// Draws the model's lines and texts: bounds, a System.Drawing renderer (GDIGraphics3D and the
// image exporter) and a PDF exporter that hands the writing on to PDFsharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Drawing;
using WW.Math;
using PaperKind = System.Drawing.Printing.PaperKind;
using PaperSize = System.Drawing.Printing.PaperSize;

namespace WW.Cad.Drawing
{
    internal interface IPrimitiveSink
    {
        void Line(Point3D start, Point3D end, ArgbColor color);
        void Text(string text, Point3D position, double height, ArgbColor color);
    }

    public class GraphicsConfig : ICloneable
    {
        public static readonly GraphicsConfig AcadLikeWithWhiteBackground = new GraphicsConfig();
        public PlotStyleProvider PlotStyleManager;
        public bool TryDrawingTextAsText;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>Walks entities on enabled layers, blocks included, and hands their lines and texts
    /// with their plot colours to a sink.</summary>
    public class DrawContext
    {
        private static readonly ArgbColor[] palette =
        {
            new ArgbColor(255, 0, 0, 0), new ArgbColor(255, 255, 0, 0), new ArgbColor(255, 255, 255, 0),
            new ArgbColor(255, 0, 255, 0), new ArgbColor(255, 0, 255, 255), new ArgbColor(255, 0, 0, 255),
            new ArgbColor(255, 255, 0, 255), new ArgbColor(255, 0, 0, 0), new ArgbColor(255, 128, 128, 128),
            new ArgbColor(255, 192, 192, 192)
        };

        private readonly GraphicsConfig config;

        internal DrawContext(GraphicsConfig config)
        {
            this.config = config;
        }

        /// <summary>The entity's own colour; index 7 plots black on the white background.</summary>
        internal ArgbColor Resolve(IPlotPropertyOwner owner)
        {
            EntityColor color = owner.GetEntityColor(this);
            short index = color.ColorIndex;
            if (color.ColorType == EntityColor.Type.ByLayer)
            {
                DxfEntity entity = owner as DxfEntity;
                index = entity != null && entity.Layer != null ? entity.Layer.ColorIndex : (short)7;
            }
            return index > 0 && index < palette.Length ? palette[index] : palette[8];
        }

        /// <summary>
        /// Only lines, TEXT, MTEXT and block inserts produce output in this stub; any other entity
        /// type, such as circles, arcs or polylines, is skipped, unlike CadLib, which renders them.
        /// </summary>
        internal void Draw(IEnumerable<DxfEntity> entities, Matrix4D transform, IPrimitiveSink sink)
        {
            foreach (DxfEntity entity in entities)
            {
                if (entity.Layer != null && !entity.Layer.Enabled)
                {
                    continue;
                }
                IPlotStyle style = config.PlotStyleManager != null ? config.PlotStyleManager(entity, this) : new DefaultPlotStyle(entity, this);
                if (entity is DxfLine)
                {
                    DxfLine line = (DxfLine)entity;
                    sink.Line(transform.Transform(line.Start), transform.Transform(line.End), style.Color);
                }
                else if (entity is DxfText && !(entity is DxfAttributeDefinition))
                {
                    DxfText text = (DxfText)entity;
                    if (!(text is DxfAttribute && ((DxfAttribute)text).Invisible))
                    {
                        sink.Text(text.Text, transform.Transform(text.Position), text.Height * transform.Scale, style.Color);
                    }
                }
                else if (entity is DxfMText)
                {
                    DxfMText text = (DxfMText)entity;
                    sink.Text(text.Text.Replace("\\P", " "), transform.Transform(text.Position), text.Height * transform.Scale, style.Color);
                }
                else if (entity is DxfInsert && ((DxfInsert)entity).Block != null)
                {
                    DxfInsert insert = (DxfInsert)entity;
                    Matrix4D blockTransform = transform * Matrix4D.Translation(insert.Position.X, insert.Position.Y, insert.Position.Z)
                        * Matrix4D.RotationZ(insert.Rotation) * Matrix4D.Scaling(insert.Scale.X, insert.Scale.Y, insert.Scale.Z)
                        * Matrix4D.Translation(-insert.Block.BasePoint.X, -insert.Block.BasePoint.Y, -insert.Block.BasePoint.Z);
                    Draw(insert.Block.Entities, blockTransform, sink);
                    Draw(insert.Attributes, transform, sink);
                }
            }
        }
    }

    public class BoundsCalculator : IPrimitiveSink
    {
        public Bounds3D Bounds { get; private set; }

        public BoundsCalculator()
        {
            Bounds = new Bounds3D();
        }

        /// <summary>Bounds of model space.</summary>
        public void GetBounds(DxfModel model)
        {
            new DrawContext(GraphicsConfig.AcadLikeWithWhiteBackground).Draw(model.Entities, Matrix4D.Identity, this);
        }

        /// <summary>Bounds of a paper-space layout.</summary>
        public void GetBounds(DxfModel model, DxfLayout layout, ICollection<DxfViewport> viewports)
        {
            // The viewports are ignored in this stub, so only entities placed directly on the
            // layout count; CadLib also takes in what the viewports show.
            new DrawContext(GraphicsConfig.AcadLikeWithWhiteBackground).Draw(layout.Entities, Matrix4D.Identity, this);
        }

        void IPrimitiveSink.Line(Point3D start, Point3D end, ArgbColor color)
        {
            Bounds.Update(start);
            Bounds.Update(end);
        }

        void IPrimitiveSink.Text(string text, Point3D position, double height, ArgbColor color)
        {
            Bounds.Update(position);
            Bounds.Update(new Point3D(position.X + 0.6 * height * text.Length, position.Y + height, position.Z));
        }
    }

    public static class PaperSizes
    {
        /// <summary>A4 or A4 rotated, in hundredths of an inch.</summary>
        public static PaperSize GetPaperSize(PaperKind kind)
        {
            // Every kind other than A4Rotated gives portrait A4 in this stub, unlike CadLib, which
            // has sizes for other paper kinds.
            PaperSize size = kind == PaperKind.A4Rotated ? new PaperSize("A4 Rotated", 1169, 827) : new PaperSize("A4", 827, 1169);
            size.RawKind = (int)kind;
            return size;
        }
    }

    public static class ImageExporter
    {
        /// <summary>Draws model space fitted into maxSize, keeping the aspect ratio.</summary>
        public static Bitmap CreateAutoSizedBitmap(DxfModel model, GDI.GDIGraphics3D graphics, Matrix4D transform, System.Drawing.Color backColor, System.Drawing.Size maxSize)
        {
            BoundsCalculator calculator = new BoundsCalculator();
            calculator.GetBounds(model);
            Bounds3D bounds = calculator.Bounds;
            double width = bounds.Initialized ? System.Math.Max(bounds.Max.X - bounds.Min.X, 1e-9) : 1;
            double height = bounds.Initialized ? System.Math.Max(bounds.Max.Y - bounds.Min.Y, 1e-9) : 1;
            double fill = System.Math.Min(maxSize.Width / width, maxSize.Height / height);
            double scale = fill * 0.95;
            Bitmap bitmap = new Bitmap(System.Math.Max(1, (int)(width * fill)), System.Math.Max(1, (int)(height * fill)));
            Matrix4D fit = Matrix4D.Translation(bitmap.Width / 2.0, bitmap.Height / 2.0, 0) * Matrix4D.Scaling(scale, -scale, scale)
                * Matrix4D.Translation(-bounds.Center.X, -bounds.Center.Y, 0);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(backColor);
                graphics.Draw(g, model, fit * transform);
            }
            return bitmap;
        }

        public static void EncodeImageToBmp(Image image, Stream stream)
        {
            image.Save(stream, ImageFormat.Bmp);
        }

        public static void EncodeImageToPng(Image image, Stream stream)
        {
            image.Save(stream, ImageFormat.Png);
        }

        public static void EncodeImageToJpeg(Image image, Stream stream)
        {
            image.Save(stream, ImageFormat.Jpeg);
        }
    }

    /// <summary>Writes one page per DrawPage to a PDF through PDFsharp (transform in PDF points, y
    /// up).</summary>
    public class PdfExporter : IPrimitiveSink
    {
        private class DejaVuFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + faceName + ".ttf");
            }
        }

        private readonly Stream stream;
        private readonly PdfDocument document = new PdfDocument();
        private XGraphics graphics;
        private double pageHeight;
        public bool EmbedFonts;
        /// <summary>
        /// UseMultipleLayers is never read in this stub, so no PDF layers are written whatever its
        /// value, whereas CadLib writes the drawing's layers as PDF layers when it is set.
        /// </summary>
        public bool UseMultipleLayers;

        public PdfExporter(Stream stream)
        {
            this.stream = stream;
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
        }

        public void DrawPage(DxfModel model, GraphicsConfig config, Matrix4D transform, PaperSize paperSize)
        {
            DrawPage(model.Entities, config, transform, paperSize);
        }

        public void DrawPage(DxfModel model, GraphicsConfig config, Matrix4D transform, double scale, DxfLayout layout, ICollection<DxfViewport> viewports, PaperSize paperSize)
        {
            // scale and viewports are ignored in this stub and only the layout's own entities are
            // drawn with the given transform.
            DrawPage(layout.Entities, config, transform, paperSize);
        }

        private void DrawPage(IEnumerable<DxfEntity> entities, GraphicsConfig config, Matrix4D transform, PaperSize paperSize)
        {
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(paperSize.Width * 0.72);
            page.Height = XUnit.FromPoint(paperSize.Height * 0.72);
            pageHeight = paperSize.Height * 0.72;
            using (graphics = XGraphics.FromPdfPage(page))
            {
                new DrawContext(config).Draw(entities, transform, this);
            }
        }

        public void EndDocument()
        {
            document.Save(stream, false);
        }

        void IPrimitiveSink.Line(Point3D start, Point3D end, ArgbColor color)
        {
            graphics.DrawLine(new XPen(XColor.FromArgb(color.A, color.R, color.G, color.B), 0.5), start.X, pageHeight - start.Y, end.X, pageHeight - end.Y);
        }

        void IPrimitiveSink.Text(string text, Point3D position, double height, ArgbColor color)
        {
            XFont font = new XFont("DejaVu Sans", height / 0.72, XFontStyleEx.Regular,
                new XPdfFontOptions(EmbedFonts ? PdfFontEmbedding.EmbedCompleteFontFile : PdfFontEmbedding.TryComputeSubset));
            graphics.DrawString(text, font, new XSolidBrush(XColor.FromArgb(color.A, color.R, color.G, color.B)), position.X, pageHeight - position.Y, XStringFormats.BaseLineLeft);
        }
    }
}

namespace WW.Cad.Drawing.GDI
{
    /// <summary>Draws model space with System.Drawing; the transform maps drawing units to pixels.</summary>
    public class GDIGraphics3D : IPrimitiveSink
    {
        private readonly GraphicsConfig config;
        private Graphics graphics;

        public GDIGraphics3D(GraphicsConfig config)
        {
            this.config = config;
        }

        public void Draw(Graphics graphics, DxfModel model, Matrix4D transform)
        {
            this.graphics = graphics;
            new DrawContext(config).Draw(model.Entities, transform, this);
        }

        void IPrimitiveSink.Line(Point3D start, Point3D end, ArgbColor color)
        {
            using (Pen pen = new Pen(color.ToColor()))
            {
                graphics.DrawLine(pen, (float)start.X, (float)start.Y, (float)end.X, (float)end.Y);
            }
        }

        void IPrimitiveSink.Text(string text, Point3D position, double height, ArgbColor color)
        {
            float em = (float)System.Math.Max(height / 0.72, 1);
            using (Font font = new Font(FontFamily.GenericSansSerif, em, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color.ToColor()))
            {
                graphics.DrawString(text, font, brush, (float)position.X, (float)position.Y - em);
            }
        }
    }
}
