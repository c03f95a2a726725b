// A stand-in for the XNA Framework 3.1 (math types): the math is handed on to System.Numerics.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 UnitX { get { return new Vector2(1, 0); } }

        internal N.Vector2 ToNumerics() { return new N.Vector2(X, Y); }
        internal static Vector2 From(N.Vector2 v) { return new Vector2(v.X, v.Y); }

        public float Length() { return ToNumerics().Length(); }
        public float LengthSquared() { return ToNumerics().LengthSquared(); }
        public void Normalize() { this = From(N.Vector2.Normalize(ToNumerics())); }

        public static float Distance(Vector2 a, Vector2 b) { return N.Vector2.Distance(a.ToNumerics(), b.ToNumerics()); }
        public static float DistanceSquared(Vector2 a, Vector2 b) { return N.Vector2.DistanceSquared(a.ToNumerics(), b.ToNumerics()); }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.X * f, a.Y * f); }
        public static Vector2 operator *(float f, Vector2 a) { return a * f; }
        public static Vector2 operator /(Vector2 a, float f) { return new Vector2(a.X / f, a.Y / f); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return HashCode.Combine(X, Y); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(Vector2 v, float z) : this(v.X, v.Y, z) { }

        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 UnitX { get { return new Vector3(1, 0, 0); } }

        internal N.Vector3 ToNumerics() { return new N.Vector3(X, Y, Z); }
        internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.ToNumerics() + b.ToNumerics()); }
    }

    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    public struct Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;
    }

    /// <summary>
    /// Row vectors, right-handed, as System.Numerics.Matrix4x4.
    /// </summary>
    public struct Matrix
    {
        internal N.Matrix4x4 Value;

        internal Matrix(N.Matrix4x4 value) { Value = value; }

        public static Matrix Identity { get { return new Matrix(N.Matrix4x4.Identity); } }

        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.Value * b.Value); }

        public static Matrix CreateScale(float scale) { return new Matrix(N.Matrix4x4.CreateScale(scale)); }
        public static Matrix CreateScale(float x, float y, float z) { return new Matrix(N.Matrix4x4.CreateScale(x, y, z)); }
        public static Matrix CreateScale(Vector3 scales) { return new Matrix(N.Matrix4x4.CreateScale(scales.ToNumerics())); }
        public static Matrix CreateRotationZ(float radians) { return new Matrix(N.Matrix4x4.CreateRotationZ(radians)); }
        public static Matrix CreateTranslation(Vector3 position) { return new Matrix(N.Matrix4x4.CreateTranslation(position.ToNumerics())); }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return new Matrix(N.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return new Matrix(N.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix CreateOrthographicOffCenter(float left, float right, float bottom, float top, float zNearPlane, float zFarPlane)
        {
            return new Matrix(N.Matrix4x4.CreateOrthographicOffCenter(left, right, bottom, top, zNearPlane, zFarPlane));
        }

        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            N.Vector3 s, t;
            N.Quaternion r;
            bool done = N.Matrix4x4.Decompose(Value, out s, out r, out t);
            scale = Vector3.From(s);
            rotation = new Quaternion { X = r.X, Y = r.Y, Z = r.Z, W = r.W };
            translation = Vector3.From(t);
            return done;
        }
    }

    public static class MathHelper
    {
        public const float PiOver4 = (float)(Math.PI / 4);

        public static float Max(float value1, float value2) { return Math.Max(value1, value2); }
    }

    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y) { X = x; Y = y; }

        public static bool operator ==(Point a, Point b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point a, Point b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Point && this == (Point)obj; }
        public override int GetHashCode() { return HashCode.Combine(X, Y); }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public int Left { get { return X; } }
        public int Top { get { return Y; } }
    }

    public enum ContainmentType { Disjoint, Contains, Intersects }

    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }

        /// <summary>
        /// Centred on the middle of the points' box, wide enough for the farthest point.
        /// </summary>
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
        {
            // An empty sequence leaves min at float.MaxValue and max at float.MinValue, so their
            // sum is 0 and this stub returns a sphere at the origin with radius 0, where XNA
            // throws an ArgumentException for zero points.
            N.Vector3 min = new N.Vector3(float.MaxValue), max = new N.Vector3(float.MinValue);
            foreach (Vector3 p in points)
            {
                min = N.Vector3.Min(min, p.ToNumerics());
                max = N.Vector3.Max(max, p.ToNumerics());
            }
            N.Vector3 center = (min + max) * 0.5f;
            float radius = 0;
            foreach (Vector3 p in points)
                radius = Math.Max(radius, N.Vector3.Distance(center, p.ToNumerics()));
            return new BoundingSphere(Vector3.From(center), radius);
        }
    }

    /// <summary>
    /// The six planes of a view times projection matrix, normals pointing inside.
    /// </summary>
    public class BoundingFrustum
    {
        private readonly N.Plane[] m_planes;

        public BoundingFrustum(Matrix value)
        {
            N.Matrix4x4 m = value.Value;
            m_planes = new N.Plane[]
            {
                new N.Plane(m.M13, m.M23, m.M33, m.M43),
                new N.Plane(m.M14 - m.M13, m.M24 - m.M23, m.M34 - m.M33, m.M44 - m.M43),
                new N.Plane(m.M14 + m.M11, m.M24 + m.M21, m.M34 + m.M31, m.M44 + m.M41),
                new N.Plane(m.M14 - m.M11, m.M24 - m.M21, m.M34 - m.M31, m.M44 - m.M41),
                new N.Plane(m.M14 + m.M12, m.M24 + m.M22, m.M34 + m.M32, m.M44 + m.M42),
                new N.Plane(m.M14 - m.M12, m.M24 - m.M22, m.M34 - m.M32, m.M44 - m.M42),
            };
        }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            ContainmentType result = ContainmentType.Contains;
            foreach (N.Plane plane in m_planes)
            {
                float distance = N.Plane.DotCoordinate(N.Plane.Normalize(plane), sphere.Center.ToNumerics());
                if (distance < -sphere.Radius)
                    return ContainmentType.Disjoint;
                if (distance < sphere.Radius)
                    result = ContainmentType.Intersects;
            }
            return result;
        }
    }
}
