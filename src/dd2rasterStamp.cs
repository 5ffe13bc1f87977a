/*
 * Holds the settings for one stamp: its mode and type, text with font, size and colour, an
 * optional drawing or image file, rotation, placement and scale.
 */
using System;

namespace dd2raster
{
 public struct dd2rasterStamp
 {
  public dd2rasterEnumStampMode     m_enumStampMode;
  public dd2rasterEnumStampType     m_enumStampType;
  public String         m_strText;
  public String         m_strFontName;
  public int         m_nFontSize;
  public dd2rasterEnumStampRotation   m_enumStampRotation;
  public int         m_nStampColor;
  public String         m_strDxfDwgFile;
  public String         m_strImageFile;
  public dd2rasterEnumStampPosition   m_enumStampPosition;
  public int         m_nHorzPos;
  public int         m_nVertPos;
  public double        m_fScale;
 }
}
