// Stand-in for the CAD system's plug-in API (Mrx.Plugin), which can't be had here. It keeps the
// drawing in memory, with only the members the draw method calls, so that what it drew can be read back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Mrx.Plugin
{
    public struct Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    // A polyline has one section; a solid has its lofted sections and the sections of what was taken away.
    public class DrawingObject
    {
        public List<Point[]> Sections = new List<Point[]>();
        public List<Point[]> Holes = new List<Point[]>();
        public Dictionary<string, string> XData = new Dictionary<string, string>();
        public Color Color;
    }

    public static class Drawing
    {
        public static readonly Dictionary<ulong, DrawingObject> Objects = new Dictionary<ulong, DrawingObject>();
        static ulong lastId;

        internal static ulong Add(DrawingObject item)
        {
            Objects.Add(++lastId, item);
            return lastId;
        }

        internal static DrawingObject Get(ulong id) =>
            Objects.TryGetValue(id, out var item) ? item : throw new ArgumentException($"Object {id} is not in the drawing");

        // Callers hand over an array by its first element.
        internal static unsafe T[] Copy<T>(ref T first, int count) where T : unmanaged
        {
            var items = new T[count];
            fixed (T* p = &first)
            {
                for (var i = 0; i < count; i++)
                {
                    items[i] = p[i];
                }
            }
            return items;
        }

        internal static void Transform(ulong id, Func<Point, Point> f)
        {
            var item = Get(id);
            foreach (var points in item.Sections.Concat(item.Holes))
            {
                for (var i = 0; i < points.Length; i++)
                {
                    points[i] = f(points[i]);
                }
            }
        }
    }

    public static class CCreateObject
    {
        public static ulong CreatePline(ref Point first, int count, bool closed)
        {
            var pline = new DrawingObject();
            pline.Sections.Add(Drawing.Copy(ref first, count));
            return Drawing.Add(pline);
        }

        public static void ObjectTransform_Z(ulong id, double angle) =>
            Drawing.Transform(id, p => new Point(p.X * Math.Cos(angle) - p.Y * Math.Sin(angle), p.X * Math.Sin(angle) + p.Y * Math.Cos(angle), p.Z));

        public static void ObjectTransform_Y(ulong id, double angle) =>
            Drawing.Transform(id, p => new Point(p.X * Math.Cos(angle) + p.Z * Math.Sin(angle), p.Y, p.Z * Math.Cos(angle) - p.X * Math.Sin(angle)));

        public static void ObjectMove(ulong id, Point from, Point to) =>
            Drawing.Transform(id, p => new Point(p.X + to.X - from.X, p.Y + to.Y - from.Y, p.Z + to.Z - from.Z));

        public static ulong LoftSolid(ref ulong first, int count)
        {
            var solid = new DrawingObject();
            foreach (var id in Drawing.Copy(ref first, count))
            {
                solid.Sections.AddRange(Drawing.Get(id).Sections.Select(points => points.ToArray()));
            }
            return Drawing.Add(solid);
        }

        public static ulong BoolDiff(ref ulong first, int count)
        {
            var ids = Drawing.Copy(ref first, count);
            var solid = new DrawingObject();
            solid.Sections.AddRange(Drawing.Get(ids[0]).Sections);
            solid.Holes.AddRange(Drawing.Get(ids[0]).Holes);
            foreach (var id in ids.Skip(1))
            {
                solid.Holes.AddRange(Drawing.Get(id).Sections);
            }
            foreach (var id in ids)
            {
                ObjectDelete(id);
            }
            return Drawing.Add(solid);
        }

        public static void ObjectDelete(ulong id)
        {
            Drawing.Get(id);
            Drawing.Objects.Remove(id);
        }
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value) => Drawing.Get(id).XData[key] = value;

        public static void SetObjectColor(ulong id, byte r, byte g, byte b) => Drawing.Get(id).Color = Color.FromArgb(r, g, b);
    }
}
