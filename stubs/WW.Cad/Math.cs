// Stand-in for Wout Ware's CadLib (WW.Cad), a commercial CAD library that is not available here.
// Only the types and members that CadLibCCW uses: points, vectors, matrices, bounds and colours.
using System;
using System.ComponentModel;
using System.Globalization;

namespace WW.Math
{
    public struct Vector3D
    {
        public double X, Y, Z;

        public Vector3D(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }

        public static Vector3D operator *(Vector3D v, double f)
        {
            return new Vector3D(v.X * f, v.Y * f, v.Z * f);
        }
    }

    public struct Point3D
    {
        public double X, Y, Z;

        public Point3D(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }

        public Point3D(Vector3D v) : this(v.X, v.Y, v.Z)
        {
        }
    }

    /// <summary>Row-major 4x4 matrix acting on column vectors (p' = M p).</summary>
    public class Matrix4D
    {
        internal readonly double[] M = new double[16];

        public static Matrix4D Identity
        {
            get { return Scaling(1, 1, 1); }
        }

        public static Matrix4D Scaling(double sx, double sy, double sz)
        {
            Matrix4D m = new Matrix4D();
            m.M[0] = sx; m.M[5] = sy; m.M[10] = sz; m.M[15] = 1;
            return m;
        }

        public static Matrix4D Translation(double x, double y, double z)
        {
            Matrix4D m = Identity;
            m.M[3] = x; m.M[7] = y; m.M[11] = z;
            return m;
        }

        internal static Matrix4D RotationZ(double angle)
        {
            Matrix4D m = Identity;
            m.M[0] = System.Math.Cos(angle); m.M[1] = -System.Math.Sin(angle);
            m.M[4] = System.Math.Sin(angle); m.M[5] = System.Math.Cos(angle);
            return m;
        }

        public static Matrix4D operator *(Matrix4D a, Matrix4D b)
        {
            Matrix4D m = new Matrix4D();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    for (int k = 0; k < 4; k++)
                        m.M[r * 4 + c] += a.M[r * 4 + k] * b.M[k * 4 + c];
            return m;
        }

        internal Point3D Transform(Point3D p)
        {
            return new Point3D(M[0] * p.X + M[1] * p.Y + M[2] * p.Z + M[3],
                               M[4] * p.X + M[5] * p.Y + M[6] * p.Z + M[7],
                               M[8] * p.X + M[9] * p.Y + M[10] * p.Z + M[11]);
        }

        /// <summary>The length a unit distance along X gets.</summary>
        internal double Scale
        {
            get { return System.Math.Sqrt(M[0] * M[0] + M[4] * M[4]); }
        }
    }

    public class Bounds3D
    {
        public bool Initialized { get; private set; }
        public Point3D Min { get; private set; }
        public Point3D Max { get; private set; }
        public Point3D Corner1 { get { return Min; } }
        public Point3D Corner2 { get { return Max; } }

        public Point3D Center
        {
            get { return new Point3D((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2); }
        }

        internal void Update(Point3D p)
        {
            if (!Initialized)
            {
                Min = p;
                Max = p;
                Initialized = true;
                return;
            }
            Min = new Point3D(System.Math.Min(Min.X, p.X), System.Math.Min(Min.Y, p.Y), System.Math.Min(Min.Z, p.Z));
            Max = new Point3D(System.Math.Max(Max.X, p.X), System.Math.Max(Max.Y, p.Y), System.Math.Max(Max.Z, p.Z));
        }
    }
}

namespace WW.Drawing
{
    public struct ArgbColor
    {
        public byte A, R, G, B;

        public ArgbColor(byte a, byte r, byte g, byte b)
        {
            A = a; R = r; G = g; B = b;
        }

        internal System.Drawing.Color ToColor()
        {
            return System.Drawing.Color.FromArgb(A, R, G, B);
        }
    }

    /// <summary>Reads a colour given by name ("Red"), as "#RRGGBB" or as "r,g,b".</summary>
    public class ArgbColorTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            text = text.Trim();
            string[] parts = text.Split(',');
            if (parts.Length == 3)
            {
                return new ArgbColor(255, byte.Parse(parts[0].Trim()), byte.Parse(parts[1].Trim()), byte.Parse(parts[2].Trim()));
            }
            if (text.StartsWith("#") && text.Length == 7)
            {
                int rgb = int.Parse(text.Substring(1), NumberStyles.HexNumber);
                return new ArgbColor(255, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
            }
            System.Drawing.Color named = System.Drawing.Color.FromName(text);
            if (!named.IsKnownColor)
            {
                throw new FormatException("Unknown colour: " + text);
            }
            return new ArgbColor(named.A, named.R, named.G, named.B);
        }
    }
}

namespace WW.CodeAnnotation
{
    /// <summary>Marks a value that is never null.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
