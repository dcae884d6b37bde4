/*
 * Builds Gabor filter kernels and turns them into textures for display. GetGaborKenel fills a Mat
 * by hand from the Gabor formula. The GetTexture2DFromMat overloads instead call OpenCV's
 * getGaborKernel, rescale the result to 0–255 bytes and copy it into a new Texture2D. The Image
 * overload then wraps that texture in a sprite and assigns it to the Image.
 */
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;
using UnityEngine;
using UnityEngine.UI;

public static class GaborUtils
{
    /// <summary>
    /// Samples an unscaled Gabor function on a grid centred at the origin; theta rotates the axes,
    /// lambd is the wavelength and psi the phase offset.
    /// </summary>
    public static Mat GetGaborKenel(Size ksize, float sigma, float theta, float lambd, float gamma, float psi, int ktype)
    {
        float sigma_x = sigma; //长轴 σx表示椭圆的大小,
        float sigma_y = sigma / gamma; //短轴 σy的数值决定椭圆的扁率,计算公式sigma_y = sigma/ratio,其中ratio一般取0.3-0.5
        float nstds = 3; //窗口大小
        int xmin, xmax, ymin, ymax;
        float c = Mathf.Cos(theta);
        float s = Mathf.Sin(theta);
        if (ksize.width > 0)
        {
            xmax = (int)(ksize.width / 2);
        }
        else
        {
            // With no width given, the half-width covers three standard deviations along the
            // rotated axes; e.g. sigma 2, gamma 0.5, theta 0 gives max(|3·2·1|, |3·4·0|) = 6, so
            // 13 columns.
            xmax = Mathf.RoundToInt(Mathf.Max(Mathf.Abs(nstds * sigma_x * c), Mathf.Abs(nstds * sigma_y * s)));
        }

        if (ksize.height > 0)
        {
            ymax = (int)ksize.height / 2;
        }
        else
        {
            ymax = Mathf.RoundToInt(Mathf.Max(Mathf.Abs(nstds * sigma_x * s), Mathf.Abs(nstds * sigma_y * c)));
        }
        xmin = -xmax;
        ymin = -ymax;
        // Size is always 2·max+1, so the kernel is odd-sized with a centre cell; a requested width
        // of 10 gives xmax 5 and 11 columns.
        Mat kernel = new Mat(ymax - ymin + 1, xmax - xmin + 1, ktype);

        float ex = 1.0f / (sigma_x * sigma_x);
        float ey = 1.0f / (sigma_y * sigma_y);
        float cscale = 2 * Mathf.PI / lambd;
        for (int y = ymin; y <= ymax; y++)
        {
            for (int x = xmin; x <= xmax; x++)
            {
                // Rotates the sample point by theta so the cosine wave runs along xr and the
                // Gaussian is stretched along the rotated axes.
                float xr = x * c + y * s;
                float yr = -x * s + y * c;
                double v = 1 * Mathf.Exp(-0.5f * (xr * xr * ex + yr * yr * ey)) * Mathf.Cos(cscale * xr + psi);
                if (ktype == CvType.CV_32FC1)
                {
                    // Writes at (ymax-y, xmax-x), mirroring both axes so sample (xmin, ymin) lands
                    // in the bottom-right cell.
                    kernel.put(ymax - y, xmax - x, v);
                }
                else
                {
                    kernel.put(ymax - y, xmax - x, v);
                }
            }
        }
        return kernel;
    }

    public static Texture2D GetTexture2DFromMat(double width, double height, double sigma, double theta,double lambd,double gamma,double psi, int ktype = CvType.CV_32F)
    {
        return GetTexture2DFromMat(new Size(width, height), sigma, theta, lambd, gamma, psi, ktype);
    }

    public static Texture2D GetTexture2DFromMat(Size ksize, double sigma, double theta, double lambd, double gamma,double psi,int ktype = CvType.CV_32F)
    {
        var gaborKenel = Imgproc.getGaborKernel(ksize, sigma, theta, lambd, gamma,psi, ktype);
        //Convert Mat Format
        Mat kernel = new Mat(ksize, CvType.CV_8UC3);
        gaborKenel.copyTo(kernel);
        // NORM_MINMAX maps the smallest kernel value to 0 and the largest to 255, stored as
        // single-channel bytes.
        Core.normalize(kernel, kernel, 0, 255, Core.NORM_MINMAX, CvType.CV_8UC1);
        //Create Texture2D
        var texture = new Texture2D(kernel.cols(), kernel.rows(), TextureFormat.RGB24, false);
        Utils.matToTexture2D(kernel, texture);
        // Both Mats are released once the pixels are in the texture; the returned texture belongs
        // to the caller.
        gaborKenel.Dispose();
        kernel.Dispose();
        return texture;
    }

    public static void GetTexture2DFromMat(Image image,Size ksize, double sigma, double theta, double lambd, double gamma, double psi, int ktype = CvType.CV_32F)
    {
        var texture = GetTexture2DFromMat(ksize, sigma, theta, lambd, gamma, psi, ktype);
        image.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
        // The material's main texture is replaced only when the Image has a material.
        if (image.material != null)
        {
            image.material.SetTexture("_MainTex", texture);
        }
        image.preserveAspect = true;
    }
}
