// Stand-in for the maker's utility library BelveNex.Utilities.v11: BelvenexColorMatrix, a 5x5 colour matrix in
// GDI+'s row-vector convention ([r g b a 1] * M, the 5th row the translation) that each operation composes onto.
using System;
using System.Drawing.Imaging;

namespace BelveNex.Utilities.v11
{
    public class BelvenexColorMatrix
    {
        // Luminance weights (ITU-R BT.601).
        private const float LumR = 0.299f, LumG = 0.587f, LumB = 0.114f;

        private float[,] _m = Identity();

        // Rotates the hue by degrees about the grey axis (1,1,1): greys stay grey, red by 120 becomes green.
        public void RotateHue(float degrees)
        {
            var a = degrees * Math.PI / 180.0;
            var c = (float)Math.Cos(a);
            var s = (float)(Math.Sin(a) / Math.Sqrt(3.0));
            var k = (1f - c) / 3f;
            var op = Identity();
            // Rodrigues' rotation about (1,1,1)/sqrt(3), transposed for row vectors: op[i,j] is input i's share of output j.
            op[0, 0] = c + k; op[0, 1] = k + s; op[0, 2] = k - s;
            op[1, 0] = k - s; op[1, 1] = c + k; op[1, 2] = k + s;
            op[2, 0] = k + s; op[2, 1] = k - s; op[2, 2] = c + k;
            Compose(op);
        }

        // 1 leaves the colours as they are, 0 turns them to grey of the same luminance.
        public void SetSaturation2(float saturation)
        {
            var weights = new[] { LumR, LumG, LumB };
            var op = Identity();
            for (var i = 0; i < 3; i++)
                for (var j = 0; j < 3; j++)
                    op[i, j] = (1f - saturation) * weights[i] + (i == j ? saturation : 0f);
            Compose(op);
        }

        // Adds brightness (-1..1) to red, green and blue; 0 leaves them as they are.
        public void SetBrightness(float brightness)
        {
            var op = Identity();
            op[4, 0] = op[4, 1] = op[4, 2] = brightness;
            Compose(op);
        }

        public ColorMatrix ToColorMatrix()
        {
            var rows = new float[5][];
            for (var i = 0; i < 5; i++)
            {
                rows[i] = new float[5];
                for (var j = 0; j < 5; j++) rows[i][j] = _m[i, j];
            }
            return new ColorMatrix(rows);
        }

        // Applies op after what the matrix already does: M = M * op.
        private void Compose(float[,] op)
        {
            var r = new float[5, 5];
            for (var i = 0; i < 5; i++)
                for (var j = 0; j < 5; j++)
                {
                    var sum = 0f;
                    for (var k = 0; k < 5; k++) sum += _m[i, k] * op[k, j];
                    r[i, j] = sum;
                }
            _m = r;
        }

        private static float[,] Identity()
        {
            var m = new float[5, 5];
            for (var i = 0; i < 5; i++) m[i, i] = 1f;
            return m;
        }
    }
}
