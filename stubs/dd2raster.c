/*
 * dd2raster.c: a stand-in of the native dd2raster library, which can't be had here.
 * It exports the entry points that src/dd2raster.cs imports and nothing else. It reads ASCII DXF
 * files for their layers, layouts and extents, keeps the settings it is given, and writes each
 * conversion as a blank binary PPM (P6) whose header comments carry what the conversion was given.
 * It renders nothing. stubs/dd2raster.targets builds it into dd2raster.dll.so beside the program.
 */
#include <float.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

/* Values of the enumerations of src/dd2raster.cs that the stand-in uses */
enum { ERR_INPUT = 1, ERR_FONT = 2, ERR_XREF = 3, ERR_INIT = 101, ERR_CONVERSION = 102, ERR_ABORT = 103,
	ERR_OUTPUT = 104, ERR_PARAM = 110, ERR_EMPTY_LAYOUT = 2002, ERR_RECOVERY = 2003 };
enum { PHASE_LOADING, PHASE_VECTORIZATION, PHASE_RASTERIZATION };
enum { UNITS_PIXEL };
enum { MAP_ALL_LINE_0_WIDTH, MAP_USE_MAP };
enum { LAYOUT_MODEL, LAYOUT_PAPER };
enum { CALC_NONE, CALC_EXTENTS };
enum { STAMP_NONE };
enum { STAMP_TEXT, STAMP_DXF_DWG, STAMP_IMAGE };

typedef struct { unsigned char r, g, b; } dd2rasterColor;

typedef struct
{
	int m_nKeyColor;
	char *m_strKeyLineType;
	double m_fLineWidth;
} dd2rasterColorToWidthMap;

typedef struct
{
	char *m_strName;
	int m_nVisible;
} dd2rasterLayerVisibilityMap;

typedef struct
{
	int m_nHideViewportBoundry;
	dd2rasterLayerVisibilityMap *m_lpLayerVisibilityMap;
	int m_nLayerVisibilityMapSize;
	int m_nHideNoPrintableLayers;
} structPreconversionParams;

typedef struct
{
	int m_nStructSize;
	int m_nAutoSizeDetectFromInputFormat;
	int m_enumUnits;
	int m_nWidth;
	int m_nHeight;
	int m_nMarginLeft, m_nMarginTop, m_nMarginRight, m_nMarginBottom;
	int m_nAutoFitOrientation;
	double m_fDpiResolution;
	int m_enumRotation;
	int m_enumOutputFormat;
	int m_enumOutputVersion;
	int m_enumOutputCompression;
	int m_enumOutputLayoutConversion;
	int m_nOutputJpegQuality;
	int m_nOutputPngTransparency;
	int m_enumColorMode;
	int m_enumColorDepth;
	dd2rasterColor m_colorBackground;
	int m_enumZoomMode;
	dd2rasterColorToWidthMap *m_lpColorToWidthMap;
	int m_nColorToWidthMapSize;
	int m_enumLineCaps;
	int m_enumColorToWidthUnits;
	int m_enumColorToWidthMappingMode;
	int m_nArcInterpolationQuality;
	int m_nClipBoundaryQuality;
	int m_nDisplayProxiesAsAcis;
	int m_nTargetToMemory;
	void *m_lpTargetHandle;
	char *m_strPlotStyleFilePath;
	int m_nMarginOutside;
	int m_enumMultiPageMode;
	char *m_strSvgGenericFontFamily;
	char *m_strSvgBaseRasterDir;
	char *m_strSvgOutputRasterNamePrefix;
	double m_fSvgShxLineWeight;
	int m_nSvgCreateOutputFileNameDir;
	int m_enumSvgOutputRasterType;
	int m_nSvgEmbededImage;
	int m_nSvgCompress;
	int m_nHpglSavePalette;
	int m_nPdfGenerateOutlines;
	int m_nPdfGenerateLayers;
	int m_nHpglAddPlotAreaDef;
	int m_nHpglUseATCommand;
	double m_fHpglMm2Unit;
	int m_nPdfEncryptionEnable;
	char *m_strPdfEncryptionPasswordOwner;
	char *m_strPdfEncryptionPasswordUser;
	int m_nPdfEncryptionPermission;
	int m_nPdfEncryptionKeyLength;
	int m_nAiuColor;
	char *m_strAiuWildcards;
	char *m_strAiuLayers;
	double m_fWindowMinX, m_fWindowMinY, m_fWindowMaxX, m_fWindowMaxY;
	int m_nPdfFontConversion;
	int m_nClipWindowLeftOffset, m_nClipWindowRightOffset, m_nClipWindowTopOffset, m_nClipWindowBottomOffset;
	int m_nHpglUsePCLUnitsForRasters;
	int m_enumOutputPaperSize;
	int m_nUseFileRecovery;
	int m_nSvgViewCompress;
	int m_enumAiColorMode;
	int m_enumAiVersion;
	int m_enumOutputSizeDetection;
} structParams;

