// Stand-in for Wout Ware's CadLib (WW.Cad), a commercial CAD library that is not available here.
// The drawing model, its tables and entities, the entity visitor and an ASCII DXF reader; DWG,
// a closed binary format, is refused.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Drawing;
using WW.Math;

namespace WW.Cad.Model
{
    public class DxfHeader
    {
        /// <summary>$TILEMODE: true shows model space, false the paper-space layout.</summary>
        public bool ShowModelSpace = true;
    }

    public class DxfLayout
    {
        public bool PaperSpace = true;
        internal readonly List<DxfEntity> Entities = new List<DxfEntity>();
    }

    public class NamedCollection<T> : KeyedCollection<string, T>
    {
        private readonly Func<T, string> name;

        internal NamedCollection(Func<T, string> name)
        {
            this.name = name;
        }

        protected override string GetKeyForItem(T item)
        {
            return name(item);
        }
    }

    public class DxfModel
    {
        public string Filename;
        public readonly DxfHeader Header = new DxfHeader();
        public DxfLayout ActiveLayout = new DxfLayout();
        public readonly NamedCollection<DxfLayer> Layers = new NamedCollection<DxfLayer>(l => l.Name);
        public readonly NamedCollection<DxfTextStyle> TextStyles = new NamedCollection<DxfTextStyle>(s => s.Name);
        internal readonly NamedCollection<DxfBlock> Blocks = new NamedCollection<DxfBlock>(b => b.Name);
        /// <summary>Model-space entities.</summary>
        public readonly List<DxfEntity> Entities = new List<DxfEntity>();

        internal DxfLayer GetLayer(string name)
        {
            if (!Layers.Contains(name))
            {
                Layers.Add(new DxfLayer { Name = name });
            }
            return Layers[name];
        }
    }

    public interface IPlotStyle
    {
        ArgbColor Color { get; }
    }

    public delegate IPlotStyle PlotStyleProvider(IPlotPropertyOwner plotPropertyOwner, DrawContext drawContext);

    /// <summary>Plots an entity in its own colour (index or layer colour).</summary>
    public class DefaultPlotStyle : IPlotStyle
    {
        public DefaultPlotStyle(IPlotPropertyOwner plotPropertyOwner, DrawContext drawContext)
        {
            Color = drawContext.Resolve(plotPropertyOwner);
        }

        public ArgbColor Color { get; private set; }
    }

    public class OverrideColorPlotStyle : IPlotStyle
    {
        public OverrideColorPlotStyle(ArgbColor color, IPlotPropertyOwner plotPropertyOwner, DrawContext drawContext)
        {
            Color = color;
        }

        public ArgbColor Color { get; private set; }
    }
}

namespace WW.Cad.Model.Tables
{
    public class DxfLayer
    {
        public string Name;
        public bool Enabled = true;
        internal short ColorIndex = 7;
    }

    public class DxfTextStyle
    {
        public string Name;
    }

    public class DxfBlock
    {
        public string Name;
        internal Point3D BasePoint;
        public readonly List<DxfEntity> Entities = new List<DxfEntity>();
    }
}

namespace WW.Cad.Model.Entities
{
    public struct EntityColor
    {
        public enum Type
        {
            ByLayer,
            ByBlock,
            ByColorIndex
        }

        public Type ColorType;
        public short ColorIndex;
    }

    public interface IPlotPropertyOwner
    {
        EntityColor GetEntityColor(DrawContext drawContext);
    }

    public interface IEntityVisitor
    {
        void Visit(DxfText text);
        void Visit(DxfMText mtext);
        void Visit(DxfAttribute attribute);
        void Visit(DxfAttributeDefinition attributeDefinition);
        void Visit(DxfInsert insert);
        void Visit(DxfLine line);
    }

    public abstract class DxfEntity : IPlotPropertyOwner
    {
        public DxfLayer Layer;
        public EntityColor Color;

        public EntityColor GetEntityColor(DrawContext drawContext)
        {
            return Color;
        }

        public abstract void Accept(IEntityVisitor visitor);
    }

    public class DxfText : DxfEntity
    {
        public string Text;
        public Point3D Position;
        public double Height;
        public DxfTextStyle Style;

        public DxfText()
        {
        }

        public DxfText(string text, Point3D position, double height)
        {
            Text = text;
            Position = position;
            Height = height;
        }

