// The output module's output preview (stand-in, see HostOutputModule.cs): it stands in for the native
// host's preview renderer, which renders the selected area of a part as it will be output, on a thread
// of its own, and hands the picture to the arranger view model (IArrangerVM.OutputPreviewRenderingFinished).
// The stand-in renders at once from its state: the objects of the part (their rectangles) dark on white.
using System.Globalization;
using System.Linq;
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostOutputModule
    {
        /// <summary>
        /// The bitmap shows the area around the selection's centre at the zoom, in bitmap pixels an output
        /// pixel of the part (its first object's resolution, the raster's when rasterized): a zoom of
        /// bitmap width / (selection width x resolution) shows the selection. Pixels are 32bpp BGRA.
        /// </summary>
        public void StartOutputPreviewThread(uint u_uiPartNr, double u_dbSelectedX, double u_dbSelectedY, double u_dbSelectedW, double u_dbSelectedH, uint u_uiBitmapWidth, uint u_uiBitmapHeight, double u_dbZoom)
        {
            OutputPreviewRequest = string.Format(CultureInfo.InvariantCulture, "part {0}: {1},{2} {3}x{4} -> {5}x{6} zoom {7}",
                u_uiPartNr, u_dbSelectedX, u_dbSelectedY, u_dbSelectedW, u_dbSelectedH, u_uiBitmapWidth, u_uiBitmapHeight, u_dbZoom);

            // The view model numbers the parts from 1 (the arranger's merge part number) and asks for part - 1.
            HostArrangerObject[] part = Arranger.Objects.Where(o => unchecked(o.MergePartNr - 1) == u_uiPartNr).ToArray();
            byte[] abyBitmap = Enumerable.Repeat((byte)0xFF, (int)(u_uiBitmapWidth * u_uiBitmapHeight * 4)).ToArray();
            if (part.Length > 0)
            {
                _EProductionPreProcessing ePreProcessing = part[0].Output.eProductionPreProcessing;
                bool boRasterized = ePreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize || ePreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate;
                double dbMmPerPixel = 1.0 / (u_dbZoom * (boRasterized ? part[0].Raster.dbHRes : part[0].ResX));
                double dbLeft = u_dbSelectedX + (u_dbSelectedW - u_uiBitmapWidth * dbMmPerPixel) / 2;
                double dbTop = u_dbSelectedY + (u_dbSelectedH - u_uiBitmapHeight * dbMmPerPixel) / 2;
                for (int y = 0; y < u_uiBitmapHeight; ++y)
                {
                    for (int x = 0; x < u_uiBitmapWidth; ++x)
                    {
                        double dbX = dbLeft + (x + 0.5) * dbMmPerPixel, dbY = dbTop + (y + 0.5) * dbMmPerPixel;
                        if (part.Any(o => dbX >= o.Output.dbStartX && dbX < o.Output.dbStartX + o.Output.dbWidth && dbY >= o.Output.dbStartY && dbY < o.Output.dbStartY + o.Output.dbHeight))
                        {
                            int inPixel = (int)((y * u_uiBitmapWidth + x) * 4);
                            abyBitmap[inPixel] = abyBitmap[inPixel + 1] = abyBitmap[inPixel + 2] = 0x40;
                        }
                    }
                }
            }
            ArrangerVM?.OutputPreviewRenderingFinished(abyBitmap, u_uiBitmapWidth, u_uiBitmapHeight);
        }
    }
}