typedef struct
{
	unsigned char m_byPlotSettingsOverrides;
	unsigned char m_byIgonrePlotSettingsRotation;
	unsigned char m_byCalculatePaperSize;
	unsigned char m_byUsePaperSizeAsMax;
} dd2rasterAutoSizeDetectInfo;

typedef struct
{
	char *m_strTitle;
	char *m_strArtist;
	char *m_strCopyright;
	char *m_strDescription;
} dd2rasterImageInfo;

typedef struct
{
	int m_nStructSize;
	char m_strName[256];
	int m_isFrozen;
	int m_isLocked;
	int m_isOff;
	int m_isPlottable;
} dd2rasterLayerInfo;

typedef struct
{
	char m_strName[256];
	int m_enumType;
	int m_nId;
	int m_nValidPlotSettings;
	double m_fPaperWidth, m_fPaperHeight;
	double m_fLeftMargin, m_fBottomMargin, m_fRightMargin, m_fTopMargin;
	int m_nPlotPaperUnits;
	int m_enumRotation;
	double m_lpfLimMin[2], m_lpfLimMax[2];
	double m_lpfExtMin[3], m_lpfExtMax[3];
	double m_lpfWindowMin[2], m_lpfWindowMax[2];
	double m_fExtentsWidth, m_fExtentsHeight;
	double m_fWindowWidth, m_fWindowHeight;
} dd2rasterLayoutInfo;

typedef struct
{
	int m_enumStampMode;
	int m_enumStampType;
	char *m_strText;
	char *m_strFontName;
	int m_nFontSize;
	int m_enumStampRotation;
	int m_nStampColor;
	char *m_strDxfDwgFile;
	char *m_strImageFile;
	int m_enumStampPosition;
	int m_nHorzPos;
	int m_nVertPos;
	double m_fScale;
} dd2rasterStamp;

typedef void (*ErrorCallback)(unsigned int errId, const char *errText1, const char *errText2, const char *errText3);
typedef void (*PhaseCallback)(unsigned int phaseId);
typedef void (*ProgressCallback)(short progress);
typedef int (*AbortCallback)(void);

typedef struct
{
	dd2rasterLayerInfo *layers;
	int layerCount;
	dd2rasterLayoutInfo *layouts;
	int layoutCount;
	double entitiesMin[3], entitiesMax[3];
} drawing;

/* Millimetres in one unit of dd2rasterEnumSizeUnits; a pixel's size depends on the resolution */
static const double mmPerUnit[] = { 0, 1, 10, 25.4 };

/* The library's one state for the process; dd2rasterTerminate clears it. A drawing is open while it has layouts. */
static struct
{
	int ready, aborted, recalculateTextWidth, passwordCount;
	drawing doc;
	ErrorCallback error;
	PhaseCallback phase;
	ProgressCallback progress;
	AbortCallback abort;
	char *password, **passwords, *fontsPath, *xrefPath, *defaultFont, *defaultFontTTF, *substitutionTable;
	dd2rasterImageInfo imageInfo;
	dd2rasterStamp stamp;
} g;

static int fail(int code, const char *text)
{
	if (g.error)
		g.error(code, text, NULL, NULL);
	return code;
}

