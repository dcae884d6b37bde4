// Stand-in for OpenCVForUnity's ImgprocModule.Imgproc (getGaborKernel), computed in managed code.
using System;
using OpenCVForUnity.CoreModule;

namespace OpenCVForUnity.ImgprocModule
{
    public static class Imgproc
    {
        // cv::getGaborKernel: exp(-(xr^2/sx^2 + yr^2/sy^2)/2) * cos(2*pi*xr/lambd + psi), sy = sigma/gamma.
        public static Mat getGaborKernel(Size ksize, double sigma, double theta, double lambd, double gamma, double psi, int ktype)
        {
            if (ktype != CvType.CV_32F && ktype != CvType.CV_64F) throw new ArgumentException("ktype must be CV_32F or CV_64F");
            double sigmaX = sigma, sigmaY = sigma / gamma, c = Math.Cos(theta), s = Math.Sin(theta);
            const int nstds = 3;
            int width = (int)ksize.width, height = (int)ksize.height;
            int xmax = width > 0 ? width / 2 : (int)Math.Round(Math.Max(Math.Abs(nstds * sigmaX * c), Math.Abs(nstds * sigmaY * s)));
            int ymax = height > 0 ? height / 2 : (int)Math.Round(Math.Max(Math.Abs(nstds * sigmaX * s), Math.Abs(nstds * sigmaY * c)));
            var kernel = new Mat(2 * ymax + 1, 2 * xmax + 1, ktype);
            double ex = -0.5 / (sigmaX * sigmaX), ey = -0.5 / (sigmaY * sigmaY), cscale = Math.PI * 2 / lambd;
            for (int y = -ymax; y <= ymax; y++)
                for (int x = -xmax; x <= xmax; x++)
                {
                    double xr = x * c + y * s, yr = -x * s + y * c;
                    kernel.put(ymax - y, xmax - x, Math.Exp(ex * xr * xr + ey * yr * yr) * Math.Cos(cscale * xr + psi));
                }
            return kernel;
        }
    }
}
