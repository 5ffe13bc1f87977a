/*
 * Declares the managed side of a platform-invoke binding to a native conversion library: callback
 * delegate types, sequential-layout structs whose field order is the native binary layout, wrapper
 * classes that own unmanaged arrays hung off those structs, a static class of imported entry
 * points, and the integer enums that cross the boundary. A caller fills a dd2rasterParams or
 * dd2rasterPreconversionParams, optionally lets the native defaults be copied in, and passes its
 * inner struct by reference to a conversion call. Map setters allocate an HGlobal block and store
 * its pointer and count in private struct fields, and the block stays allocated until Dispose or
 * the next setter call. Callback setters store each delegate in a static field before registering
 * it, and dd2rasterTerminate clears those fields before shutting the library down.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace dd2raster
{

	/// <summary>
	/// Errors arrive as an enum code plus up to three ANSI strings; U4 marshals the enum as its
	/// 32-bit pattern. None of these delegates carries an UnmanagedFunctionPointer attribute, so
	/// calls back into them use the platform default calling convention, while the imports below
	/// are declared Cdecl.
	/// </summary>
	public delegate void ErrorDelegate([In][MarshalAs(UnmanagedType.U4)] dd2rasterEnumError errId,
													[In][MarshalAs(UnmanagedType.LPStr)] string errText1,
													[In][MarshalAs(UnmanagedType.LPStr)] string errText2,
													[In][MarshalAs(UnmanagedType.LPStr)] string ErrText3);

	public delegate void PhaseDelegate([In][MarshalAs(UnmanagedType.U4)] dd2rasterEnumPhase phaseId);

	/// <summary>
	/// Progress arrives as a signed 16-bit value, widened to short on the managed side.
	/// </summary>
	public delegate void ProgressDelegate([In][MarshalAs(UnmanagedType.I2)] short progress);

	/// <summary>
	/// The int returned here goes back to the native library unchanged once registered through
	/// dd2rasterSetAbortCallback.
	/// </summary>
	public delegate int AbortDelegate();

	//////////////////////////////////////////////////////////////////////////////
	//
	//	Color to Width match
	//	------------------
	//	(Structure)
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct dd2rasterColorToWidthMap
	{
		/// <summary>
		/// StructureToPtr copies this struct into an unmanaged array, so field order and types are
		/// the entry layout. The line-type string becomes a separately allocated ANSI copy that
		/// DestroyStructure frees in ReleaseColorToWidthMapping.
		/// </summary>
		public int m_nKeyColor;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strKeyLineType;
		public double m_fLineWidth;

		/// <summary>
		/// Argument order (color, width, line type) differs from field order (color, line type,
		/// width).
		/// </summary>
		public dd2rasterColorToWidthMap(int keyColor, double lineWidth, String keyLineType)
		{
			m_nKeyColor = keyColor;
			m_fLineWidth = lineWidth;
			m_strKeyLineType = keyLineType;
		}

	}


	//////////////////////////////////////////////////////////////////////////////
	//
	// Color
	// ------------------
	// ( Structure )
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct dd2rasterColor
	{
		/// <summary>
		/// Three bytes in r, g, b order with no padding between them; when embedded in
		/// structParams, the following 4-byte field is aligned past them.
		/// </summary>
		public byte r;
		public byte g;
		public byte b;

		public dd2rasterColor(byte r_, byte g_, byte b_)
		{
			r = r_;
			g = g_;
			b = b_;
		}
	}



	/// <summary>
	/// Entry of the layer visibility array: a pointer to an ANSI copy of the name and an int flag,
	/// written to unmanaged memory only by SetLayerVisibilityMap.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct dd2rasterLayerVisibilityMap
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strName;
		public int m_nVisible;

		public dd2rasterLayerVisibilityMap(String name_, int isVisible)
		{
			m_strName = name_;
			m_nVisible = isVisible;
		}
	}


	//////////////////////////////////////////////////////////////////////////////
	//
	// dd2rasterPreconversionParams
	// ---------------------------
	// ( Class )
	//
	public class dd2rasterPreconversionParams
	{

		/// <summary>
		/// A public field, not a property, so calls on it and by-ref passing act on the stored
		/// struct rather than on a copy.
		/// </summary>
		public structPreconversionParams Parameters;

		public void SetLayerVisibilityMap(dd2rasterLayerVisibilityMap[] visibilityMap)
		{
			Parameters.SetLayerVisibilityMap(visibilityMap);
		}

		/// <summary>
		/// The class does not implement IDisposable, so this must be called explicitly to free the
		/// layer block and its name strings.
		/// </summary>
		public void Dispose()
		{
			Parameters.ReleaseLayerVisibilityMap();
		}
	}
	//////////////////////////////////////////////////////////////////////////////
	//
	// structPreconversionParams
	// ---------------------------
	// ( Structure )
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct structPreconversionParams
	{
		/// <summary>
		/// Field order must match the native struct. The map pointer and count are private and are
		/// written only by SetLayerVisibilityMap and ReleaseLayerVisibilityMap. Copies of this
		/// struct share one block, so only one copy may release it.
		/// </summary>
		public Int32 m_nHideViewportBoundry;
		private IntPtr m_lpLayerVisibilityMap;
		private int m_nLayerVisibilityMapSize;
		public Int32 m_nHideNoPrintableLayers;

		/// <summary>
		/// Releases any earlier block first, then allocates Length * entry-size bytes and writes
		/// each entry at its offset; fDeleteOld is false because the new block holds nothing to
		/// free. Example on a 64-bit process: an entry is an 8-byte pointer, a 4-byte int and 4
		/// bytes of padding, so 16 bytes, and three entries take 48 bytes at offsets 0, 16 and 32.
		/// A null array throws at Length after the old block is already gone.
		/// </summary>
		public void SetLayerVisibilityMap(dd2rasterLayerVisibilityMap[] visibilityMap)
		{
			ReleaseLayerVisibilityMap();

			m_nLayerVisibilityMapSize = visibilityMap.Length;

			int size = Marshal.SizeOf(typeof(dd2rasterLayerVisibilityMap));
			m_lpLayerVisibilityMap = Marshal.AllocHGlobal(visibilityMap.Length * size);

			for (int i = 0; i < visibilityMap.Length; i++)
			{
				Marshal.StructureToPtr(visibilityMap[i], m_lpLayerVisibilityMap + (i * size), false);
			}
		}


		/// <summary>
		/// Runs at the start of SetLayerVisibilityMap and from
		/// dd2rasterPreconversionParams.Dispose.
		/// </summary>
		public void ReleaseLayerVisibilityMap()
		{
			// The name strings marshalled into each entry are destroyed before the block is freed.
			// FreeHGlobal on a zero pointer does nothing, and resetting the pointer and count to
			// zero afterwards makes repeated calls harmless.
			int size = Marshal.SizeOf(typeof(dd2rasterLayerVisibilityMap));
			for (int i = 0; i < m_nLayerVisibilityMapSize; i++)
				Marshal.DestroyStructure(m_lpLayerVisibilityMap + (i * size), typeof(dd2rasterLayerVisibilityMap));
			Marshal.FreeHGlobal(m_lpLayerVisibilityMap);
			m_lpLayerVisibilityMap = IntPtr.Zero;
			m_nLayerVisibilityMapSize = 0;
		}
	}


	//////////////////////////////////////////////////////////////////////////////
	//
	//  dd2rasterParams
	// ------------------
	//  ( Class )
	//
	public class dd2rasterParams
	{
		/// <summary>
		/// The struct handed by reference to every conversion import through the static wrappers.
		/// </summary>
		public structParams Parameters;

		public dd2rasterParams()
		{
			// Marshal.SizeOf boxes the struct and measures its unmanaged size, pointer fields and
			// padding included, so the value differs between 32- and 64-bit processes.
			Parameters.m_nStructSize = Marshal.SizeOf(Parameters);
		}

		public void Dispose()
		{
			// Only the color-width block is owned here; the string fields are converted to
			// temporary ANSI copies by the marshaller for each call and freed when that call
			// returns.
			Parameters.ReleaseColorToWidthMapping();
		}
	}


	//////////////////////////////////////////////////////////////////////////////
	//
	//	structParams
	//	------------------
	//	(Structure)
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct structParams
	{
		/// <summary>
		/// First field, filled by the dd2rasterParams constructor.
		/// </summary>
		public Int32 m_nStructSize;
		public Int32 m_nAutoSizeDetectFromInputFormat;

		/// <summary>
		/// Enum fields marshal as 32-bit ints, the underlying type of each enum. Inserting,
		/// removing or reordering any field in this struct shifts every later offset the native
		/// side reads.
		/// </summary>
		public dd2rasterEnumSizeUnits m_enumUnits;
		public Int32 m_nWidth;
		public Int32 m_nHeight;

		public Int32 m_nMarginLeft;
		public Int32 m_nMarginTop;
		public Int32 m_nMarginRight;
		public Int32 m_nMarginBottom;

		public Int32 m_nAutoFitOrientation;
		/// <summary>
		/// Doubles are aligned to 8 bytes in the unmanaged layout, so padding may precede them.
		/// </summary>
		public Double m_fDpiResolution;

		public dd2rasterEnumRotation m_enumRotation;
		public dd2rasterEnumOutputFormat m_enumOutputFormat;

		public dd2rasterEnumVersion m_enumOutputVersion;
		public dd2rasterEnumCompression m_enumOutputCompression;
		public dd2rasterEnumLayoutConversionMode m_enumOutputLayoutConversion;
		public Int32 m_nOutputJpegQuality;
		public Int32 m_nOutputPngTransparency;

		public dd2rasterEnumColorMode m_enumColorMode;
		public dd2rasterEnumColorDepth m_enumColorDepth;

		public dd2rasterColor m_colorBackground;
		public dd2rasterEnumZoomMode m_enumZoomMode;

		/// <summary>
		/// Pointer to the unmanaged color-width array and its entry count; only
		/// SetColorToWidthMapping and ReleaseColorToWidthMapping write them.
		/// </summary>
		private IntPtr m_lpColorToWidthMap;
		private int m_nColorToWidthMapSize;

		public dd2rasterEnumLineCaps m_enumLineCaps;

		public dd2rasterEnumUnits m_enumColorToWidthUnits;
		/// <summary>
		/// Set to UseMap by SetColorToWidthMapping and reset to AllLine0Width by
		/// ReleaseColorToWidthMapping, so assigning it directly only lasts until the next of those
		/// calls.
		/// </summary>
		public dd2rasterEnumColorToWidthMappingMode m_enumColorToWidthMappingMode;
		public Int32 m_nArcInterpolationQuality;
		public Int32 m_nClipBoundaryQuality;
		public Int32 m_nDisplayProxiesAsAcis;
		public Int32 m_nTargetToMemory;
		private IntPtr m_lpTargetHandle;
		/// <summary>
		/// Every LPStr field is converted with the system ANSI code page at each call, so
		/// characters outside that code page do not survive the conversion.
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strPlotStyleFilePath;
		public Int32 m_nMarginOutside;
		/// <summary>
		/// A Flags enum, so values combine; First | Last is 5.
		/// </summary>
		public dd2rasterEnumMultiPageMode m_enumMultiPageMode;

		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strSvgGenericFontFamily;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strSvgBaseRasterDir;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strSvgOutputRasterNamePrefix;
		public Double m_fSvgShxLineWeight;
		public Int32 m_nSvgCreateOutputFileNameDir;
		public dd2rasterEnumSvgRasterImageType m_enumSvgOutputRasterType;
		public Int32 m_nSvgEmbededImage;
		public Int32 m_nSvgCompress;

		public Int32 m_nHpglSavePalette;
		public Int32 m_nPdfGenerateOutlines;
		public Int32 m_nPdfGenerateLayers;
		public Int32 m_nHpglAddPlotAreaDef;
		public Int32 m_nHpglUseATCommand;
		public Double m_fHpglMm2Unit;

		public Int32 m_nPdfEncryptionEnable;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strPdfEncryptionPasswordOwner;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strPdfEncryptionPasswordUser;
		public Int32 m_nPdfEncryptionPermission;
		public Int32 m_nPdfEncryptionKeyLength;

		public Int32 m_nAiuColor;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strAiuWildcards;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strAiuLayers;
		public Double m_fWindowMinX;
		public Double m_fWindowMinY;
		public Double m_fWindowMaxX;
		public Double m_fWindowMaxY;
		public Int32 m_nPdfFontConversion;

		public Int32 m_nClipWindowLeftOffset;
		public Int32 m_nClipWindowRightOffset;
		public Int32 m_nClipWindowTopOffset;
		public Int32 m_nClipWindowBottomOffset;
		public Int32 m_nHpglUsePCLUnitsForRasters;
		public dd2rasterEnumOutputPaperSize m_enumOutputPaperSize;
		public Int32 m_nUseFileRecovery;
		public Int32 m_nSvgViewCompress;
		public dd2rasterEnumColorMode m_enumAiColorMode;
		public dd2rasterEnumAiVersion m_enumAiVersion;

		public dd2rasterEnumOutputSize m_enumOutputSizeDetection;

		/// <summary>
		/// After releasing the old block (which resets the mode), it switches the mode to UseMap,
		/// records the count and copies each entry. Example on a 64-bit process: an entry is int 4
		/// + padding 4 + pointer 8 + double 8 = 24 bytes, so two entries take 48 bytes at offsets 0
		/// and 24. A null array throws after the old map is already released.
		/// </summary>
		public void SetColorToWidthMapping(dd2rasterColorToWidthMap[] mappingData)
		{
			ReleaseColorToWidthMapping();

			m_enumColorToWidthMappingMode = dd2rasterEnumColorToWidthMappingMode.dd2raster_UseMap;
			m_nColorToWidthMapSize = mappingData.Length;

			int size = Marshal.SizeOf(typeof(dd2rasterColorToWidthMap));
			Marshal.FreeHGlobal(m_lpColorToWidthMap);
			m_lpColorToWidthMap = Marshal.AllocHGlobal(mappingData.Length * size);

			for (int i = 0; i < mappingData.Length; i++)
			{
				Marshal.StructureToPtr(mappingData[i], m_lpColorToWidthMap + (i * size), false);
			}

		}

		/// <summary>
		/// Resetting the mode together with the pointer keeps the struct from asking for a map once
		/// its block is freed.
		/// </summary>
		public void ReleaseColorToWidthMapping()
		{
			// The line-type strings marshalled into each entry are destroyed before the block is
			// freed. Freeing a zero pointer does nothing, so this may run before any map was set or
			// run twice.
			int size = Marshal.SizeOf(typeof(dd2rasterColorToWidthMap));
			for (int i = 0; i < m_nColorToWidthMapSize; i++)
				Marshal.DestroyStructure(m_lpColorToWidthMap + (i * size), typeof(dd2rasterColorToWidthMap));
			Marshal.FreeHGlobal(m_lpColorToWidthMap);
			m_lpColorToWidthMap = IntPtr.Zero;

			m_nColorToWidthMapSize = 0;
			m_enumColorToWidthMappingMode = dd2rasterEnumColorToWidthMappingMode.dd2raster_AllLine0Width;
		}
	}

	//////////////////////////////////////////////////////////////////////////////
	//
	// dd2rasterAutoSizeDetectInfo
	// -------------
	// ( Structure )
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct dd2rasterAutoSizeDetectInfo
	{
		/// <summary>
		/// Four single-byte fields make this struct blittable, so it is pinned and passed by
		/// address; native writes to it are visible directly.
		/// </summary>
		public byte m_byPlotSettingsOverrides;
		public byte m_byIgonrePlotSettingsRotation;
		public byte m_byCalculatePaperSize;
		public byte m_byUsePaperSizeAsMax;
	}

	//////////////////////////////////////////////////////////////////////////////
	//
	// dd2rasterImageInfo
	// ------------------
	// ( Structure )
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct dd2rasterImageInfo
	{
		/// <summary>
		/// Four ANSI string pointers, copied for each call to dd2rasterSetImageInfo or
		/// dd2rasterSetDefaultImageInfo and freed when that call returns.
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strTitle;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strArtist;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strCopyright;
		[MarshalAs(UnmanagedType.LPStr)]
		public String m_strDescription;
	}

	//////////////////////////////////////////////////////////////////////////////
	//
	// dd2rasterLayerInfo
	// ------------------
	// ( Structure )
	//
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct dd2rasterLayerInfo
	{
		/// <summary>
		/// The name is an inline 256-byte ANSI buffer rather than a pointer, so it holds at most
		/// 255 characters plus the terminator, and the marshaller reads it back after
		/// dd2rasterGetLayerInfo.
		/// </summary>
		public Int32 m_nStructSize;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public String m_strName;
		public Int32 m_isFrozen;
		public Int32 m_isLocked;
		public Int32 m_isOff;
		public Int32 m_isPlottable;
	}





	//////////////////////////////////////////////////////////////////////////////
	//
	// dd2rasterNET
	// -----------
	// (Class)
	//
	[Serializable]
	public class dd2rasterNET
	{
		/// <summary>
		/// The loader resolves this name on the first call to any import, and a missing library
		/// surfaces then as DllNotFoundException.
		/// </summary>
		private const String DD2RASTER_LIB = "dd2raster.dll";

		//DLL exported methods
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterInit(String adinit, Int32 useTrueTypeFonts);
		/// <summary>
		/// The private imports are reached through the public static wrappers below, which unwrap
		/// the Parameters field of a wrapper class; EntryPoint maps each one to its exported name.
		/// </summary>
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterConvert", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 Convert(String InputFileName, String OutputFileName,
												ref structParams param);

		/// <summary>
		/// Because structParams holds strings, a by-ref call copies the struct out and then back,
		/// so every field, the private map pointer, count and mode included, ends up as the native
		/// side left it.
		/// </summary>
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterSetDefaultParams", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 SetDefaultParams(ref structParams p);
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterTerminate", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 Terminate();

		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetRecalculateTextWidth(Int32 OnOff);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterIsAbort();
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterOpen(String strFilename);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterOpenRecover(String strFilename);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterClose();

		// Layout
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterConvertLayout", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 ConvertLayout(
							String strFilename,
							ref structParams param,
							Int32 nIdx,
							Int32 nLayoutCount
						);
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterDetectSizeFromDrawing", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 DetectSizeFromDrawing(
														ref structParams param,
														Int32 nIdx,
														ref dd2rasterAutoSizeDetectInfo asdInfo
													);
		//callback routines registration
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterSetErrorCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 SetErrorCallback(ErrorDelegate e);
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterSetPhaseCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 SetPhaseCallback(PhaseDelegate e);
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterSetProgressCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 SetProgressCallback(ProgressDelegate e);
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterSetAbortCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		private static extern Int32 SetAbortCallback(AbortDelegate e);

		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetPassword(String password);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetFontsPath(String fontsPath);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetDefaultFont(String fontName);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetXrefPath(String xrefPath);
		/// <summary>
		/// The array goes out as a block of ANSI string pointers. For an [In] array the marshaller
		/// sizes it from the managed array, and count is passed as given, so keep it equal to
		/// passwords.Length.
		/// </summary>
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSet2004Passwords([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex = 1)] String[] passwords, Int32 count);

		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetImageInfo(ref dd2rasterImageInfo imageInfo);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetDefaultImageInfo(ref dd2rasterImageInfo imageInfo);

		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetStamp(
												ref dd2rasterStamp stampInfo
											);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetDefaultStamp(
												ref dd2rasterStamp stampInfo
											);
		/// <summary>
		/// The layout struct is passed by reference and filled for index nIdx using the requested
		/// calculation mode.
		/// </summary>
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterGetLayoutInfo(ref dd2rasterLayoutInfo layoutInfo, Int32 nIdx, dd2rasterEnumLayoutCalculation calcMode);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterGetLayoutCount();

		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterGetLayerCount();
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterGetLayerInfo(ref dd2rasterLayerInfo layerInfo, Int32 nIdx);

		// PreConversion
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterSetDefaultPreconversionPrams", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 SetDefaultPreconversionPrams(ref structPreconversionParams param);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetDefaultFontTTF(
													String strFont
												);
		[DllImport(DD2RASTER_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 dd2rasterSetFontSubstitutionTable(
														String path
													);
		/// <summary>
		/// Exposed both directly and through dd2rasterApplyPreconversion, which takes the wrapper
		/// class.
		/// </summary>
		[DllImport(DD2RASTER_LIB, EntryPoint = "dd2rasterApplyPreconversion", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, PreserveSig = true)]
		public static extern Int32 ApplyPreconversion(ref structPreconversionParams param);

		// The registered callbacks are kept here so that the delegates passed
		// to the unmanaged library are not collected while it still uses them.
		private static ErrorDelegate errorHandler;
		private static PhaseDelegate phaseHandler;
		private static AbortDelegate abortHandler;
		private static ProgressDelegate progressHandler;

		/// <summary>
		/// Synchronized on a static accessor locks on the type object, so concurrent add and remove
		/// calls serialize. These accessors combine handlers into the same static fields that the
		/// Set methods overwrite.
		/// </summary>
		private static event ErrorDelegate errorCallback
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				errorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				errorHandler -= value;
			}
		}
		private static event PhaseDelegate phaseCallback
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				phaseHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				phaseHandler -= value;
			}
		}

		private static event AbortDelegate abortCallback
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				abortHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				abortHandler -= value;
			}
		}

		private static event ProgressDelegate progressCallback
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				progressHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				progressHandler -= value;
			}
		}

		/// <summary>
		/// Passing the field by reference means the marshaller's copy-back updates the caller's own
		/// params object. A null param throws before the native call.
		/// </summary>
		public static Int32 dd2rasterConvert(String InputFileName, String OutputFileName,
												dd2rasterParams param)
		{
			return Convert(InputFileName, OutputFileName, ref param.Parameters);
		}

		/// <summary>
		/// Call this before SetColorToWidthMapping, because the copy-back overwrites the private
		/// map fields with whatever the native side leaves there.
		/// </summary>
		public static Int32 dd2rasterSetDefaultParams(ref dd2rasterParams p)
		{
			return SetDefaultParams(ref p.Parameters);
		}

		/// <summary>
		/// Drops the four stored delegates, ending the references that kept them reachable, and
		/// only then calls the native shutdown.
		/// </summary>
		public static Int32 dd2rasterTerminate()
		{
			errorHandler = null;
			phaseHandler = null;
			abortHandler = null;
			progressHandler = null;

			return Terminate();
		}

		/// <summary>
		/// Index and count are passed through unchanged, with the same copy-back into param as
		/// dd2rasterConvert.
		/// </summary>
		public static Int32 dd2rasterConvertLayout(
								String strFilename,
								dd2rasterParams param,
								Int32 nIdx,
								Int32 nLayoutCount
						)
		{
			return ConvertLayout(strFilename, ref param.Parameters, nIdx, nLayoutCount);
		}

		/// <summary>
		/// The native side may update both param.Parameters (through copy-back) and asdInfo
		/// (through the pinned struct).
		/// </summary>
		public static Int32 dd2rasterDetectSizeFromDrawing(
								ref dd2rasterParams param,
								Int32 nIdx,
								ref dd2rasterAutoSizeDetectInfo asdInfo
						)
		{
			return DetectSizeFromDrawing(ref param.Parameters, nIdx, ref asdInfo);
		}

		/// <summary>
		/// The delegate is stored in a static field before it is registered, so the collector
		/// cannot reclaim it while native code holds its pointer. A new call replaces and drops the
		/// previous one.
		/// </summary>
		public static Int32 dd2rasterSetErrorCallback(ErrorDelegate e)
		{
			errorHandler = e;
			return SetErrorCallback(errorHandler);
		}

		public static Int32 dd2rasterSetPhaseCallback(PhaseDelegate e)
		{
			phaseHandler = e;
			return SetPhaseCallback(phaseHandler);
		}

		public static Int32 dd2rasterSetProgressCallback(ProgressDelegate e)
		{
			progressHandler = e;
			return SetProgressCallback(progressHandler);
		}

		public static Int32 dd2rasterSetAbortCallback(AbortDelegate e)
		{
			abortHandler = e;
			return SetAbortCallback(abortHandler);
		}

		#region PreConversion
		/// <summary>
		/// Fills the preconversion struct from native defaults by reference, so its private map
		/// fields are overwritten as well.
		/// </summary>
		public static Int32 dd2rasterSetDefaultPreconversionPrams(ref dd2rasterPreconversionParams param)
		{
			return SetDefaultPreconversionPrams(ref param.Parameters);
		}

		public static Int32 dd2rasterApplyPreconversion(dd2rasterPreconversionParams param)
		{
			return ApplyPreconversion(ref param.Parameters);
		}
		#endregion

	}



	//////////////////////////////////////////////////////////////////////////////
	//
	//	Enumerations
	//	------------
	//

	public enum dd2rasterEnumError
	{
		/// <summary>
		/// Values are explicit because they cross the boundary as raw integers; they form groups
		/// starting at -1, 1, 101 and 2000.
		/// </summary>
		dd2raster_Internal = -1,
		dd2raster_UnableToOpenInputFile = 1,
		dd2raster_UnableToOpenFontFile = 2,
		dd2raster_UnableToOpenXrefFile = 3,

		dd2raster_InitFailed = 101,
		dd2raster_ConversionFailed = 102,
		dd2raster_Abort = 103,
		dd2raster_UnableToWriteToOutput = 104,
		dd2raster_OutOfMemory = 105,
		dd2raster_CreateOutputFolder = 106,
		dd2raster_UnknownExporter = 107,
		dd2raster_UnableToLoadExporterFile = 108,
		dd2raster_DuringSaveFile = 109,
		dd2raster_InvalidParameter = 110,
		dd2raster_UnableToLoadCtbFile = 111,
		dd2raster_ProtectedTTF = 112,
		dd2raster_FailResultTTF = 113,

		dd2raster_FileAc2004IsEncrypted = 2000,
		dd2raster_WrongPasswordForFileAc2004 = 2001,
		dd2raster_EmptyLayout = 2002,
		dd2raster_ErrorRecoveryFile = 2003,
		dd2raster_SvgExportUnicodeChar = 2004,
		dd2raster_FontSubstituted = 2005,
		dd2raster_DefaultFontUsed = 2006
	};

	public enum dd2rasterEnumPhase
	{
		/// <summary>
		/// Implicit values 0 to 3, in declaration order.
		/// </summary>
		dd2raster_Loading,
		dd2raster_Vectorization,
		dd2raster_Rasterization,
		dd2raster_DirectVectorization
	};

	public enum dd2rasterEnumOutputFormat
	{
		/// <summary>
		/// Explicit values leave a gap from 5 to 9 between the raster and vector groups.
		/// </summary>
		dd2raster_Unknown = -1,
		dd2raster_Tiff = 0,
		dd2raster_Jpeg = 1,
		dd2raster_Png = 2,
		dd2raster_Dib = 3,
		dd2raster_Gif = 4,
		dd2raster_Pdf = 10,
		dd2raster_Eps = 11,
		dd2raster_Hpgl = 12,
		dd2raster_Emf = 13,
		dd2raster_Wmf = 14,
		dd2raster_Svg = 15,
		dd2raster_Dwf = 16,
		dd2raster_Dwg = 17,
		dd2raster_Dxf = 18,
		dd2raster_Swf = 19,
		dd2raster_Aiu = 20,
		dd2raster_SvgView = 21,
		dd2raster_Ai = 22
	};

	public enum dd2rasterEnumVersion
	{
		/// <summary>
		/// Members share numbers (DxfDwg_NoChanges and Emf_EmfPlusDual are both 0), so equality
		/// cannot tell them apart and ToString may return either name.
		/// </summary>
		dd2raster_Dwf_v55 = 55,
		dd2raster_Dwf_v42 = 42,
		dd2raster_Dwf_v60 = 60,

		dd2raster_DxfDwg_NoChanges = 0,
		dd2raster_DxfDwg_AC12 = 1,
		dd2raster_DxfDwg_AC13 = 2,
		dd2raster_DxfDwg_AC14 = 3,
		dd2raster_DxfDwg_AC15 = 4,
		dd2raster_DxfDwg_AC18 = 5,

		dd2raster_Emf_EmfPlusDual = 0,
		dd2raster_Emf_EmfPlusOnly = 1,
		dd2raster_Emf_EmfOnly = 2,
	};

	public enum dd2rasterEnumColorToWidthMappingMode
	{
		dd2raster_AllLine0Width,
		dd2raster_UseMap,
		dd2raster_ProcessEntityLineWeight,
		dd2raster_UseACADPlotstyleFile
	};

	public enum dd2rasterEnumStampPosition
	{
		/// <summary>
		/// Explicit 0, then the rest count up to Center = 4.
		/// </summary>
		dd2raster_TopLeft = 0,
		dd2raster_TopRight,
		dd2raster_BottomLeft,
		dd2raster_BottomRight,
		dd2raster_Center,
	};

	public enum dd2rasterEnumStampRotation
	{
		dd2raster_0,
		dd2raster_90_Left,
		dd2raster_90_Right,
		dd2raster_180
	};

	public enum dd2rasterEnumStampType
	{
		dd2raster_Text,
		dd2raster_DxfDwg,
		dd2raster_Image
	};

	public enum dd2rasterEnumStampMode
	{
		dd2raster_None = 0,
		dd2raster_Stamp,
		dd2raster_Watermark
	};

	public enum dd2rasterEnumLayoutType
	{
		dd2raster_ModelSpace,
		dd2raster_PaperSpace
	};

	public enum dd2rasterEnumLayoutCalculation
	{
		dd2raster_None,
		dd2raster_Extents,
		dd2raster_LastSaved
	};

	[Flags]
	public enum dd2rasterEnumMultiPageMode
	{
		/// <summary>
		/// Powers of two, so each flag occupies its own bit.
		/// </summary>
		dd2raster_First = 1,
		dd2raster_Next = 2,
		dd2raster_Last = 4
	};

	public enum dd2rasterEnumOutputPaperSize
	{
		/// <summary>
		/// Two negative values come first, then IsoA0 restarts at 0 and each later member adds one:
		/// IsoA4 is 4 and DinC4 is 27. Inserting a member shifts every later value the native side
		/// receives.
		/// </summary>
		dd2raster_FromInputFile = -2,
		dd2raster_Custom = -1,
		dd2raster_IsoA0,
		dd2raster_IsoA1,
		dd2raster_IsoA2,
		dd2raster_IsoA3,
		dd2raster_IsoA4,
		dd2raster_IsoA5,
		dd2raster_IsoB2,
		dd2raster_IsoB3,
		dd2raster_IsoB4,
		dd2raster_IsoB5,
		dd2raster_IsoB6,
		dd2raster_Letter,
		dd2raster_Legal,
		dd2raster_Executive,
		dd2raster_AnsiA,
		dd2raster_AnsiB,
		dd2raster_AnsiC,
		dd2raster_AnsiD,
		dd2raster_ArchA,
		dd2raster_ArchB,
		dd2raster_ArchC,
		dd2raster_ArchD,
		dd2raster_JisB2,
		dd2raster_JisB3,
		dd2raster_JisB4,
		dd2raster_DinC2,
		dd2raster_DinC3,
		dd2raster_DinC4
	};

	public enum dd2rasterEnumUnits
	{
		dd2raster_Mm,
		dd2raster_Point,
		dd2raster_Drawing
	};

	public enum dd2rasterEnumInfo
	{
		/// <summary>
		/// ImageSize follows as 1001.
		/// </summary>
		dd2raster_ImageTypeAndName = 1000,
		dd2raster_ImageSize
	};

	public enum dd2rasterEnumSvgRasterImageType
	{
		dd2raster_Png,
		dd2raster_Jpeg
	};

	public enum dd2rasterEnumZoomMode
	{
		dd2raster_ZoomExtents,
		dd2raster_ZoomLimits,
		dd2raster_LastSaved,
		dd2raster_Window
	};

	public enum dd2rasterEnumOutputSize
	{
		dd2raster_UserSelect,
		dd2raster_AutomaticPaperSizeDetection
	}

	public enum dd2rasterEnumColorDepth
	{
		/// <summary>
		/// Each value equals its bits per pixel.
		/// </summary>
		dd2raster_1Bpp = 1,
		dd2raster_4Bpp = 4,
		dd2raster_8Bpp = 8,
		dd2raster_16Bpp = 16,
		dd2raster_24Bpp = 24,
		dd2raster_32Bpp = 32
	} ;

	public enum dd2rasterEnumCompression
	{
		/// <summary>
		/// The TIFF members use the TIFF Compression tag codes; the DWF and PDF members reuse 0 to
		/// 2, so they overlap the TIFF values 1 and 2.
		/// </summary>
		dd2raster_Tiff_None = 1,
		dd2raster_Tiff_CCITTRLE = 2,
		dd2raster_Tiff_CCITTFAX3 = 3,
		dd2raster_Tiff_CCITTFAX4 = 4,
		dd2raster_Tiff_LZW = 5,
		dd2raster_Tiff_JPEG = 7,
		dd2raster_Tiff_PACKBITS = 32773,

		dd2raster_Dwf_Ascii = 0,
		dd2raster_Dwf_BinaryCompressed = 1,
		dd2raster_Dwf_Binary = 2,

		dd2raster_Pdf_Ascii = 0,
		dd2raster_Pdf_Compressed = 1,
	};

	public enum dd2rasterEnumLayoutConversionMode
	{
		/// <summary>
		/// Each format restarts at 0, so the names overlap in value in the same way as
		/// dd2rasterEnumVersion.
		/// </summary>
		dd2raster_Pdf_Default = 0,
		dd2raster_Pdf_PackLayouts,
		dd2raster_Pdf_PackAll,

		dd2raster_Dwf_MultiFile = 0,
		dd2raster_Dwf_SingleFile,

		dd2raster_Tiff_MultiFile = 0,
		dd2raster_Tiif_SingleFile,
	};

	public enum dd2rasterEnumColorMode
	{
		/// <summary>
		/// Also the type of m_enumAiColorMode in structParams.
		/// </summary>
		dd2raster_RGB = 0,
		dd2raster_Grayscale = 1,
		dd2raster_BitLevel,
		dd2raster_CMYK
	};

	public enum dd2rasterEnumRotation
	{
		/// <summary>
		/// Values 0 to 3 in quarter-turn steps.
		/// </summary>
		dd2raster_0,
		dd2raster_90,
		dd2raster_180,
		dd2raster_270
	};

	public enum dd2rasterEnumSizeUnits
	{
		/// <summary>
		/// Implicit values 0 to 3, read with m_enumUnits alongside the width and height fields of
		/// structParams.
		/// </summary>
		dd2raster_Pixel,
		dd2raster_Mm,
		dd2raster_Cm,
		dd2raster_Inch
	};

	public enum dd2rasterEnumLineCaps
	{
		dd2raster_Square,
		dd2raster_Rounded
	};

	public enum dd2rasterEnumAiVersion
	{
		dd2raster_AI7 = 0,
		dd2raster_AI8
	};

}
