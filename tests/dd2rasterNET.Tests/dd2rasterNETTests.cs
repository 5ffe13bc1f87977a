/*
 * Tests each job of dd2rasterNET by writing small DXF drawings and calling the library. Each test
 * checks the return codes, the layout and layer data reported, the callbacks raised, and the
 * header of the binary PPM file written. xUnit builds a new instance per test, so each constructor
 * starts the library and records error ids into m_errors, and Dispose terminates it and deletes
 * that test's folder. Because the library holds one process-wide state, tests run one after
 * another. Failures are checked by comparing the result code with a dd2rasterEnumError value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

// The native library keeps one state for the process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dd2raster
{
	//////////////////////////////////////////////////////////////////////////////
	//
	//	dd2rasterNETTests
	//	------------------
	//	(Class)
	//
	//	One test for each job of the library, through dd2rasterNET into the stand-in of the native
	//	library, then the error paths the jobs rest on. Each test starts the library, writes its
	//	drawings into a folder of its own, and stops the library afterwards.
	//
	public class dd2rasterNETTests : IDisposable
	{
		// Pairs of an ASCII DXF, a group code and its value on one line, split at '|' when written.
		private const String DRAWING = """
			0|SECTION
			2|HEADER
			9|$LIMMAX
			10|420
			20|297
			9|$EXTMIN
			10|10
			20|20
			9|$EXTMAX
			10|110
			20|70
			0|ENDSEC
			0|SECTION
			2|TABLES
			0|TABLE
			2|LAYER
			0|LAYER
			2|0
			70|0
			0|LAYER
			2|WALLS
			70|5
			62|1
			0|LAYER
			2|NOTES
			62|-3
			290|0
			0|ENDTAB
			0|ENDSEC
			0|SECTION
			2|ENTITIES
			0|LINE
			10|-50
			20|0
			11|150
			21|100
			0|ENDSEC

			""";
		/// <summary>
		/// Appended to DRAWING only on request: a Model layout and Layout1, whose saved extents 254
		/// x 127 (codes 15, 25) and paper width 297 (code 44) the layout test reads back with
		/// dd2raster_LastSaved.
		/// </summary>
		private const String LAYOUTS = """
			0|SECTION
			2|OBJECTS
			0|LAYOUT
			1|Model
			0|LAYOUT
			1|Layout1
			15|254
			25|127
			44|297
			45|210
			0|ENDSEC

			""";

		/// <summary>
		/// Created per test instance, so every test writes into its own folder; the output always
		/// goes to output.ppm inside it.
		/// </summary>
		private readonly String m_strFolder = Directory.CreateTempSubdirectory("dd2raster").FullName;
		private readonly String m_strOutput;
		/// <summary>
		/// Filled by the error callback set in the constructor, so it starts empty for each test.
		/// </summary>
		private readonly List<dd2rasterEnumError> m_errors = new List<dd2rasterEnumError>();

		public dd2rasterNETTests()
		{
			m_strOutput = Path.Combine(m_strFolder, "output.ppm");
			// Init must succeed here, since every test assumes a started library; Dispose undoes
			// it.
			Assert.Equal(0, dd2rasterNET.dd2rasterInit(null, 1));
			dd2rasterNET.dd2rasterSetErrorCallback((errId, errText1, errText2, errText3) => m_errors.Add(errId));
		}

		public void Dispose()
		{
			dd2rasterNET.dd2rasterTerminate();
			Directory.Delete(m_strFolder, true);
		}

		/// <summary>
		/// Turns the pair text into DXF lines. Carriage returns are dropped, so a raw string with
		/// Windows line ends gives the same file. Each '|' becomes a newline, so "10|420" plus its
		/// line end turns into two lines, "10" and "420".
		/// </summary>
		private String Write(String name, String pairs)
		{
			String path = Path.Combine(m_strFolder, name);
			File.WriteAllText(path, pairs.Replace("\r", "").Replace('|', '\n'));
			return path;
		}

		private String Drawing(bool withLayouts = true)
		{
			// Every drawing is written to drawing.dxf and ends with the EOF pair; leaving out
			// LAYOUTS gives a drawing with no OBJECTS section.
			return Write("drawing.dxf", DRAWING + (withLayouts ? LAYOUTS : "") + "0|EOF\n");
		}

		private static dd2rasterParams DefaultParams()
		{
			dd2rasterParams p = new dd2rasterParams();
			// The defaults call is asserted too, so a test using this helper fails here if the
			// struct is rejected.
			Assert.Equal(0, dd2rasterNET.dd2rasterSetDefaultParams(ref p));
			return p;
		}

		private String OutputHeader()
		{
			// Latin-1 maps each byte to one char, so string lengths equal byte counts even with
			// pixel data after the text. The header ends after the maxval line "\n255\n", five
			// chars; if that is missing, IndexOf gives -1 and only the first four chars come back.
			String text = File.ReadAllText(m_strOutput, Encoding.Latin1);
			return text.Substring(0, text.IndexOf("\n255\n") + 5);
		}

		private static void Fails(dd2rasterEnumError error, Int32 result)
		{
			// Library results are plain Int32, so the expected enum is cast for the comparison.
			Assert.Equal((Int32)error, result);
		}

		[Fact]
		public void Terminate_StopsTheLibraryAndDropsTheCallbacks()
		{
			String drawing = Drawing();
			// After terminate, open and convert fail with dd2raster_InitFailed and raise no error
			// callback, as m_errors stays empty. A missing ini file also makes Init fail. A later
			// Init without a file brings the library back, and Dispose terminates it again.
			Assert.Equal(0, dd2rasterNET.dd2rasterTerminate());

			Fails(dd2rasterEnumError.dd2raster_InitFailed, dd2rasterNET.dd2rasterOpen(drawing));
			Fails(dd2rasterEnumError.dd2raster_InitFailed, dd2rasterNET.dd2rasterConvert(drawing, m_strOutput, DefaultParams()));
			Assert.Empty(m_errors);
			Fails(dd2rasterEnumError.dd2raster_InitFailed, dd2rasterNET.dd2rasterInit(Path.Combine(m_strFolder, "missing.ini"), 1));

			Assert.Equal(0, dd2rasterNET.dd2rasterInit(null, 1));
			Assert.Equal(0, dd2rasterNET.dd2rasterOpen(drawing));
		}

		[Fact]
		public void SetDefaultParams_FillsTheDefaultsOnlyForTheStructOfItsSize()
		{
			dd2rasterParams p = DefaultParams();
			Assert.True(p.Parameters.m_nWidth > 0 && p.Parameters.m_nHeight > 0 && p.Parameters.m_fDpiResolution > 0);
			Assert.Equal(dd2rasterEnumColorDepth.dd2raster_24Bpp, p.Parameters.m_enumColorDepth);
			Assert.Equal(255, p.Parameters.m_colorBackground.g);

			// Shrinking the declared size by 8 bytes makes both the defaults call and a conversion
			// reject the struct, so m_nStructSize must match what the library expects.
			p.Parameters.m_nStructSize -= 8;
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterSetDefaultParams(ref p));
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, p));
		}

		[Fact]
		public void Convert_WritesTheFirstLayoutAtTheGivenSize()
		{
			dd2rasterParams p = DefaultParams();
			p.Parameters.m_nWidth = 40;
			p.Parameters.m_nHeight = 30;

			Assert.Equal(0, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, p));
			Assert.StartsWith("P6\n# layout Model\n", OutputHeader());
			Assert.EndsWith("\n40 30\n255\n", OutputHeader());
			// At 24 bits per pixel the body holds 40 * 30 * 3 = 3600 bytes after the header, and
			// the first layout of the drawing is Model.
			Assert.Equal(OutputHeader().Length + 40 * 30 * 3, new FileInfo(m_strOutput).Length);
		}

		[Fact]
		public void Convert_TurnsUnitsIntoPixelsAndSwapsTheSidesWhenRotated()
		{
			dd2rasterParams p = DefaultParams();
			p.Parameters.m_enumUnits = dd2rasterEnumSizeUnits.dd2raster_Cm;
			// At 254 dpi one centimetre is 100 pixels, so 3 x 2 cm becomes 300 x 200. The 90
			// degree rotation swaps the sides to 200 x 300. A zero height is then rejected.
			p.Parameters.m_fDpiResolution = 254;
			p.Parameters.m_nWidth = 3;
			p.Parameters.m_nHeight = 2;
			p.Parameters.m_enumRotation = dd2rasterEnumRotation.dd2raster_90;

			Assert.Equal(0, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, p));
			Assert.EndsWith("\n200 300\n255\n", OutputHeader());

			p.Parameters.m_nHeight = 0;
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, p));
		}

		[Fact]
		public void ColorToWidthMapping_ReachesTheConversionUntilReleased()
		{
			dd2rasterParams p = DefaultParams();
			p.Parameters.SetColorToWidthMapping(new[] { new dd2rasterColorToWidthMap(1, 0.5, "CONTINUOUS"), new dd2rasterColorToWidthMap(5, 0.25, "DASHED") });
			Assert.Equal(0, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, p));
			// Each mapping is expected as one header line of colour, linetype and width, in the
			// order given. A negative width is rejected. After Dispose the same params convert
			// again without any map line.
			Assert.Contains("\n# map 1 CONTINUOUS 0.5\n# map 5 DASHED 0.25\n", OutputHeader());

			p.Parameters.SetColorToWidthMapping(new[] { new dd2rasterColorToWidthMap(1, -1, "CONTINUOUS") });
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, p));

			p.Dispose();
			Assert.Equal(0, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, p));
			Assert.DoesNotContain("# map", OutputHeader());
		}

		[Fact]
		public void OpenedDrawing_ReportsItsLayoutsWithSavedOrComputedExtents()
		{
			// The only entity is a line from (-50, 0) to (150, 100), so computed model extents
			// start at (-50, 0) and measure 200 x 100. Layout1 instead reports the values saved in
			// LAYOUTS.
			Assert.Equal(0, dd2rasterNET.dd2rasterOpen(Drawing()));
			Assert.Equal(2, dd2rasterNET.dd2rasterGetLayoutCount());

			dd2rasterLayoutInfo info = new dd2rasterLayoutInfo();
			Assert.Equal(0, dd2rasterNET.dd2rasterGetLayoutInfo(ref info, 1, dd2rasterEnumLayoutCalculation.dd2raster_LastSaved));
			Assert.Equal("Layout1", info.m_strName);
			Assert.Equal(dd2rasterEnumLayoutType.dd2raster_PaperSpace, info.m_enumType);
			Assert.Equal(297, info.m_fPaperWidth);
			Assert.Equal(new[] { 254.0, 127.0 }, new[] { info.m_fExtentsWidth, info.m_fExtentsHeight });

			Assert.Equal(0, dd2rasterNET.dd2rasterGetLayoutInfo(ref info, 0, dd2rasterEnumLayoutCalculation.dd2raster_Extents));
			Assert.Equal(dd2rasterEnumLayoutType.dd2raster_ModelSpace, info.m_enumType);
			Assert.Equal(new[] { -50.0, 0.0 }, info.m_lpfWindowMin);
			Assert.Equal(new[] { 200.0, 100.0 }, new[] { info.m_fExtentsWidth, info.m_fExtentsHeight });

			// With two layouts, index 2 is out of range; after Close the count drops to 0.
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterGetLayoutInfo(ref info, 2, dd2rasterEnumLayoutCalculation.dd2raster_None));
			Assert.Equal(0, dd2rasterNET.dd2rasterClose());
			Assert.Equal(0, dd2rasterNET.dd2rasterGetLayoutCount());
		}

		[Fact]
		public void OpenedDrawing_ReportsItsLayers()
		{
			Assert.Equal(0, dd2rasterNET.dd2rasterOpen(Drawing()));
			// Layer flags follow DXF: code 70 value 5 sets the frozen (1) and locked (4) bits of
			// WALLS, colour -3 turns NOTES off, and code 290 value 0 makes it not plottable.
			Assert.Equal(3, dd2rasterNET.dd2rasterGetLayerCount());

			dd2rasterLayerInfo layer = new dd2rasterLayerInfo();
			Assert.Equal(0, dd2rasterNET.dd2rasterGetLayerInfo(ref layer, 1));
			Assert.Equal(("WALLS", 1, 1, 0, 1), (layer.m_strName, layer.m_isFrozen, layer.m_isLocked, layer.m_isOff, layer.m_isPlottable));
			Assert.Equal(0, dd2rasterNET.dd2rasterGetLayerInfo(ref layer, 2));
			Assert.Equal(("NOTES", 0, 0, 1, 0), (layer.m_strName, layer.m_isFrozen, layer.m_isLocked, layer.m_isOff, layer.m_isPlottable));
		}

		[Fact]
		public void ConvertLayout_WritesTheChosenLayoutOfTheOpenDrawing()
		{
			dd2rasterParams p = DefaultParams();
			// Without an open drawing a layout index gives dd2raster_EmptyLayout, as does index 2
			// once the two-layout drawing is open.
			Fails(dd2rasterEnumError.dd2raster_EmptyLayout, dd2rasterNET.dd2rasterConvertLayout(m_strOutput, p, 0, 1));

			Assert.Equal(0, dd2rasterNET.dd2rasterOpen(Drawing()));
			Assert.Equal(0, dd2rasterNET.dd2rasterConvertLayout(m_strOutput, p, 1, 1));
			Assert.Contains("\n# layout Layout1\n", OutputHeader());
			Fails(dd2rasterEnumError.dd2raster_EmptyLayout, dd2rasterNET.dd2rasterConvertLayout(m_strOutput, p, 2, 1));
		}

		[Fact]
		public void DetectSizeFromDrawing_TakesTheHeaderExtentsInTheChosenUnits()
		{
			// Drawing(false) leaves out the layouts, so the size comes from the header extents
			// (10, 20) to (110, 70). That gives 100 x 50 in millimetres, and at 254 dpi, ten
			// pixels per millimetre, 1000 x 500 pixels.
			Assert.Equal(0, dd2rasterNET.dd2rasterOpen(Drawing(false)));
			dd2rasterParams p = DefaultParams();
			dd2rasterAutoSizeDetectInfo info = new dd2rasterAutoSizeDetectInfo();

			p.Parameters.m_enumUnits = dd2rasterEnumSizeUnits.dd2raster_Mm;
			Assert.Equal(0, dd2rasterNET.dd2rasterDetectSizeFromDrawing(ref p, 0, ref info));
			Assert.Equal((100, 50), (p.Parameters.m_nWidth, p.Parameters.m_nHeight));

			p.Parameters.m_enumUnits = dd2rasterEnumSizeUnits.dd2raster_Pixel;
			p.Parameters.m_fDpiResolution = 254;
			Assert.Equal(0, dd2rasterNET.dd2rasterDetectSizeFromDrawing(ref p, 0, ref info));
			Assert.Equal((1000, 500), (p.Parameters.m_nWidth, p.Parameters.m_nHeight));
		}

		[Fact]
		public void Callbacks_FollowTheConversionAndAbortStopsIt()
		{
			List<dd2rasterEnumPhase> phases = new List<dd2rasterEnumPhase>();
			List<short> progress = new List<short>();
			dd2rasterNET.dd2rasterSetPhaseCallback(phaseId => phases.Add(phaseId));
			dd2rasterNET.dd2rasterSetProgressCallback(value => progress.Add(value));
			// An abort callback returning 0 lets the conversion pass through loading,
			// vectorization and rasterization, with progress from 0 to 100.
			dd2rasterNET.dd2rasterSetAbortCallback(() => 0);

			Assert.Equal(0, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, DefaultParams()));
			Assert.Equal(new[] { dd2rasterEnumPhase.dd2raster_Loading, dd2rasterEnumPhase.dd2raster_Vectorization, dd2rasterEnumPhase.dd2raster_Rasterization }, phases);
			Assert.Equal((0, 100), (progress[0], progress[^1]));
			Assert.Equal(0, dd2rasterNET.dd2rasterIsAbort());

			// Returning 1 once more than 15 progress values have arrived stops the conversion. It
			// returns dd2raster_Abort, leaves no output file, keeps dd2rasterIsAbort at 1 and
			// reports the abort once through the error callback.
			dd2rasterNET.dd2rasterSetAbortCallback(() => progress.Count > 15 ? 1 : 0);
			Fails(dd2rasterEnumError.dd2raster_Abort, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, DefaultParams()));
			Assert.False(File.Exists(m_strOutput));
			Assert.Equal(1, dd2rasterNET.dd2rasterIsAbort());
			Assert.Equal(new[] { dd2rasterEnumError.dd2raster_Abort }, m_errors);
		}

		[Fact]
		public void Passwords_AreKeptUnlessEmpty()
		{
			Assert.Equal(0, dd2rasterNET.dd2rasterSetPassword("secret"));
			// An empty password and a null entry in the two-password list are both rejected.
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterSetPassword(""));
			Assert.Equal(0, dd2rasterNET.dd2rasterSet2004Passwords(new[] { "first", "second" }, 2));
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterSet2004Passwords(new[] { "first", null }, 2));
		}

		[Fact]
		public void FontsAndXrefs_NeedTheirFoldersAndFiles()
		{
			String missing = Path.Combine(m_strFolder, "missing");
			Assert.Equal(0, dd2rasterNET.dd2rasterSetFontsPath(m_strFolder));
			// Folder paths must exist and the substitution table must be a readable file; a
			// missing path gives the font or xref error code.
			Fails(dd2rasterEnumError.dd2raster_UnableToOpenFontFile, dd2rasterNET.dd2rasterSetFontsPath(missing));
			Assert.Equal(0, dd2rasterNET.dd2rasterSetXrefPath(m_strFolder));
			Fails(dd2rasterEnumError.dd2raster_UnableToOpenXrefFile, dd2rasterNET.dd2rasterSetXrefPath(missing));
			Assert.Equal(0, dd2rasterNET.dd2rasterSetFontSubstitutionTable(Write("fonts.txt", "txt|simplex")));
			Fails(dd2rasterEnumError.dd2raster_UnableToOpenFontFile, dd2rasterNET.dd2rasterSetFontSubstitutionTable(missing));
			Assert.Equal(0, dd2rasterNET.dd2rasterSetDefaultFont("simplex"));
			Assert.Equal(0, dd2rasterNET.dd2rasterSetDefaultFontTTF("Arial"));
			Assert.Equal(0, dd2rasterNET.dd2rasterSetRecalculateTextWidth(1));
		}

		[Fact]
		public void ImageInfo_IsWrittenIntoTheOutput()
		{
			dd2rasterImageInfo info = new dd2rasterImageInfo();
			Assert.Equal(0, dd2rasterNET.dd2rasterSetDefaultImageInfo(ref info));
			Assert.Equal("", info.m_strTitle);

			info.m_strTitle = "Plan";
			info.m_strCopyright = "Office";
			Assert.Equal(0, dd2rasterNET.dd2rasterSetImageInfo(ref info));
			Assert.Equal(0, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, DefaultParams()));
			Assert.Contains("\n# title Plan\n# copyright Office\n", OutputHeader());
		}

		[Fact]
		public void Stamp_OfTextIsWrittenAndOfAFileNeedsTheFile()
		{
			dd2rasterStamp stamp = new dd2rasterStamp();
			Assert.Equal(0, dd2rasterNET.dd2rasterSetDefaultStamp(ref stamp));
			// The default stamp is off, at scale 1.0.
			Assert.Equal((dd2rasterEnumStampMode.dd2raster_None, 1.0), (stamp.m_enumStampMode, stamp.m_fScale));

			stamp.m_enumStampMode = dd2rasterEnumStampMode.dd2raster_Watermark;
			stamp.m_strText = "DRAFT";
			Assert.Equal(0, dd2rasterNET.dd2rasterSetStamp(ref stamp));
			Assert.Equal(0, dd2rasterNET.dd2rasterConvert(Drawing(), m_strOutput, DefaultParams()));
			Assert.Contains("\n# stamp DRAFT\n", OutputHeader());

			// An image stamp checks its file when set, so a missing file fails in
			// dd2rasterSetStamp itself.
			stamp.m_enumStampType = dd2rasterEnumStampType.dd2raster_Image;
			stamp.m_strImageFile = Path.Combine(m_strFolder, "missing.png");
			Fails(dd2rasterEnumError.dd2raster_UnableToOpenInputFile, dd2rasterNET.dd2rasterSetStamp(ref stamp));
		}

		[Fact]
		public void Preconversion_SetsLayerVisibilityAndHidesNonPrintableLayers()
		{
			dd2rasterPreconversionParams pre = new dd2rasterPreconversionParams();
			pre.Parameters.m_nHideNoPrintableLayers = 1;
			Assert.Equal(0, dd2rasterNET.dd2rasterSetDefaultPreconversionPrams(ref pre));
			// Preconversion needs an open drawing, so applying it before Open is rejected.
			Fails(dd2rasterEnumError.dd2raster_InvalidParameter, dd2rasterNET.dd2rasterApplyPreconversion(pre));

			Assert.Equal(0, dd2rasterNET.dd2rasterOpen(Drawing()));
			// Names match regardless of case, as "walls" turns WALLS off; NOTES is switched on.
			pre.SetLayerVisibilityMap(new[] { new dd2rasterLayerVisibilityMap("walls", 0), new dd2rasterLayerVisibilityMap("NOTES", 1) });
			Assert.Equal(0, dd2rasterNET.dd2rasterApplyPreconversion(pre));
			dd2rasterLayerInfo layer = new dd2rasterLayerInfo();
			dd2rasterNET.dd2rasterGetLayerInfo(ref layer, 1);
			Assert.Equal(1, layer.m_isOff);
			dd2rasterNET.dd2rasterGetLayerInfo(ref layer, 2);
			Assert.Equal(0, layer.m_isOff);

			// The visibility map alone left NOTES on; with the flag set again, NOTES, which is not
			// plottable, is turned off while layer 0 stays on.
			pre.Parameters.m_nHideNoPrintableLayers = 1;
			Assert.Equal(0, dd2rasterNET.dd2rasterApplyPreconversion(pre));
			dd2rasterNET.dd2rasterGetLayerInfo(ref layer, 2);
			Assert.Equal(1, layer.m_isOff);
			dd2rasterNET.dd2rasterGetLayerInfo(ref layer, 0);
			Assert.Equal(0, layer.m_isOff);
			pre.Dispose();
		}

		[Fact]
		public void Drawing_ThatIsMissingOrMalformedFailsUnlessRecovered()
		{
			String missing = Path.Combine(m_strFolder, "missing.dxf");
			Fails(dd2rasterEnumError.dd2raster_UnableToOpenInputFile, dd2rasterNET.dd2rasterOpen(missing));
			Fails(dd2rasterEnumError.dd2raster_UnableToOpenInputFile, dd2rasterNET.dd2rasterConvert(missing, m_strOutput, DefaultParams()));

			// The pair "layer|NOTES" puts a non-numeric group code after the WALLS entry.
			String malformed = Write("malformed.dxf", "0|SECTION|2|TABLES|0|LAYER|2|WALLS|layer|NOTES|");
			// A plain open fails and leaves no layers loaded.
			Fails(dd2rasterEnumError.dd2raster_ConversionFailed, dd2rasterNET.dd2rasterOpen(malformed));
			Assert.Equal(0, dd2rasterNET.dd2rasterGetLayerCount());
			Fails(dd2rasterEnumError.dd2raster_ConversionFailed, dd2rasterNET.dd2rasterConvert(malformed, m_strOutput, DefaultParams()));

			m_errors.Clear();
			// Recovery keeps what was read before the bad code, the WALLS layer, and reports
			// dd2raster_ErrorRecoveryFile through the error callback.
			Assert.Equal(0, dd2rasterNET.dd2rasterOpenRecover(malformed));
			Assert.Equal(1, dd2rasterNET.dd2rasterGetLayerCount());
			Assert.Equal(new[] { dd2rasterEnumError.dd2raster_ErrorRecoveryFile }, m_errors);
		}
	}
}