static char *copy(const char *text)
{
	return text ? strdup(text) : NULL;
}

static void keep(char **slot, const char *text)
{
	free(*slot);
	*slot = copy(text);
}

static void freeStamp(dd2rasterStamp *stamp)
{
	free(stamp->m_strText);
	free(stamp->m_strFontName);
	free(stamp->m_strDxfDwgFile);
	free(stamp->m_strImageFile);
}

static int readable(const char *path)
{
	FILE *f = path ? fopen(path, "r") : NULL;

	if (f)
		fclose(f);
	return f != NULL;
}

static int isFolder(const char *path)
{
	struct stat st;

	return path && !stat(path, &st) && S_ISDIR(st.st_mode);
}

static char *trim(char *text)
{
	char *end;

	while (*text == ' ' || *text == '\t')
		text++;
	end = text + strlen(text);
	while (end > text && strchr(" \t\r\n", end[-1]))
		*--end = 0;
	return text;
}

static void *grow(void *array, int count, size_t size)
{
	array = realloc(array, (count + 1) * size);
	memset((char *)array + count * size, 0, size);
	return array;
}

static void freeDrawing(drawing *d)
{
	free(d->layers);
	free(d->layouts);
	memset(d, 0, sizeof *d);
}

static void setLayer(dd2rasterLayerInfo *layer, int code, const char *value)
{
	int n = atoi(value);

	if (code == 2)
		snprintf(layer->m_strName, sizeof layer->m_strName, "%s", value);
	else if (code == 70)
	{
		layer->m_isFrozen = (n & 1) != 0;
		layer->m_isLocked = (n & 4) != 0;
	}
	else if (code == 62)
		layer->m_isOff = n < 0;
	else if (code == 290)
		layer->m_isPlottable = n != 0;
}

static void setLayout(dd2rasterLayoutInfo *layout, int code, const char *value)
{
	double v = atof(value);

	switch (code)
	{
	case 1:
		snprintf(layout->m_strName, sizeof layout->m_strName, "%s", value);
		layout->m_enumType = strcmp(value, "Model") ? LAYOUT_PAPER : LAYOUT_MODEL;
		break;
	case 10: case 20: layout->m_lpfLimMin[code / 10 - 1] = v; break;
	case 11: case 21: layout->m_lpfLimMax[code / 10 - 1] = v; break;
	case 14: case 24: case 34: layout->m_lpfExtMin[code / 10 - 1] = v; break;
	case 15: case 25: case 35: layout->m_lpfExtMax[code / 10 - 1] = v; break;
	case 40: layout->m_fLeftMargin = v; break;
	case 41: layout->m_fBottomMargin = v; break;
	case 42: layout->m_fRightMargin = v; break;
	case 43: layout->m_fTopMargin = v; break;
	case 44: layout->m_fPaperWidth = v; break;
	case 45: layout->m_fPaperHeight = v; break;
	case 72: layout->m_nPlotPaperUnits = atoi(value); break;
	case 73: layout->m_enumRotation = atoi(value); break;
	}
}

/*
 * Reads an ASCII DXF file: pairs of a group-code line and a value line. At a malformed pair it
 * gives ConversionFailed, or, to recover, keeps what it read, reports ErrorRecoveryFile and goes on.
 */
