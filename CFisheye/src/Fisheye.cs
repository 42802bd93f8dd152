/*
 * Builds a lookup table that moves each output pixel's sample point toward the image centre by an
 * arctangent falloff, then copies pixels through that table. getValues runs first and fills two
 * caller-owned int buffers of width*height entries in row-major order: the source row goes in x
 * and the source column in y. picture_Correct then takes pointers one past the end of those same
 * buffers, with the entry count, and copies three bytes per pixel through locked bitmap memory.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace CFisheye
{
    public class Fisheye : IDisposable
    {
        private System.ComponentModel.Container components;

        public Fisheye()
        {
        }

        public unsafe void getValues(int width, int height, int* x, int* y)
        {
            int col;
            int row = 0;
            if (0 < height)
            {
                do
                {
                    if (0 < width)
                    {
                        double scale;
                        double radius;
                        int halfHeight = height >> 1;
                        int rowOffset = row - halfHeight;
                        int rowOffsetSquared = rowOffset * rowOffset;
                        double diagonalSquared = width * width + height * height;
                        double centerRow = halfHeight;
                        int halfWidth = width >> 1;
                        double centerCol = halfWidth;
                        // Columns are centred by running from -halfWidth over width values, so an
                        // odd width puts the extra column on the right.
                        col = -halfWidth;
                        int remaining = width;
                        do
                        {
                            // The distance from centre is scaled by a quarter of the diagonal. For
                            // a 4x4 image at row 0, col -2, the radius is sqrt(8)/(sqrt(32)/4) =
                            // 2, so the scale is atan(2)/2 ≈ 0.554, and pixel (0,0) samples source
                            // (1,1).
                            radius = Math.Sqrt(col * col + rowOffsetSquared) / (Math.Sqrt(diagonalSquared) * 0.25);
                            scale = 1.0;
                            // At the centre the radius is zero, so the scale stays 1 to avoid 0/0.
                            // Elsewhere atan(r)/r is below 1, which pulls samples inward.
                            if (radius != 0.0)
                            {
                                scale = Math.Atan(radius) / radius;
                            }
                            *x = (int)Math.Round(rowOffset * scale + centerRow);
                            x++;
                            *y = (int)Math.Round(col * scale + centerCol);
                            y++;
                            col++;
                            remaining--;
                        }
                        while (remaining != 0);
                    }
                    row++;
                }
                while (row < height);
            }
        }

        public unsafe void picture_Correct(Bitmap src, Bitmap dst, int width, int height, int* x, int* y, int count)
        {
            Rectangle rect = new Rectangle(0, 0, width, height);
            PixelFormat pixelFormat = src.PixelFormat;
            BitmapData srcData = src.LockBits(rect, ImageLockMode.ReadOnly, pixelFormat);
            BitmapData dstData = dst.LockBits(rect, ImageLockMode.WriteOnly, pixelFormat);
            // The destination is addressed with the source's stride, so both bitmaps need the same
            // row layout.
            int stride = srcData.Stride;
            byte* srcBase = (byte*)srcData.Scan0;
            // Pixels are taken as three bytes each, so these offsets fit 24-bit layouts. The walk
            // starts at the last pixel of the last row.
            byte* dstPixel = (byte*)dstData.Scan0 + ((height - 1) * stride + width * 3 - 3);
            count--;
            if (count >= 0)
            {
                do
                {
                    // x and y must point one past their last entry. The table is read backward
                    // while the destination walks back from its last pixel, so entry i fills pixel
                    // i; from a row's first pixel it steps over the padding that ends the row above.
                    x--;
                    y--;
                    // The x entry picks the source row and the y entry picks the source column.
                    byte* srcPixel = srcBase + (*x * stride + *y * 3);
                    *dstPixel = *srcPixel;
                    dstPixel[1] = srcPixel[1];
                    dstPixel[2] = srcPixel[2];
                    dstPixel = dstPixel - (count % width == 0 ? stride - width * 3 + 3 : 3);
                    count--;
                }
                while (count >= 0);
            }
            src.UnlockBits(srcData);
            dst.UnlockBits(dstData);
            Dispose();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
