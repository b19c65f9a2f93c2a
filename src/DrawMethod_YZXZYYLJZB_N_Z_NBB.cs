/*
 * Builds one 3D solid for the three family names listed below. Placement points, angles and some
 * dimensions come from the call's dictionaries, and the rest come from a config chosen by family.
 * From these it derives skewed widths and a plan rotation. A body outline and a channel outline
 * are each placed at the start and end points and lofted, and the channel loft is subtracted from
 * the body loft. The temporary outlines are then deleted, and the inputs and a color are attached
 * to the result.
 */
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using Point = Mrx.Plugin.Point;

namespace DrawMethod_YZXZYYLJZB_N_Z_NBB
{
    public class DrawMethod_YZXZYYLJZB_N_Z_NBB : IDrawMethod
    {
        public (string[] families, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> action) DrawMethod() =>
            (new string[]
            {
                "YZXZYYLJZB_N_D_Z_NBB",
                "YZXZYYLJZB_N_R_Z_NBB",
                "YZXZYYLJZB_N_Z_Z_NBB"
            },
            (s, d, tempIds) =>
            {
                // H1, H5, H6, W4, W5, W8, the points and the angles are per-call values in d,
                // while the other dimensions come from the config picked by the family-name key in
                // s; a missing key in either dictionary throws KeyNotFoundException.
                var config = this.config(s["族名"]);
                var X0 = d["X0"];
                var Y0 = d["Y0"];
                var Z0 = d["Z0"];
                var X1 = d["X1"];
                var Y1 = d["Y1"];
                var Z1 = d["Z1"];

                var H1 = d["H1"];
                var H2 = config.d_parameter["H2"];
                var H3 = config.d_parameter["H3"];
                var H4 = config.d_parameter["H4"];
                var H5 = d["H5"];
                var H6 = d["H6"];
                var H7 = config.d_parameter["H7"];
                var H8 = config.d_parameter["H8"];
                var H9 = config.d_parameter["H9"];
                var H10 = config.d_parameter["H10"];
                var L1 = config.d_parameter["L1"];
                var W1 = config.d_parameter["W1"];
                var W2 = config.d_parameter["W2"];
                var W3 = config.d_parameter["W3"];
                var W4 = d["W4"];
                var W5 = d["W5"];
                var W6 = config.d_parameter["W6"];
                var W7 = config.d_parameter["W7"];
                var W8 = d["W8"];
                var W9 = config.d_parameter["W9"];
                var W10 = config.d_parameter["W10"];
                // a and P arrive in degrees and are converted to radians here.
                var a = d["a"] * Math.PI / 180;
                var B = d["P"] * Math.PI / 180;



                // B is the tilt about Y. Its sign flips when X1 exceeds X0, the same condition
                // that shifts a1 further down.
                if (X1 - X0 > 0)
                {
                    B = -B;
                }

                var H13 = H2 + H3;
                var H12 = H1 - H4;

                // Each width is divided by sin(a) so that a width measured square to the member is
                // laid out along a section cut at angle a. For W1 = 2 and a = 30°, w1s = 2 / 0.5 =
                // 4; at a = 90° the widths stay unchanged.
                var w1s = W1 / Math.Sin(a);
                var w2s = W2 / Math.Sin(a);
                var w3s = W3 / Math.Sin(a);
                var w4s1 = w1s * 0.5 + w2s + w3s;
                var w56 = W4 / Math.Sin(a);
                var w56a = w1s * 0.5 + w56;
                var w78 = W5 / Math.Sin(a);
                var w6s = W6 / Math.Sin(a);
                var w7s = W7 / Math.Sin(a);
                var w67 = w6s + w7s;
                var w8s = W8 / Math.Sin(a);
                var w8 = w8s * 0.5;
                var w9s = W9 / Math.Sin(a);
                var w9 = w8s * 0.5 + w9s;
                var w10s = W10 / Math.Sin(a) * 0.5;

                // a1 is the plan direction from the start point to the end point, measured from
                // the Y axis. For (0,0) to (10,10), atan(1) = π/4, and because X1 > X0 it becomes
                // π/4 − π = −3π/4.
                var a1 = Math.Atan((X1 - X0) / (Y1 - Y0));
                if (X1 - X0 > 0)
                {
                    a1 = a1 - Math.PI;
                }
                // When X1 equals X0, atan gives 0 as for X1 < X0, so the second shift applies too.
                var rotation = a1 + a - Math.PI / 2;
                if (X1 - X0 <= 0)
                {
                    rotation = rotation - Math.PI;
                }

                // The body outline lies in the local XZ plane (y = 0). It runs from the upper left
                // side down to the base at z = 0 and up the right side to z = H1, with H12 = H1 −
                // H4 and H13 = H2 + H3 setting the left-side heights.
                Point[] daitiLeft =
                {
                    new Point(-w4s1+w67,0,H12),
                     new Point(-w4s1+w6s,0,H12-H10),
                       new Point(-w4s1+w78,0,H13),
                        new Point(-w4s1,0,H2),
                         new Point(-w4s1,0,0),
                          new Point(w56a,0,0),
                           new Point(w56a,0,H1-H6),
                            new Point(w56a+w56,0,H1-H5),
                             new Point(w56a+w56,0,H1),
                };
                // Both rotations act about the origin, so they come before the move that carries
                // the outline to the start point.
                var r1 = CCreateObject.CreatePline(ref daitiLeft[0], daitiLeft.Length, true);
                CCreateObject.ObjectTransform_Z(r1, rotation);
                CCreateObject.ObjectTransform_Y(r1, B);
                CCreateObject.ObjectMove(r1, new Point(0, 0, 0), new Point(X0, Y0, Z0));

                // The same shape is built again because each loft needs two separate outlines;
                // this copy goes to the end point.
                Point[] daitiLeft1 =
                {
                    new Point(-w4s1+w67,0,H12),
                     new Point(-w4s1+w6s,0,H12-H10),
                       new Point(-w4s1+w78,0,H13),
                        new Point(-w4s1,0,H2),
                         new Point(-w4s1,0,0),
                          new Point(w56a,0,0),
                           new Point(w56a,0,H1-H6),
                            new Point(w56a+w56,0,H1-H5),
                             new Point(w56a+w56,0,H1),
                };
                var r2 = CCreateObject.CreatePline(ref daitiLeft1[0], daitiLeft1.Length, true);
                CCreateObject.ObjectTransform_Z(r2, rotation);
                CCreateObject.ObjectTransform_Y(r2, B);
                CCreateObject.ObjectMove(r2, new Point(0, 0, 0), new Point(X1, Y1, Z1));
                // The channel outline is symmetric about x = 0. It has half-width w8 at its floor
                // z = H6, widens to w9 between H6 + H7 and H12 − H8 − H9, then narrows to w10s at
                // H12 − H8.
                Point[] gangchuan = {
                    new Point(-w10s,0 , H12 -  H8), new Point( -w9 , 0, H12 - H8 - H9), new Point( -w9 , 0,  H6 + H7) , new Point( -w8 , 0, H6) , new Point(  w8 , 0,  H6) , new Point(  w9 , 0,  H6 + H7)  , new Point(  w9 , 0,H12 - H8 - H9) , new Point(  w10s , 0,  H12 -  H8) ,
                     };
                var r3 = CCreateObject.CreatePline(ref gangchuan[0], gangchuan.Length, true);
                CCreateObject.ObjectTransform_Z(r3, rotation);
                CCreateObject.ObjectTransform_Y(r3, B);
                CCreateObject.ObjectMove(r3, new Point(0, 0, 0), new Point(X0, Y0, Z0));

                Point[] gangchuan1 = {
                    new Point(-w10s,0 , H12 -  H8), new Point( -w9 , 0, H12 - H8 - H9), new Point( -w9 , 0,  H6 + H7) , new Point( -w8 , 0, H6) , new Point(  w8 , 0,  H6) , new Point(  w9 , 0,  H6 + H7)  , new Point(  w9 , 0,H12 - H8 - H9) , new Point(  w10s , 0,  H12 -  H8) ,
                     };
                var r4 = CCreateObject.CreatePline(ref gangchuan1[0], gangchuan1.Length, true);
                CCreateObject.ObjectTransform_Z(r4, rotation);
                CCreateObject.ObjectTransform_Y(r4, B);
                CCreateObject.ObjectMove(r4, new Point(0, 0, 0), new Point(X1, Y1, Z1));


                ulong[] bodyOutlines = { r1, r2 };
                var body = CCreateObject.LoftSolid(ref bodyOutlines[0], bodyOutlines.Length);

                ulong[] channelOutlines = { r3, r4 };
                var channel = CCreateObject.LoftSolid(ref channelOutlines[0], channelOutlines.Length);

                ulong[] parts = { body, channel };
                // The body comes first and the channel second in the array, so the channel is cut
                // from the body.
                var solid = CCreateObject.BoolDiff(ref parts[0], parts.Length);



                // The outlines are removed only after both lofts have been built from them.
                CCreateObject.ObjectDelete(r1);
                CCreateObject.ObjectDelete(r2);
                CCreateObject.ObjectDelete(r3);
                CCreateObject.ObjectDelete(r4);

                // Every string input, then every numeric input as text, is stored as extended data
                // on the result.
                foreach (var item in s)
                {
                    Tools.AddXData(solid, item.Key, item.Value);
                }

                foreach (var item in d)
                {
                    Tools.AddXData(solid, item.Key, item.Value.ToString());
                }

                // WebColorConverter accepts names such as "Red" or hex such as "#FF0000"; the hex
                // form gives R = 255, G = 0, B = 0.
                var color = (Color)new WebColorConverter().ConvertFromString(s["color"]);
                Tools.SetObjectColor(solid, color.R, color.G, color.B);
            });
    }
}
