/*
 * Converts a System.Drawing bitmap into a WPF BitmapSource and, with the two-argument constructor,
 * a mask bitmap into a clip Geometry, both once at construction and exposed read-only. A null
 * argument leaves its property null, and conversion errors are logged and rethrown.
 */
using System;

using System.Windows.Media;
using System.Windows.Media.Imaging;

using MELDARIA.WPFHelper;
using System.Drawing;

namespace MELDARIA.EQCtrl
{
  public class EQBitmap
  {
    protected BitmapSource m_bmpSource;
    protected Geometry m_gmtClip;

    public EQBitmap(System.Drawing.Bitmap bmpSource)
    {
      try
      {
        if (bmpSource != null)
        {
          m_bmpSource = ImageHelper.ConvertToBitmapSource(bmpSource);
        }
      }
      catch (Exception e)
      { LoggingHelper.ErrorLog(e); throw e; }
    }

    public EQBitmap(System.Drawing.Bitmap bmpSource, System.Drawing.Bitmap bmpClip)
    {
      try
      {
        if (bmpSource != null)
        {
          m_bmpSource = ImageHelper.ConvertToBitmapSource(bmpSource);
        }

        // The mask is converted independently, so a null source with a mask still yields a Clip.
        if (bmpClip != null)
        {
          m_gmtClip = ImageHelper.ConvertToMaskClip(bmpClip);
        }
      }
      catch (Exception e)
      { LoggingHelper.ErrorLog(e); throw e; }
    }

    public BitmapSource Source
    {
      get { return m_bmpSource; }
    }
    public Geometry Clip
    {
      get { return m_gmtClip; }
    }
  }
}