        public override void Accept(IEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class DxfAttribute : DxfText
    {
        public string Tag;
        public bool Invisible;

        public override void Accept(IEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class DxfAttributeDefinition : DxfText
    {
        public string Tag;
        public bool Invisible;

        public override void Accept(IEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class DxfMText : DxfEntity
    {
        public string Text;
        public Point3D Position;
        public double Height;

        public override void Accept(IEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class DxfInsert : DxfEntity
    {
        public DxfBlock Block;
        public Point3D Position;
        public Vector3D Scale = new Vector3D(1, 1, 1);
        public double Rotation;
        public readonly List<DxfEntity> Attributes = new List<DxfEntity>();

        public override void Accept(IEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class DxfLine : DxfEntity
    {
        public Point3D Start;
        public Point3D End;

        public override void Accept(IEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class DxfViewport : DxfEntity
    {
        public override void Accept(IEntityVisitor visitor)
        {
        }
    }

    /// <summary>Visits nothing by itself; subclasses override the entity types they want.</summary>
    public class BasicEntityVisitor : IEntityVisitor
    {
        public virtual void Visit(DxfText text) { }
        public virtual void Visit(DxfMText mtext) { }
        public virtual void Visit(DxfAttribute attribute) { }
        public virtual void Visit(DxfAttributeDefinition attributeDefinition) { }
        public virtual void Visit(DxfInsert insert) { }
        public virtual void Visit(DxfLine line) { }

        /// <summary>Visits the model-space entities.</summary>
        public static void Visit(DxfModel model, IEntityVisitor visitor)
        {
            Visit(model.Entities, visitor);
        }

        public static void Visit(IEnumerable<DxfEntity> entities, IEntityVisitor visitor)
        {
            foreach (DxfEntity entity in entities)
            {
                entity.Accept(visitor);
            }
        }
    }
}

namespace WW.Cad.IO
{
    /// <summary>Reads an ASCII DXF: $TILEMODE, layers, text styles, blocks and the TEXT, MTEXT,
    /// INSERT (with ATTRIB), ATTDEF and LINE entities; group 67 = 1 puts an entity in paper space.</summary>
    public static class DxfReader
    {
        private class Record
        {
            public string Type;
            public readonly List<KeyValuePair<int, string>> Groups = new List<KeyValuePair<int, string>>();

            public string Get(int code, string fallback = null)
            {
                foreach (KeyValuePair<int, string> g in Groups)
                {
                    if (g.Key == code)
                    {
                        return g.Value;
                    }
                }
                return fallback;
            }

            public double Number(int code, double fallback = 0)
            {
                string value = Get(code);
                return value == null ? fallback : double.Parse(value, CultureInfo.InvariantCulture);
            }

            public Point3D Point(int code)
            {
                return new Point3D(Number(code), Number(code + 10), Number(code + 20));
            }
        }

        public static DxfModel Read(string path)
        {
            string[] lines = File.ReadAllLines(path);
            List<Record> records = new List<Record>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                string value = lines[i + 1].Trim();
                if (code == 0)
                {
                    records.Add(new Record { Type = value });
                }
                else if (records.Count > 0)
                {
                    records[records.Count - 1].Groups.Add(new KeyValuePair<int, string>(code, value));
                }
            }

            DxfModel model = new DxfModel { Filename = path };
            model.GetLayer("0");
            DxfBlock block = null;
            DxfInsert owner = null;
            foreach (Record r in records)
            {
                switch (r.Type)
                {
                    case "SECTION":
                        string tileMode = FindHeaderValue(r, "$TILEMODE");
                        if (tileMode != null)
                        {
                            model.Header.ShowModelSpace = tileMode != "0";
                        }
                        break;
                    case "LAYER":
                        short color = (short)r.Number(62, 7);
                        DxfLayer layer = model.GetLayer(r.Get(2));
                        layer.ColorIndex = System.Math.Abs(color);
                        layer.Enabled = color >= 0;
                        break;
                    case "STYLE":
                        model.TextStyles.Add(new DxfTextStyle { Name = r.Get(2) });
                        break;
                    case "BLOCK":
                        block = new DxfBlock { Name = r.Get(2), BasePoint = r.Point(10) };
                        model.Blocks.Add(block);
                        break;
                    case "ENDBLK":
                        block = null;
                        break;
                    case "SEQEND":
                        owner = null;
                        break;
                    default:
                        DxfEntity entity = CreateEntity(r, model);
                        if (entity == null)
                        {
                            break;
                        }
                        entity.Layer = model.GetLayer(r.Get(8, "0"));
                        short index = (short)r.Number(62, 256);
                        entity.Color = new EntityColor
                        {
                            ColorType = index == 256 ? EntityColor.Type.ByLayer : index == 0 ? EntityColor.Type.ByBlock : EntityColor.Type.ByColorIndex,
                            ColorIndex = index
                        };
                        if (entity is DxfAttribute && owner != null)
                        {
                            owner.Attributes.Add(entity);
                        }
                        else if (block != null)
                        {
                            block.Entities.Add(entity);
                        }
                        else if (r.Get(67) == "1")
                        {
                            model.ActiveLayout.Entities.Add(entity);
                        }
                        else
                        {
                            model.Entities.Add(entity);
                        }
                        if (entity is DxfInsert && r.Get(66) == "1")
                        {
                            owner = (DxfInsert)entity;
                        }
                        break;
                }
            }
            return model;
        }

        private static string FindHeaderValue(Record section, string name)
        {
            for (int i = 0; i + 1 < section.Groups.Count; i++)
            {
                if (section.Groups[i].Key == 9 && section.Groups[i].Value == name)
                {
                    return section.Groups[i + 1].Value;
                }
            }
            return null;
        }

        private static DxfEntity CreateEntity(Record r, DxfModel model)
        {
            switch (r.Type)
            {
                case "LINE":
                    return new DxfLine { Start = r.Point(10), End = r.Point(11) };
                case "TEXT":
                    DxfText text = new DxfText(r.Get(1, ""), r.Point(10), r.Number(40, 1));
                    SetStyle(text, r, model);
                    return text;
                case "ATTRIB":
                case "ATTDEF":
                    bool invisible = ((int)r.Number(70) & 1) != 0;
                    DxfText attribute = r.Type == "ATTRIB"
                        ? (DxfText)new DxfAttribute { Tag = r.Get(2), Invisible = invisible }
                        : new DxfAttributeDefinition { Tag = r.Get(2), Invisible = invisible };
                    attribute.Text = r.Get(1, "");
                    attribute.Position = r.Point(10);
                    attribute.Height = r.Number(40, 1);
                    SetStyle(attribute, r, model);
                    return attribute;
                case "MTEXT":
                    string chunks = "";
                    foreach (KeyValuePair<int, string> g in r.Groups)
                    {
                        if (g.Key == 3)
                        {
                            chunks += g.Value;
                        }
                    }
                    return new DxfMText { Text = chunks + r.Get(1, ""), Position = r.Point(10), Height = r.Number(40, 1) };
                case "INSERT":
                    string name = r.Get(2);
                    return new DxfInsert
                    {
                        Block = model.Blocks.Contains(name) ? model.Blocks[name] : null,
                        Position = r.Point(10),
                        Scale = new Vector3D(r.Number(41, 1), r.Number(42, 1), r.Number(43, 1)),
                        Rotation = r.Number(50) * System.Math.PI / 180
                    };
                // Any entity type not handled above gives null here, so Read drops it (circles,
                // arcs and polylines, for example), whereas CadLib's DxfReader loads such entities
                // into the model.
                default:
                    return null;
            }
        }

        private static void SetStyle(DxfText text, Record r, DxfModel model)
        {
            string style = r.Get(7);
            if (style != null && model.TextStyles.Contains(style))
            {
                text.Style = model.TextStyles[style];
            }
        }
    }

    /// <summary>DWG is a closed binary format that nothing here can read: the file is checked and
    /// refused.</summary>
    public static class DwgReader
    {
        public static DxfModel Read(string path)
        {
            byte[] head = new byte[6];
            using (FileStream file = File.OpenRead(path))
            {
                file.Read(head, 0, head.Length);
            }
            string version = System.Text.Encoding.ASCII.GetString(head);
            // CadLib's DwgReader loads DWG drawings, but in this stub Read only takes the first
            // six bytes to build the message and then always throws NotSupportedException, so no
            // model is ever returned.
            throw new NotSupportedException("Reading DWG (" + (version.StartsWith("AC") ? version : "not a DWG file") + ") is not supported; save the drawing as DXF.");
        }
    }
}

namespace WW.Cad.Base
{
    public static class DxfUtil
    {
        /// <summary>The uniform scale that fits the box from1-from2 into to1-to2, with fromRef
        /// placed on toRef; the scale is returned in scaling.</summary>
        public static Matrix4D GetScaleTransform(Point3D from1, Point3D from2, Point3D fromRef, Point3D to1, Point3D to2, Point3D toRef, ref double scaling)
        {
            double sx = (to2.X - to1.X) / System.Math.Max(from2.X - from1.X, 1e-12);
            double sy = (to2.Y - to1.Y) / System.Math.Max(from2.Y - from1.Y, 1e-12);
            scaling = System.Math.Min(sx, sy);
            return Matrix4D.Translation(toRef.X, toRef.Y, toRef.Z) * Matrix4D.Scaling(scaling, scaling, scaling)
                * Matrix4D.Translation(-fromRef.X, -fromRef.Y, -fromRef.Z);
        }
    }
}