static int readDxf(const char *path, drawing *d, int recover)
{
	char codeLine[512], valueLine[512], section[64] = "", object[64] = "";
	dd2rasterLayoutInfo header;
	int malformed = 0, offset = -1, i;
	FILE *f = path ? fopen(path, "r") : NULL;

	if (!f)
		return fail(ERR_INPUT, path);
	memset(d, 0, sizeof *d);
	memset(&header, 0, sizeof header);
	for (i = 0; i < 3; i++)
	{
		d->entitiesMin[i] = DBL_MAX;
		d->entitiesMax[i] = -DBL_MAX;
	}
	while (fgets(codeLine, sizeof codeLine, f))
	{
		char *text = trim(codeLine), *end, *value;
		long code = strtol(text, &end, 10);

		if (!*text || *end || !fgets(valueLine, sizeof valueLine, f))
		{
			malformed = 1;
			break;
		}
		value = trim(valueLine);
		if (code == 0)
		{
			if (!strcmp(value, "EOF"))
				break;
			snprintf(object, sizeof object, "%s", value);
			if (!strcmp(value, "SECTION"))
				section[0] = 0;
			else if (!strcmp(value, "LAYER"))
			{
				d->layers = grow(d->layers, d->layerCount, sizeof *d->layers);
				d->layers[d->layerCount].m_nStructSize = sizeof *d->layers;
				d->layers[d->layerCount++].m_isPlottable = 1;
			}
			else if (!strcmp(value, "LAYOUT"))
				d->layouts = grow(d->layouts, d->layoutCount++, sizeof *d->layouts);
		}
		else if (code == 2 && !strcmp(object, "SECTION") && !section[0])
			snprintf(section, sizeof section, "%s", value);
		else if (!strcmp(object, "LAYER"))
			setLayer(&d->layers[d->layerCount - 1], code, value);
		else if (!strcmp(object, "LAYOUT"))
			setLayout(&d->layouts[d->layoutCount - 1], code, value);
		else if (!strcmp(section, "HEADER") && code == 9)
			/* The header's limits and extents take the group codes of a LAYOUT's */
			offset = !strcmp(value, "$LIMMIN") ? 0 : !strcmp(value, "$LIMMAX") ? 1
				: !strcmp(value, "$EXTMIN") ? 4 : !strcmp(value, "$EXTMAX") ? 5 : -1;
		else if (!strcmp(section, "HEADER") && offset >= 0 && (code == 10 || code == 20 || code == 30))
			setLayout(&header, code + offset, value);
		else if (!strcmp(section, "ENTITIES") && code >= 10 && code <= 31 && code % 10 <= 1)
		{
			double v = atof(value);

			i = code / 10 - 1;
			d->entitiesMin[i] = v < d->entitiesMin[i] ? v : d->entitiesMin[i];
			d->entitiesMax[i] = v > d->entitiesMax[i] ? v : d->entitiesMax[i];
		}
	}
	fclose(f);
	if (malformed && !recover)
	{
		freeDrawing(d);
		return fail(ERR_CONVERSION, path);
	}
	if (!d->layoutCount)
	{
		setLayout(&header, 1, "Model");
		d->layouts = grow(d->layouts, 0, sizeof *d->layouts);
		d->layouts[d->layoutCount++] = header;
	}
	if (malformed)
		fail(ERR_RECOVERY, path);
	return 0;
}

static void phase(int id)
{
	if (g.phase)
		g.phase(id);
}

static int pixels(int size, const structParams *p)
{
	return p->m_enumUnits == UNITS_PIXEL ? size : (int)(size * mmPerUnit[p->m_enumUnits] * p->m_fDpiResolution / 25.4 + 0.5);
}

static void comment(FILE *f, const char *name, const char *text)
{
	if (text && *text)
		fprintf(f, "# %s %s\n", name, text);
}

