// Stand-in for OpenCVForUnity's CoreModule (Mat, CvType, Size, Core.normalize), computed in managed code.
using System;
using System.Linq;

namespace OpenCVForUnity.CoreModule
{
    public static class CvType
    {
        public const int CV_8U = 0, CV_32F = 5, CV_64F = 6;
        public const int CV_8UC1 = 0, CV_8UC3 = 16, CV_32FC1 = 5;
        internal static int Depth(int type) => type & 7;
        internal static int Channels(int type) => (type >> 3) + 1;
    }

    public class Size
    {
        public double width, height;
        public Size(double width, double height) { this.width = width; this.height = height; }
    }

    public class Mat
    {
        int nRows, nCols, nType;
        internal double[] data;

        public Mat(int rows, int cols, int type) { Create(rows, cols, type); }
        public Mat(Size size, int type) : this((int)size.height, (int)size.width, type) { }

        internal void Create(int rows, int cols, int type)
        {
            nRows = rows; nCols = cols; nType = type;
            data = new double[rows * cols * CvType.Channels(type)];
        }

        public int rows() => nRows;
        public int cols() => nCols;
        public int type() => nType;

        // Writes the values one after another from (row, col), row-major, converted to the element depth.
        public int put(int row, int col, params double[] values)
        {
            int start = (row * nCols + col) * CvType.Channels(nType);
            if (row < 0 || col < 0 || row >= nRows || col >= nCols) throw new ArgumentOutOfRangeException(nameof(row));
            int n = Math.Min(values.Length, data.Length - start);
            for (int i = 0; i < n; i++) data[start + i] = Saturate(values[i], CvType.Depth(nType));
            return n;
        }

        public double[] get(int row, int col)
        {
            int cn = CvType.Channels(nType);
            return new ArraySegment<double>(data, (row * nCols + col) * cn, cn).ToArray();
        }

        public void copyTo(Mat m)
        {
            m.Create(nRows, nCols, nType);
            Array.Copy(data, m.data, data.Length);
        }

        public void Dispose() { data = null; }

        internal static double Saturate(double v, int depth)
        {
            switch (depth)
            {
                case 0: return Math.Clamp(Math.Round(v), 0, 255);
                case 1: return Math.Clamp(Math.Round(v), -128, 127);
                case 2: return Math.Clamp(Math.Round(v), 0, 65535);
                case 3: return Math.Clamp(Math.Round(v), -32768, 32767);
                case 4: return Math.Clamp(Math.Round(v), int.MinValue, int.MaxValue);
                case 5: return (float)v;
                default: return v;
            }
        }
    }

    public static class Core
    {
        public const int NORM_MINMAX = 32;

        // As cv::normalize with NORM_MINMAX: dst = src * scale + shift, mapping [min, max] of src to [alpha, beta].
        public static void normalize(Mat src, Mat dst, double alpha, double beta, int norm_type, int dtype)
        {
            // Only NORM_MINMAX is computed in this stub, and other norm types throw. OpenCV's
            // normalize also scales to a norm given by NORM_INF, NORM_L1 or NORM_L2.
            if (norm_type != NORM_MINMAX) throw new NotSupportedException("norm_type " + norm_type);
            int srcDepth = CvType.Depth(src.type()), depth = dtype < 0 ? srcDepth : CvType.Depth(dtype);
            double smin = src.data.Length > 0 ? src.data.Min() : 0, smax = src.data.Length > 0 ? src.data.Max() : 0;
            double dmin = Math.Min(alpha, beta), dmax = Math.Max(alpha, beta);
            double scale = (dmax - dmin) * (smax - smin > 2.220446049250313e-16 ? 1.0 / (smax - smin) : 0), shift;
            if (depth == CvType.CV_32F)
            {
                scale = (float)scale;
                shift = (float)dmin - (float)(smin * scale);
            }
            else shift = dmin - smin * scale;
            bool inFloat = srcDepth != CvType.CV_64F && depth != CvType.CV_64F;
            var values = src.data.Select(v => Mat.Saturate(inFloat ? (float)((float)v * (float)scale + (float)shift) : v * scale + shift, depth)).ToArray();
            dst.Create(src.rows(), src.cols(), depth + ((CvType.Channels(src.type()) - 1) << 3));
            dst.data = values;
        }
    }
}
