/*
 * Static helpers that draw WPF images into a DrawingContext and render the result to new bitmaps,
 * for scaling, rotating, overlaying a small command image on an icon, and snapshotting a visual. A
 * second path converts a BitmapSource to raw BGRA Pixels, runs a chain of IPixelsFilter objects
 * over them under a TaskControl and builds a bitmap back. sSaveImage writes an image to disk as
 * PNG or JPEG.
 */
using Lorletor.Utils;

namespace Lorletor.WPF.Gfx
{
  public static class DrawingWPF
  {
    // ----------------------------------------------------------
    public static void sDrawImage ( System.Windows.Media.DrawingContext g, System.Windows.Media.ImageSource img )
    {
      sDrawImage ( g, img, 0, 0 );
    }

    // ----------------------------------------------------------
    public static void sDrawImage ( System.Windows.Media.DrawingContext g, System.Windows.Media.ImageSource img, double destinationX, double destinationY )
    {
      // Bitmaps are drawn at their pixel size; other sources fall back to Width and Height in
      // device-independent units.
      var bitmapSource = img as System.Windows.Media.Imaging.BitmapSource;

      if ( bitmapSource != null )
      {
        sDrawImage ( g, img, destinationX, destinationY, bitmapSource.PixelWidth, bitmapSource.PixelHeight, 1 );
      }
      else
      {
        sDrawImage ( g, img, destinationX, destinationY, img.Width, img.Height, 1 );
      }
    }

    // ----------------------------------------------------------
    public static void sDrawImage ( System.Windows.Media.DrawingContext g, System.Windows.Media.ImageSource img, double destinationX, double destinationY, double opacity )
    {
      // Unlike the overload without opacity, this always sizes by img.Width and img.Height.
      sDrawImage ( g, img, destinationX, destinationY, img.Width, img.Height, opacity );
    }

