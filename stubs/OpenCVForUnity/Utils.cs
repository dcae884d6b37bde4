// Stand-in for OpenCVForUnity's UnityUtils.Utils (matToTexture2D), computed in managed code.
using System;
using OpenCVForUnity.CoreModule;
using UnityEngine;

namespace OpenCVForUnity.UnityUtils
{
    public static class Utils
    {
        // Copies an 8-bit gray, RGB or RGBA Mat into the texture; Mat row 0 is the top of the image (flipped, as by default).
        public static void matToTexture2D(Mat mat, Texture2D texture2D)
        {
            if (mat.cols() != texture2D.width || mat.rows() != texture2D.height) throw new ArgumentException("The Mat and the Texture2D must be the same size.");
            int cn = CvType.Channels(mat.type());
            if (CvType.Depth(mat.type()) != CvType.CV_8U || cn == 2 || cn > 4) throw new ArgumentException("The Mat must be CV_8UC1, CV_8UC3 or CV_8UC4.");
            int w = mat.cols(), h = mat.rows();
            var pixels = new Color[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = ((h - 1 - y) * w + x) * cn;
                    float r = (float)(mat.data[i] / 255);
                    pixels[y * w + x] = cn == 1 ? new Color(r, r, r, 1)
                        : new Color(r, (float)(mat.data[i + 1] / 255), (float)(mat.data[i + 2] / 255), cn == 4 ? (float)(mat.data[i + 3] / 255) : 1);
                }
            texture2D.SetPixels(pixels);
            texture2D.Apply();
        }
    }
}
