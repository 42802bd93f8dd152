using System.Drawing;
using System.Drawing.Imaging;
using CFisheye;
using Xunit;

public class FisheyeTests
{
    [Fact]
    public void CorrectionRemapsEachPixelFromWhereTheTablesSay()
    {
        var (x, y, src, dst) = Correct(8, 8);

        // The centre keeps its own colour.
        Assert.Equal(src.GetPixel(4, 4).ToArgb(), dst.GetPixel(4, 4).ToArgb());
        // A corner is pulled in: it comes from (2,2), not from itself.
        Assert.Equal(2, x[0]);
        Assert.Equal(2, y[0]);
        Assert.Equal(src.GetPixel(2, 2).ToArgb(), dst.GetPixel(0, 0).ToArgb());
        bool moved = false;
        for (int i = 0; i < x.Length; i++)
            moved |= x[i] != i / 8 || y[i] != i % 8;
        Assert.True(moved);

        // rows of 5 pixels end in a byte of padding, which each row's first pixel steps over
        Correct(5, 4);
    }

    /// <summary>Corrects a bitmap of the size; each pixel must come from where the tables say.</summary>
    static unsafe (int[] x, int[] y, Bitmap src, Bitmap dst) Correct(int width, int height)
    {
        int count = width * height;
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

        for (int i = 0; i < count; i++)
            Assert.Equal(src.GetPixel(y[i], x[i]).ToArgb(), dst.GetPixel(i % width, i / width).ToArgb());
        return (x, y, src, dst);
    }
}