    // ----------------------------------------------------------
    public static void sDrawImage ( System.Windows.Media.DrawingContext g, System.Windows.Media.ImageSource img, double destinationX, double destinationY, double destinationWidth, double destinationHeight, double opacity )
    {
      // Set the oppacity before drawing back ground.
      g.PushOpacity ( opacity );

      // Draw the background
      g.DrawImage ( img, new System.Windows.Rect ( destinationX, destinationY, destinationWidth, destinationHeight ) );

      // stop the opacity
      g.Pop ();
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sCreateCommandIcon ( System.Windows.Media.ImageSource source, System.Windows.Media.ImageSource command, double width, double height )
    {
      var drawingVisual = new System.Windows.Media.DrawingVisual ();
      using ( var drawingContext = drawingVisual.RenderOpen () )
      {
        // The source fills two thirds of each side at 70% opacity in the top-left; the command
        // image is one unit smaller, fully opaque, and sits 2 units in from the bottom-right. For
        // 32x32: source 21.33 square at 0,0, command 20.33 square at 8.67,8.67, ending at 29.
        var _ImageWidth = width / 3 * 2;
        var _ImageHeight = height / 3 * 2;
        sDrawImage ( drawingContext, source, 0, 0, _ImageWidth, _ImageHeight, 0.7f );
        sDrawImage ( drawingContext, command, width - _ImageWidth - 2, height - _ImageHeight - 2, _ImageWidth - 1, _ImageHeight - 1, 1 );
      }
      return sCreateImageSource ( drawingVisual, width, height );
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sCreateImageSource ( System.Windows.Media.DrawingVisual visual, double width, double height )
    {
      // Rendered at 96 DPI so one unit is one pixel; width and height are truncated, e.g. 21.9
      // becomes 21.
      var resimg = new System.Windows.Media.Imaging.RenderTargetBitmap ( (int)width, (int)height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32 );
      resimg.Render ( visual );
      return resimg;
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sCreateFromControl ( System.Windows.Controls.Control control )
    {
      return sCreateFromControl ( control, control.ActualWidth, control.ActualHeight );
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sCreateFromControl ( System.Windows.Media.Visual control, double width, double height )
    {
      var resimg = new System.Windows.Media.Imaging.RenderTargetBitmap ( (int)width, (int)(height), 96, 96, System.Windows.Media.PixelFormats.Pbgra32 );
      resimg.Render ( control );
      // Freezing makes the bitmap immutable so other threads can use it; sCreateImageSource
      // returns its bitmaps unfrozen.
      resimg.Freeze ();
      return resimg;
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sCreateResizedImage ( System.Windows.Media.ImageSource source, double width, double height )
    {
      var drawingVisual = new System.Windows.Media.DrawingVisual ();
      using ( var drawingContext = drawingVisual.RenderOpen () )
      {
        sDrawImage ( drawingContext, source, 0, 0, width, height, 1 );
      }
      return sCreateImageSource ( drawingVisual, width, height );
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sCreateRotatedImage ( System.Windows.Media.Imaging.BitmapSource source, bool clockWise )
    {
      var drawingVisual = new System.Windows.Media.DrawingVisual ();
      using ( var drawingContext = drawingVisual.RenderOpen () )
      {
        // Rotating about (PixelHeight/2, PixelWidth/2) and drawing the image centred on that point
        // keeps the turned image inside a PixelHeight by PixelWidth target: a 40x20 source is
        // drawn at (-10, 10) around the centre (10, 20) and, turned 90 degrees, fills 0..20 by
        // 0..40.
        drawingContext.PushTransform ( new System.Windows.Media.RotateTransform ( clockWise ? 90 : -90, source.PixelHeight / 2d, source.PixelWidth / 2d ) );
        sDrawImage ( drawingContext, source,
                      (source.PixelHeight - source.PixelWidth) / 2d,
                      (source.PixelWidth - source.PixelHeight) / 2d,
                      source.PixelWidth, source.PixelHeight, 1 );
      }
      // Width and height swap for the output.
      return sCreateImageSource ( drawingVisual, source.PixelHeight, source.PixelWidth );
    }

    // ----------------------------------------------------------
    public static Pixels sGetPixels ( System.Windows.Media.Imaging.BitmapSource source )
    {
      // Other formats are converted so each row is PixelWidth times BGRA.ByteSize bytes, the
      // stride passed to CopyPixels.
      if ( source.Format != System.Windows.Media.PixelFormats.Bgra32 )
        source = new System.Windows.Media.Imaging.FormatConvertedBitmap ( source, System.Windows.Media.PixelFormats.Bgra32, null, 0 );
      var stride = source.PixelWidth * PixelFormat.BGRA.ByteSize;
      var pixels = new byte[stride * source.PixelHeight];
      source.CopyPixels ( pixels, stride, 0 );
      return new Pixels ( pixels, source.PixelWidth, source.PixelHeight, PixelFormat.BGRA );
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sFilterImage ( Lorletor.Utils.TaskControl ctrl, System.Windows.Media.Imaging.BitmapSource source, params IPixelsFilter[] filters )
    {
      return sCreateImage ( sFilterImage ( ctrl, sGetPixels ( source ), filters ) );
    }

    // ----------------------------------------------------------
    public static Pixels sFilterImage ( Lorletor.Utils.TaskControl ctrl, Pixels pixels, params IPixelsFilter[] filters )
    {
      bool hasChanged = false;
      // Filters run in order, each getting the previous output through ref; one marked
      // OnlyIfPriorHadChange is skipped when the last filter that ran reported no changes.
      foreach ( var pf in filters )
      {
        // Early return if task has been canceled.
        ctrl.EnsureShouldContinue ();

        // Nothing to do if changed is required and no changes have been found.
        if ( pf.OnlyIfPriorHadChange && !hasChanged )
          continue;

        // Process the filter
        int numChanges;
        pf.Process ( ctrl, ref pixels, out numChanges );

        // Track for the next filter.
        hasChanged = numChanges > 0;
      }
      return pixels;
    }

    // ----------------------------------------------------------
    public static System.Windows.Media.Imaging.BitmapSource sCreateImage ( Pixels pixels )
    {
      // Empty images and any format other than BGRA give null instead of a bitmap.
      if ( pixels.Width < 1 || pixels.Height < 1 )
        return null;

      if ( pixels.Format == PixelFormat.BGRA )
      {
        return System.Windows.Media.Imaging.BitmapSource.Create ( pixels.Width, pixels.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null,
                                              pixels.Data, pixels.RowStride );
      }
      return null;
    }

    // ----------------------------------------------------------
    public static void sSaveImage ( System.Windows.Media.ImageSource source, string path )
    {
      // File.Create replaces an existing file. A ".png" extension as tested by EqualsI selects
      // PNG; any other extension, or none, selects JPEG.
      using ( var stream = System.IO.File.Create ( path ) )
      {
        System.Windows.Media.Imaging.BitmapEncoder encoder = null;
        if ( System.IO.Path.GetExtension ( path ).EqualsI ( ".png" ) )
          encoder = new System.Windows.Media.Imaging.PngBitmapEncoder ();
        else
          encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder ();
        encoder.Frames.Add ( System.Windows.Media.Imaging.BitmapFrame.Create ( source as System.Windows.Media.Imaging.BitmapSource ) );
        encoder.Save ( stream );
      }
    }

    // ----------------------------------------------------------
    public static void SaveImage ( this System.Windows.Media.ImageSource source, string path )
    {
      // Extension form of sSaveImage, callable as img.SaveImage(path).
      sSaveImage ( source, path );
    }
  }
}
