using System.Drawing;
using System.Drawing.Imaging;
using CFisheye;
using Xunit;

public class FisheyeTests
{
    [Fact]
    public unsafe void CorrectionRemapsEachPixelFromWhereTheTablesSay()
    {
        const int width = 8, height = 8, count = width * height;
        var src = new Bitmap(width, height, PixelFormat.Format24bppRgb);
        var dst = new Bitmap(width, height, PixelFormat.Format24bppRgb);
        for (int row = 0; row < height; row++)
            for (int col = 0; col < width; col++)
                src.SetPixel(col, row, Color.FromArgb(col * 30, row * 30, 77));

        int[] x = new int[count], y = new int[count];
        fixed (int* px = x, py = y)
        {
            var fisheye = new Fisheye();
            fisheye.getValues(width, height, px, py);
            fisheye.picture_Correct(src, dst, width, height, px + count, py + count, count);
        }

        // The centre keeps its own colour.
        Assert.Equal(src.GetPixel(4, 4).ToArgb(), dst.GetPixel(4, 4).ToArgb());
        // A corner is pulled in: it comes from (2,2), not from itself.
        Assert.Equal(2, x[0]);
        Assert.Equal(2, y[0]);
        Assert.Equal(src.GetPixel(2, 2).ToArgb(), dst.GetPixel(0, 0).ToArgb());
        bool moved = false;
        for (int i = 0; i < count; i++)
        {
            Assert.Equal(src.GetPixel(y[i], x[i]).ToArgb(), dst.GetPixel(i % width, i / width).ToArgb());
            moved |= x[i] != i / width || y[i] != i % width;
        }
        Assert.True(moved);
    }
}