/* Writes the blank PPM of a conversion, following and asking the callbacks as it goes */
static int render(const char *layoutName, const char *output, const structParams *p)
{
	int width = pixels(p->m_nWidth, p), height = pixels(p->m_nHeight, p), useMap, i, step, y = 0;
	unsigned char *row;
	FILE *f;

	g.aborted = 0;
	if (p->m_enumRotation % 2)
	{
		i = width;
		width = height;
		height = i;
	}
	if (width <= 0 || height <= 0)
		return fail(ERR_PARAM, "m_nWidth");
	useMap = p->m_enumColorToWidthMappingMode == MAP_USE_MAP;
	for (i = 0; useMap && i < p->m_nColorToWidthMapSize; i++)
		if (p->m_lpColorToWidthMap[i].m_fLineWidth < 0)
			return fail(ERR_PARAM, "m_lpColorToWidthMap");
	if (!(f = fopen(output, "wb")))
		return fail(ERR_OUTPUT, output);
	phase(PHASE_LOADING);
	phase(PHASE_VECTORIZATION);
	phase(PHASE_RASTERIZATION);
	fprintf(f, "P6\n# layout %s\n", layoutName);
	comment(f, "title", g.imageInfo.m_strTitle);
	comment(f, "artist", g.imageInfo.m_strArtist);
	comment(f, "copyright", g.imageInfo.m_strCopyright);
	comment(f, "description", g.imageInfo.m_strDescription);
	if (g.stamp.m_enumStampMode != STAMP_NONE && g.stamp.m_enumStampType == STAMP_TEXT)
		comment(f, "stamp", g.stamp.m_strText);
	for (i = 0; useMap && i < p->m_nColorToWidthMapSize; i++)
		fprintf(f, "# map %d %s %g\n", p->m_lpColorToWidthMap[i].m_nKeyColor,
			p->m_lpColorToWidthMap[i].m_strKeyLineType ? p->m_lpColorToWidthMap[i].m_strKeyLineType : "",
			p->m_lpColorToWidthMap[i].m_fLineWidth);
	fprintf(f, "%d %d\n255\n", width, height);
	row = malloc(width * 3);
	for (i = 0; i < width; i++)
		memcpy(row + i * 3, &p->m_colorBackground, 3);
	for (step = 0; step <= 100; step += 10)
	{
		if (g.progress)
			g.progress(step);
		if (g.abort && g.abort())
		{
			free(row);
			fclose(f);
			remove(output);
			g.aborted = 1;
			return fail(ERR_ABORT, output);
		}
		for (; y < (long)height * step / 100; y++)
			fwrite(row, 3, width, f);
	}
	free(row);
	fclose(f);
	return 0;
}

static int checkConversion(const char *file, const structParams *p)
{
	if (!g.ready)
		return fail(ERR_INIT, file);
	if (p->m_nStructSize != sizeof *p)
		return fail(ERR_PARAM, "m_nStructSize");
	return 0;
}

int dd2rasterInit(const char *adinit, int useTrueTypeFonts)
{
	if (adinit && *adinit && !readable(adinit))
		return fail(ERR_INIT, adinit);
	g.ready = 1;
	return 0;
}

int dd2rasterConvert(const char *input, const char *output, structParams *p)
{
	drawing d;
	int result = checkConversion(input, p);

	if (result || (result = readDxf(input, &d, 0)))
		return result;
	result = render(d.layouts[0].m_strName, output, p);
	freeDrawing(&d);
	return result;
}

int dd2rasterSetDefaultParams(structParams *p)
{
	if (p->m_nStructSize != sizeof *p)
		return fail(ERR_PARAM, "m_nStructSize");
	p->m_enumUnits = UNITS_PIXEL;
	p->m_nWidth = 1024;
	p->m_nHeight = 768;
	p->m_fDpiResolution = 96;
	p->m_colorBackground.r = p->m_colorBackground.g = p->m_colorBackground.b = 255;
	p->m_enumZoomMode = 0;
	p->m_enumColorMode = 0;
	p->m_enumColorDepth = 24;
	p->m_enumColorToWidthMappingMode = MAP_ALL_LINE_0_WIDTH;
	return 0;
}

int dd2rasterClose(void)
{
	freeDrawing(&g.doc);
	return 0;
}

int dd2rasterTerminate(void)
{
	int i;

	dd2rasterClose();
	for (i = 0; i < g.passwordCount; i++)
		free(g.passwords[i]);
	free(g.passwords);
	free(g.password);
	free(g.fontsPath);
	free(g.xrefPath);
	free(g.defaultFont);
	free(g.defaultFontTTF);
	free(g.substitutionTable);
	free(g.imageInfo.m_strTitle);
	free(g.imageInfo.m_strArtist);
	free(g.imageInfo.m_strCopyright);
	free(g.imageInfo.m_strDescription);
	freeStamp(&g.stamp);
	memset(&g, 0, sizeof g);
	return 0;
}

int dd2rasterSetRecalculateTextWidth(int onOff)
{
	g.recalculateTextWidth = onOff;
	return 0;
}

int dd2rasterIsAbort(void)
{
	return g.aborted;
}

