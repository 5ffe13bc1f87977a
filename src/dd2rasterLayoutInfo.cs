/*
 * Describes one layout of a drawing as a value type laid out for passing to unmanaged code,
 * holding its name, type, paper size and margins, rotation, and limits, extents and window corners
 * with their sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace dd2raster
{
 public struct dd2rasterLayoutInfo
 {
  /// <summary>
  /// The name is marshalled as an inline buffer of 256 characters, including the terminator, so
  /// longer names are cut off.
  /// </summary>
  [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
  public String m_strName;
  public dd2rasterEnumLayoutType    m_enumType;
  public int      m_nId;
  public int      m_nValidPlotSettings;
  public double    m_fPaperWidth;
  public double    m_fPaperHeight;
  public double    m_fLeftMargin;
  public double    m_fBottomMargin;
  public double    m_fRightMargin;
  public double    m_fTopMargin;
  public int      m_nPlotPaperUnits;
  public dd2rasterEnumRotation m_enumRotation;
  /// <summary>
  /// Limits and window corners carry two values each, and extents carry three; each array is
  /// marshalled inline at its fixed size.
  /// </summary>
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
  public double[] m_lpfLimMin;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
  public double[] m_lpfLimMax;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
  public double[] m_lpfExtMin;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
  public double[] m_lpfExtMax;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
  public double[] m_lpfWindowMin;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
  public double[] m_lpfWindowMax;
  public double m_fExtentsWidth;
  public double m_fExtentsHeight;
  public double m_fWindowWidth;
  public double m_fWindowHeight;
 }
}
