// Stand-in for the host program (MainFormWithIterface), which can't be had here: the draw-method
// interface it loads plug-ins through, and the family configuration it reads from its family library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        (string[] families, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> action) DrawMethod();
    }

    public class FamilyConfig
    {
        public Dictionary<string, double> d_parameter = new Dictionary<string, double>();
    }

    public static class DrawMethodExtensions
    {
        // families.txt, beside the program, holds one family a line: NAME KEY=VALUE ...
        public static FamilyConfig config(this IDrawMethod method, string family)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "families.txt");
            var fields = File.ReadLines(path).Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .FirstOrDefault(line => line.Length > 0 && line[0] == family)
                ?? throw new KeyNotFoundException($"Family {family} is not in {path}");
            var config = new FamilyConfig();
            foreach (var pair in fields.Skip(1).Select(field => field.Split('=')))
            {
                config.d_parameter[pair[0]] = double.Parse(pair[1], CultureInfo.InvariantCulture);
            }
            return config;
        }
    }
}