static int openDrawing(const char *path, int recover)
{
	if (!g.ready)
		return fail(ERR_INIT, path);
	dd2rasterClose();
	return readDxf(path, &g.doc, recover);
}

int dd2rasterOpen(const char *path)
{
	return openDrawing(path, 0);
}

int dd2rasterOpenRecover(const char *path)
{
	return openDrawing(path, 1);
}

int dd2rasterConvertLayout(const char *output, structParams *p, int nIdx, int nLayoutCount)
{
	int result = checkConversion(output, p);

	if (result)
		return result;
	if (nIdx < 0 || nIdx >= g.doc.layoutCount)
		return fail(ERR_EMPTY_LAYOUT, output);
	return render(g.doc.layouts[nIdx].m_strName, output, p);
}

int dd2rasterGetLayoutCount(void)
{
	return g.doc.layoutCount;
}

int dd2rasterGetLayoutInfo(dd2rasterLayoutInfo *info, int nIdx, int calcMode)
{
	int i;

	if (nIdx < 0 || nIdx >= g.doc.layoutCount)
		return fail(ERR_PARAM, "nIdx");
	*info = g.doc.layouts[nIdx];
	for (i = 0; calcMode == CALC_EXTENTS && i < 3; i++)
	{
		int found = g.doc.entitiesMin[i] <= g.doc.entitiesMax[i];

		info->m_lpfExtMin[i] = found ? g.doc.entitiesMin[i] : 0;
		info->m_lpfExtMax[i] = found ? g.doc.entitiesMax[i] : 0;
	}
	memcpy(info->m_lpfWindowMin, info->m_lpfExtMin, sizeof info->m_lpfWindowMin);
	memcpy(info->m_lpfWindowMax, info->m_lpfExtMax, sizeof info->m_lpfWindowMax);
	info->m_fExtentsWidth = info->m_fWindowWidth = info->m_lpfExtMax[0] - info->m_lpfExtMin[0];
	info->m_fExtentsHeight = info->m_fWindowHeight = info->m_lpfExtMax[1] - info->m_lpfExtMin[1];
	return 0;
}

int dd2rasterGetLayerCount(void)
{
	return g.doc.layerCount;
}

int dd2rasterGetLayerInfo(dd2rasterLayerInfo *info, int nIdx)
{
	if (nIdx < 0 || nIdx >= g.doc.layerCount)
		return fail(ERR_PARAM, "nIdx");
	*info = g.doc.layers[nIdx];
	return 0;
}

int dd2rasterDetectSizeFromDrawing(structParams *p, int nIdx, dd2rasterAutoSizeDetectInfo *asdInfo)
{
	dd2rasterLayoutInfo layout;
	int result = dd2rasterGetLayoutInfo(&layout, nIdx, CALC_NONE);
	double mm = p->m_enumUnits == UNITS_PIXEL ? 25.4 / p->m_fDpiResolution : mmPerUnit[p->m_enumUnits];

	if (result)
		return result;
	p->m_nWidth = (int)(layout.m_fExtentsWidth / mm + 0.5);
	p->m_nHeight = (int)(layout.m_fExtentsHeight / mm + 0.5);
	return 0;
}

int dd2rasterSetErrorCallback(ErrorCallback callback)
{
	g.error = callback;
	return 0;
}

int dd2rasterSetPhaseCallback(PhaseCallback callback)
{
	g.phase = callback;
	return 0;
}

int dd2rasterSetProgressCallback(ProgressCallback callback)
{
	g.progress = callback;
	return 0;
}

int dd2rasterSetAbortCallback(AbortCallback callback)
{
	g.abort = callback;
	return 0;
}

int dd2rasterSetPassword(const char *password)
{
	if (!password || !*password)
		return fail(ERR_PARAM, "password");
	keep(&g.password, password);
	return 0;
}

