/*
 * Converts the drawing named by the first argument into the file named by the second, then opens
 * the same drawing again to print its layouts and layers. The library is started and given its
 * error, phase and progress callbacks before any call that uses it. One conversion runs with
 * default parameters. The open drawing is closed before the parameters are disposed and the
 * library is terminated.
 */
using System;

namespace dd2raster
{
	//////////////////////////////////////////////////////////////////////////////
	//
	//	Program
	//	------------------
	//	(Class)
	//
	//	Shows how a caller uses dd2rasterNET: converts a drawing into an output file, then lists the
	//	drawing's layouts and layers.
	//
	public static class Program
	{
		public static Int32 Main(String[] args)
		{
			// Exit code 2 marks wrong usage, kept apart from 1 for a failed conversion.
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: dotnet run --project example -- INPUT.dxf OUTPUT");
				return 2;
			}

			dd2rasterNET.dd2rasterInit(null, 1);
			dd2rasterNET.dd2rasterSetErrorCallback((errId, errText1, errText2, errText3) => Console.WriteLine("error: " + errId + " " + errText1));
			dd2rasterNET.dd2rasterSetPhaseCallback(phaseId => Console.WriteLine("phase: " + phaseId));
			dd2rasterNET.dd2rasterSetProgressCallback(progress => Console.WriteLine("progress: " + progress + "%"));

			dd2rasterParams param = new dd2rasterParams();
			dd2rasterNET.dd2rasterSetDefaultParams(ref param);
			Int32 result = dd2rasterNET.dd2rasterConvert(args[0], args[1], param);
			Console.WriteLine("dd2rasterConvert: " + result);

			// The listing is tried whatever the conversion returned, and only runs when opening
			// returns 0.
			if (dd2rasterNET.dd2rasterOpen(args[0]) == 0)
			{
				// One struct is reused for every index and overwritten by each call.
				dd2rasterLayoutInfo layout = new dd2rasterLayoutInfo();
				for (Int32 i = 0; i < dd2rasterNET.dd2rasterGetLayoutCount(); i++)
				{
					dd2rasterNET.dd2rasterGetLayoutInfo(ref layout, i, dd2rasterEnumLayoutCalculation.dd2raster_Extents);
					Console.WriteLine("layout: " + layout.m_strName + ", " + layout.m_enumType + ", " + layout.m_fExtentsWidth + " x " + layout.m_fExtentsHeight);
				}

				dd2rasterLayerInfo layer = new dd2rasterLayerInfo();
				for (Int32 i = 0; i < dd2rasterNET.dd2rasterGetLayerCount(); i++)
				{
					dd2rasterNET.dd2rasterGetLayerInfo(ref layer, i);
					Console.WriteLine("layer: " + layer.m_strName + ", off " + layer.m_isOff + ", frozen " + layer.m_isFrozen + ", locked " + layer.m_isLocked + ", plottable " + layer.m_isPlottable);
				}
				dd2rasterNET.dd2rasterClose();
			}

			param.Dispose();
			dd2rasterNET.dd2rasterTerminate();
			// Any nonzero library result becomes exit code 1.
			return result == 0 ? 0 : 1;
		}
	}
}
