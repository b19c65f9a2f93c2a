// The host's part: creates the draw method, draws one element from the command line and prints the drawing.
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

class Program
{
    static int Main(string[] args)
    {
        // DrawMethod hands back the family names the plug-in can draw and the action that draws
        // one element.
        var (families, action) = new DrawMethod_YZXZYYLJZB_N_Z_NBB.DrawMethod_YZXZYYLJZB_N_Z_NBB().DrawMethod();
        // The first argument must be one of those families; otherwise the usage line is printed
        // and the exit code is 1.
        if (args.Length == 0 || !families.Contains(args[0]))
        {
            Console.WriteLine($"usage: example ({string.Join("|", families)}) color=#RRGGBB KEY=VALUE ...");
            return 1;
        }
        try
        {
            // The family from the first argument goes under the key 族名, and later arguments with
            // the same key overwrite it.
            var s = new Dictionary<string, string> { ["族名"] = args[0] };
            var d = new Dictionary<string, double>();
            // Each argument is split at its first '=' only, so a value may itself hold '='; an
            // argument with no '=' makes pair[1] throw, which the catch below reports as an error.
            foreach (var pair in args.Skip(1).Select(arg => arg.Split(new[] { '=' }, 2)))
            {
                // Values that parse as numbers in the invariant culture, such as H1=1200 or a=2.5,
                // go to the numeric dictionary; anything else, such as color=#102030, stays a
                // string.
                if (double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                {
                    d[pair[0]] = value;
                }
                else
                {
                    s[pair[0]] = pair[1];
                }
            }
            action(s, d, new List<ulong>());
        }
        catch (Exception e)
        {
            Console.WriteLine($"error: {e.Message}");
            return 1;
        }
        // Prints every object left in the drawing after the action, each with its sections, holes
        // and extended data.
        foreach (var item in Drawing.Objects)
        {
            var o = item.Value;
            Console.WriteLine($"object {item.Key} colour #{o.Color.R:X2}{o.Color.G:X2}{o.Color.B:X2}");
            o.Sections.ForEach(points => Console.WriteLine("  section " + Format(points)));
            o.Holes.ForEach(points => Console.WriteLine("  hole " + Format(points)));
            foreach (var x in o.XData)
            {
                Console.WriteLine($"  xdata {x.Key}={x.Value}");
            }
        }
        return 0;
    }

    /// <summary>
    /// Each coordinate shows at most two decimals, so (100, 200.5, 300.004) prints as (100, 200.5,
    /// 300).
    /// </summary>
    static string Format(Point[] points) =>
        string.Join(" ", points.Select(p => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", p.X, p.Y, p.Z)));
}