int dd2rasterSet2004Passwords(const char **passwords, int count)
{
	int i;

	for (i = 0; i < count; i++)
		if (!passwords[i] || !*passwords[i])
			return fail(ERR_PARAM, "passwords");
	for (i = 0; i < g.passwordCount; i++)
		free(g.passwords[i]);
	g.passwords = realloc(g.passwords, count * sizeof *g.passwords);
	for (i = 0; i < count; i++)
		g.passwords[i] = strdup(passwords[i]);
	g.passwordCount = count;
	return 0;
}

int dd2rasterSetFontsPath(const char *fontsPath)
{
	if (!isFolder(fontsPath))
		return fail(ERR_FONT, fontsPath);
	keep(&g.fontsPath, fontsPath);
	return 0;
}

int dd2rasterSetXrefPath(const char *xrefPath)
{
	if (!isFolder(xrefPath))
		return fail(ERR_XREF, xrefPath);
	keep(&g.xrefPath, xrefPath);
	return 0;
}

int dd2rasterSetDefaultFont(const char *fontName)
{
	keep(&g.defaultFont, fontName);
	return 0;
}

int dd2rasterSetDefaultFontTTF(const char *font)
{
	keep(&g.defaultFontTTF, font);
	return 0;
}

int dd2rasterSetFontSubstitutionTable(const char *path)
{
	if (!readable(path))
		return fail(ERR_FONT, path);
	keep(&g.substitutionTable, path);
	return 0;
}

int dd2rasterSetImageInfo(dd2rasterImageInfo *info)
{
	keep(&g.imageInfo.m_strTitle, info->m_strTitle);
	keep(&g.imageInfo.m_strArtist, info->m_strArtist);
	keep(&g.imageInfo.m_strCopyright, info->m_strCopyright);
	keep(&g.imageInfo.m_strDescription, info->m_strDescription);
	return 0;
}

int dd2rasterSetDefaultImageInfo(dd2rasterImageInfo *info)
{
	keep(&info->m_strTitle, "");
	keep(&info->m_strArtist, "");
	keep(&info->m_strCopyright, "");
	keep(&info->m_strDescription, "");
	return 0;
}

int dd2rasterSetStamp(dd2rasterStamp *stamp)
{
	const char *file = stamp->m_enumStampType == STAMP_IMAGE ? stamp->m_strImageFile : stamp->m_strDxfDwgFile;

	if (stamp->m_enumStampType != STAMP_TEXT && !readable(file))
		return fail(ERR_INPUT, file);
	freeStamp(&g.stamp);
	g.stamp = *stamp;
	g.stamp.m_strText = copy(stamp->m_strText);
	g.stamp.m_strFontName = copy(stamp->m_strFontName);
	g.stamp.m_strDxfDwgFile = copy(stamp->m_strDxfDwgFile);
	g.stamp.m_strImageFile = copy(stamp->m_strImageFile);
	return 0;
}

int dd2rasterSetDefaultStamp(dd2rasterStamp *stamp)
{
	stamp->m_enumStampMode = STAMP_NONE;
	stamp->m_enumStampType = STAMP_TEXT;
	keep(&stamp->m_strFontName, "txt");
	stamp->m_nFontSize = 12;
	stamp->m_enumStampPosition = 0;
	stamp->m_fScale = 1;
	return 0;
}

int dd2rasterSetDefaultPreconversionPrams(structPreconversionParams *p)
{
	p->m_nHideViewportBoundry = 0;
	p->m_nHideNoPrintableLayers = 0;
	return 0;
}

int dd2rasterApplyPreconversion(structPreconversionParams *p)
{
	int i, j;

	if (!g.doc.layoutCount)
		return fail(ERR_PARAM, "drawing");
	for (i = 0; i < p->m_nLayerVisibilityMapSize; i++)
		for (j = 0; j < g.doc.layerCount; j++)
			if (!strcasecmp(g.doc.layers[j].m_strName, p->m_lpLayerVisibilityMap[i].m_strName))
				g.doc.layers[j].m_isOff = !p->m_lpLayerVisibilityMap[i].m_nVisible;
	for (j = 0; p->m_nHideNoPrintableLayers && j < g.doc.layerCount; j++)
		if (!g.doc.layers[j].m_isPlottable)
			g.doc.layers[j].m_isOff = 1;
	return 0;
}
