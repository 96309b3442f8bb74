/*
 * Wraps a Teigha drawing database behind a WPF window so a DWG can be loaded, marked with camera
 * symbols and labels, and exported. LoadFile reads the file and calls CalculateScalingFactors,
 * which turns the drawing extents into a bitmap pixel size and drawing-units-per-pixel factors.
 * AddCameraToLayer, ExportPNG and FreezeBackground then rely on those factors and sizes.
 * GenerateCameraLayer creates the two camera layers and a TrueType text style that
 * AddCameraToLayer uses for each marker. Layer freezing either exports a PNG or saves a DWG.
 * OnClosing disposes the database and then the services object created in the constructor.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using System.Reflection;
using Teigha.GraphicsInterface;
using System.Collections.Generic;
using Color = System.Drawing.Color;
using TPoint3d = Teigha.Geometry.Point3d;

namespace DWGWrapper
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created in the constructor and disposed in OnClosing, so it lives as long as the window.
        /// </summary>
        private Services tdSrv;
        /// <summary>
        /// Null until the first LoadFile, which replaces it with a new Database on each call; most
        /// public methods return early while it is null.
        /// </summary>
        private Teigha.DatabaseServices.Database database;
        /// <summary>
        /// Set by GenerateCameraLayer and refreshed by name lookup in AddCameraToLayer; stays Null
        /// if neither finds the layer.
        /// </summary>
        private ObjectId objCameraNameLayer = ObjectId.Null;
        private ObjectId objCameraSymbolLayer = ObjectId.Null;
        /// <summary>
        /// Only GenerateCameraLayer sets this; while it is Null, AddCameraToLayer leaves the text
        /// entities on the database default style.
        /// </summary>
        private ObjectId objTextStyle = ObjectId.Null;
        
		/// <summary>
		/// Cap on width times height in pixels used by AdjustDimensions; 26660 × 20000 =
		/// 533,200,000, so the preferred landscape size sits exactly on the cap.
		/// </summary>
		public const double MaxBitmapWidthTimesHeight = 533200000;
        public const double PreferredBitmapWidth = 26660;
        public const double PreferredBitmapHeight = 20000;
        /// <summary>
        /// Drawing extents in drawing units, Extmax minus Extmin, set by CalculateScalingFactors.
        /// </summary>
        private double DrawingWidth;
        private double DrawingHeight;
        /// <summary>
        /// Width divided by height: above 1 is landscape and below 1 is portrait. AddCameraToLayer
        /// picks its coordinate adjustment from this value.
        /// </summary>
        public double OriginalAspectRatio;
        /// <summary>
        /// Bitmap size in pixels from AdjustDrawingDimensions; ExportPNG uses it as the output
        /// rectangle.
        /// </summary>
        public double DrawingWidthX;
        public double DrawingHeightY;

        /// <summary>
        /// Drawing units per bitmap pixel on each axis, used to map pixel positions to drawing
        /// coordinates.
        /// </summary>
        private double ScalingFactorX;
        private double ScalingFactorY;

        /// <summary>
        /// The larger of the two axis factors, so text height follows the coarser axis.
        /// </summary>
        private double TextScalingFactor;

        /// <summary>
        /// AddLayer compares the requested name against this field to decide whether the new layer
        /// gets a transparency value.
        /// </summary>
        private string LayerCameraName = "VideoXpert Camera name";
        private string LayerCameraSymbol = "VideoXpert Camera placement";
        public MainWindow()
        {
            InitializeComponent();
            tdSrv = new Services();
        }

        /// <summary>
        /// Path of the DWG that is currently loaded
        /// @see LoadFile
        /// </summary>
        private string _filePath;
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }

        /// <summary>
        /// Boolean indicating whether a DWG has been loaded
        /// @see LoadFile
        /// </summary>
        private bool _fileLoaded;
        /// <summary>
        /// LoadFile sets this to its result and UnloadFile clears it; GetLayers returns an empty
        /// list while it is false.
        /// </summary>
        public bool FileLoaded
        {
            get
            {
                return _fileLoaded;
            }
            set
            {
                _fileLoaded = value;
            }
        }

        /// <summary>
        /// Unloads the DWG
        /// </summary>
        /// <returns></returns>
        public bool UnloadFile()
        {
            // The flag is cleared before CloseInput, so it ends up false even when CloseInput
            // throws; the method returns false only in that case.
            try {
                FileLoaded = false;
                if (database != null)
                {
                    database.CloseInput(true);
                }
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Loads a DWG given a specified path
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public bool LoadFile(string sFilePath)
        {
            // Any previous file is closed first; the old database field is then overwritten by a
            // new Database.
            UnloadFile();

            bool bRet = false;
            HostApplicationServices.WorkingDatabase = null;
            // The false arguments give an empty database with no default drawing, to be filled by
            // ReadDwgFile or DxfIn.
            database = new Teigha.DatabaseServices.Database(false, false);
            try
            {
                var file = new FileInfo(sFilePath);
                // Uppercasing makes the match case-insensitive, so ".dwg" and ".Dwg" both take the
                // DWG branch; other extensions fall through and return false without an exception.
                string exten = file.Extension.ToUpper();
                if (exten == ".DWG")
                {
                    // The new database becomes the working database before the system variable is
                    // set and the file is read.
                    HostApplicationServices.WorkingDatabase = database;
                    // Group code 290 is the DXF boolean type, which matches the false value it
                    // carries.
                    TypedValue[] tvs = new TypedValue[1] { new TypedValue(290/*DXF code*/, false) };
                    Utilities.SetSystemVariables("RecomputeDimBlocksRequired", new ResultBuffer(tvs));
                    database.ReadDwgFile(sFilePath, FileOpenMode.OpenForReadAndAllShare, false, "");
                    // Model space is made current so CurrentSpaceId in AddCameraToLayer and the
                    // export views refer to model space.
                    LayoutManager.Current.CurrentLayout = "Model";
                    // Extents, bitmap size and scaling factors are computed only here, so they are
                    // valid only after a successful DWG load.
                    CalculateScalingFactors();
                    bRet = true;
                }
                else if (exten == ".DXF")
                {
                    // The DXF is still read into the database, but the result stays false, so
                    // FileLoaded is false and no scaling factors are computed. Methods that only
                    // check database != null will still act on this content.
                    database.DxfIn(sFilePath, "");
					// DXF file, not supported
					bRet = false;
                }
            }
            catch (System.Exception)
            {
                // Any exception, such as a missing or unreadable file, turns into a false result.
                bRet = false;
            }

            FileLoaded = bRet;
            return bRet;
        }

        /// <summary>
        /// Get a list of layers from the DWG
        /// </summary>
        /// <param name="activeOnly">Whether or not to filter out frozen layers</param>
        /// <returns></returns>
        public List<string> GetLayers(bool activeOnly=false)
        {
            List<string> layers = new List<string>();

            if (!FileLoaded || database == null)
            {
                return layers;
            }

            // Names come back in layer-table order. activeOnly filters only frozen layers; layers
            // that are off but not frozen are still returned.
            using (LayerTable layerTbl = (LayerTable)database.LayerTableId.GetObject(OpenMode.ForRead, false, true))
            {
                foreach (ObjectId layerId in layerTbl)
                {
                    using (LayerTableRecord ltr = (LayerTableRecord)layerId.GetObject(OpenMode.ForRead, false, true))
                    {
                        if (activeOnly && ltr.IsFrozen)
                        {
                            // Skip frozen layers if activeOnly == true
                            continue;
                        }

                        layers.Add(ltr.Name);
                    }
                }
            }

            return layers;
        }

        /// <summary>
        /// Generate the camera name and symbol layers
        /// </summary>
        public void GenerateCameraLayer()
        {
            // Both layers use ACI colour 1 and the "Continuous" linetype. Repeated calls reuse the
            // existing layers because AddLayer returns any layer that already has the name. A
            // style name that already exists makes GenerateTextStyle return Null, so a second call
            // leaves objTextStyle Null.
            if (database != null)
            {
                // Add Text/Symbol Layers
                objCameraNameLayer = AddLayer(database, LayerCameraName, 1, "Continuous");
                objCameraSymbolLayer = AddLayer(database, LayerCameraSymbol, 1, "Continuous");
                objTextStyle = GenerateTextStyle(database, "OdaTtfStyle", 0.0, 1.0, 0.2, 0.0, "VERDANA.TTF", false, "Verdana", true, false, 0, 34);
            }
        }

        /// <summary>
        /// Add a layer
        /// </summary>
        /// <param name="pDb"></param>
        /// <param name="name"></param>
        /// <param name="color"></param>
        /// <param name="linetype"></param>
        /// <returns></returns>
        private ObjectId AddLayer(Teigha.DatabaseServices.Database pDb, string name, short color, string linetype)
        {
            // First pass: find a layer with this exact, case-sensitive name and return its id. The
            // transaction is never committed because nothing is changed.
            using (var tran = database.TransactionManager.StartTransaction())
            {
                using (LayerTable pLayerTbl = (LayerTable)tran.GetObject(database.LayerTableId, OpenMode.ForRead, false))
                {
                    foreach (ObjectId objLayerId in pLayerTbl)
                    {
                        using (LayerTableRecord pLayerDef = (LayerTableRecord)tran.GetObject(objLayerId, OpenMode.ForWrite, false, true))
                        {
                            if (pLayerDef.Name == name) 
                            {
                                return pLayerDef.Id;
                            }
                        }
                    }
                }
            }

            // Creation runs outside a transaction on pDb, while the lookup above used the database
            // field; the one caller passes the field, so both refer to the same database.
            ObjectId id = pDb.LayerTableId;

            using (LayerTable layers = (LayerTable)id.GetObject(OpenMode.ForWrite))
            {
                using (LayerTableRecord newLayers = new LayerTableRecord())
                {
                    newLayers.Name = name;

                    if (name == LayerCameraName)
                    {
                        // Only the camera-name layer gets a transparency setting; the symbol layer
                        // keeps the default.
                        newLayers.Transparency = new Teigha.Colors.Transparency(100);
                    }

                    newLayers.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, color);

                    id = pDb.LinetypeTableId;
                    using (LinetypeTable ltt = (LinetypeTable)id.GetObject(OpenMode.ForWrite))
                    {
                        // The linetype is looked up by name in the linetype table and assigned
                        // before the record is added.
                        newLayers.LinetypeObjectId = ltt[linetype];
                    }

                    // Add returns the id of the new record, which the caller stores.
                    return layers.Add(newLayers);
                }
            }
        }

        /// <summary>
        /// Adds a camera to the location specified given the specific drawing and camera layers
        /// </summary>
        /// <param name="cameraName">Name of the camera</param>
        /// <param name="x">X location of the camera on the site map</param>
        /// <param name="y">Y location of the camera on the site map</param>
        public void AddCameraToLayer(string cameraName, double x, double y, string type)
        {
            if (database == null)
            {
                return;
            }

            // Square drawings (ratio exactly 1) and a NaN ratio from zero-size extents match
            // neither branch and keep x and y unscaled.
            if (OriginalAspectRatio > 1)
            {
                x *= 7.5;
                y *= 7.5;

                // adjust x/y offset for proper placement
                x -= 30;
            }
            else if (OriginalAspectRatio < 1)
            {
                y *=7.5;
                x *=7.5;

                // adjust x/y offset for proper placement
                y -= 10;
            }

            // Maps pixel positions to drawing units, with y inverted so that y counts down from
            // the top edge. Example: a 1000×500-unit drawing gives a 26660×13330 bitmap and
            // factors of about 0.0375. An input of (100, 40) becomes (720, 300), which lands at
            // Extmin plus about (27.0, 488.75).
            double xOffset = database.Extmin.X + x * ScalingFactorX;
            double yOffset = database.Extmin.Y + (DrawingHeight - y * ScalingFactorY);
            
            // Re-reads both camera layer ids by name, so markers land on the current layers even
            // if GenerateCameraLayer ran on an earlier database. If a layer is absent, the
            // previous id is kept.
            using (var tran = database.TransactionManager.StartTransaction())
            {
                using (LayerTable pLayerTbl = (LayerTable)tran.GetObject(database.LayerTableId, OpenMode.ForRead, false))
                {
                    foreach (ObjectId objLayerId in pLayerTbl)
                    {
                        using (LayerTableRecord pLayerDef = (LayerTableRecord)tran.GetObject(objLayerId, OpenMode.ForWrite, false, true))
                        {
                            // Save layer ids
                            if (pLayerDef.Name == LayerCameraName)
                            {
                                objCameraNameLayer = pLayerDef.Id;
                            }

                            if (pLayerDef.Name == LayerCameraSymbol)
                            {
                                objCameraSymbolLayer = pLayerDef.Id;
                            }
                        }
                    }
                }
            }

            using (var tran = database.TransactionManager)
            {
                using (var start = tran.StartTransaction())
                {
                    // CurrentSpaceId is model space, because LoadFile made "Model" the current
                    // layout.
                    using (BlockTableRecord btr = (BlockTableRecord)database.CurrentSpaceId.GetObject(OpenMode.ForWrite))
                    {
                        // Add Camera Symbol
                        using (var symbol = new DBText())
                        {
                            // Each entity is appended before SetDatabaseDefaults, so it belongs to
                            // the database when the defaults and properties are applied.
                            btr.AppendEntity(symbol);
                            symbol.SetDatabaseDefaults(database);

                            symbol.Color = Teigha.Colors.Color.FromRgb(128, 128, 128);
                            symbol.Position = new TPoint3d(xOffset, yOffset, 0.0);
                            // Scaling by TextScalingFactor keeps the marker the same size relative
                            // to the exported bitmap; with a factor of 0.0375 the height is 3.6
                            // drawing units.
                            symbol.Height = 96.0 * TextScalingFactor;

                            // The type match ignores case. Any other value leaves TextString at
                            // its default, and a null type throws at ToLower.
                            if (type.ToLower() == "fixed")
                            {
                                symbol.TextString = "[X]";
                            }
                            else if (type.ToLower() == "immersive")
                            {
                                symbol.TextString = "[O]";
                            }
                            else if (type.ToLower() == "ptz")
                            {
                                symbol.TextString = "[->]";
                            }

                            if (!objTextStyle.IsNull)
                            {
                                symbol.TextStyleId = objTextStyle;
                            }

                            symbol.SetLayerId(objCameraSymbolLayer, true);
                        }

                        // Add Camera Text
                        using (var text = new DBText())
                        {
                            btr.AppendEntity(text);
                            text.SetDatabaseDefaults(database);

                            text.Color = Teigha.Colors.Color.FromRgb(128, 128, 128);
                            text.Height = 96.0 * TextScalingFactor;
                            text.TextString = cameraName;
                            // The label shares the symbol's x and sits 1.5 text heights below it.
                            text.Position = new TPoint3d(xOffset, yOffset - 1.5 * text.Height, 0.0);

                            if (!objTextStyle.IsNull)
                            {
                                text.TextStyleId = objTextStyle;
                            }

                            text.SetLayerId(objCameraNameLayer, true);
                        }
                    }
                    // Without Commit, disposing the transaction would discard both appended
                    // entities.
                    start.Commit();
                }
            }
        }




        /// <summary>
        /// Save a new copy of the DWG in the system's temp directory
        /// </summary>
        /// <param name="fileName">Filename used to save the DWG</param>
        /// <returns></returns>
        public string SaveDWG(string fileName)
        {
            if (database == null)
            {
                return null;
            }
            // The temp path ends with a separator, so plain concatenation gives a valid path;
            // ".dwg" is always appended to fileName.
            string savePath = Path.GetTempPath() + fileName + ".dwg";
            database.SaveAs(savePath, DwgVersion.AC1024);

            return savePath;
        }

        /// <summary>
        /// Freeze all layers not specified in the input list and return the path of the file exported to .PNG
        /// </summary>
        /// <param name="layers">List of layers to keep active in the DWG</param>
        /// <param name="filename">Filename of the PNG</param>
        /// <returns></returns>
        public string FreezeBackground(List<string> layers, string filename)
        {
            if (database == null)
            {
                return null;
            }

            using (var tran = database.TransactionManager.StartTransaction())
            {
                using (LayerTable pLayerTbl = (LayerTable)tran.GetObject(database.LayerTableId, OpenMode.ForRead, false))
                {
                    foreach (ObjectId objLayerId in pLayerTbl)
                    {
                        using (LayerTableRecord pLayerDef = (LayerTableRecord)tran.GetObject(objLayerId, OpenMode.ForWrite, false, true))
                        {
                            // Freeze layers if it's not in the layers list to keep
                            if (layers.Contains(pLayerDef.Name))
                            {
                                pLayerDef.IsFrozen = false;

                                // On kept layers, ACI indexes 7–9 and 250–255 are all changed to
                                // 255. For example, a layer with index 8 becomes 255, while index
                                // 1 is unchanged.
                                if ((pLayerDef.Color.ColorIndex >= 250 && pLayerDef.Color.ColorIndex <= 255) || (pLayerDef.Color.ColorIndex >= 7 && pLayerDef.Color.ColorIndex <= 9))
                                {
                                    pLayerDef.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, 255);
                                }
                            }
                            else
                            {
                                pLayerDef.IsFrozen = true;
                            }
                        }
                    }
                }
                // The freeze states and colour changes are committed, so they stay in the database
                // for later saves and exports.
                tran.Commit();
            }

            string savePath = Path.GetTempPath() + filename + ".png";
            // Renders the now-filtered drawing to "<temp>/<filename>.png".
            ExportPNG(savePath);
            return savePath;
        }

        /// <summary>
        /// Freezes layers accordingly and save the DWG to a path
        /// </summary>
        /// <param name="layers"></param>
        /// <param name="dwgfilename"></param>
        public void SaveFrozenLayers(List<string> layers, string dwgfilename)
        {
            if (database == null)
            {
                return;
            }

            // Applies the same keep-list freezing as FreezeBackground without the colour changes,
            // then writes the DWG to the given path.
            using (var tran = database.TransactionManager.StartTransaction())
            {
                using (LayerTable pLayerTbl = (LayerTable)tran.GetObject(database.LayerTableId, OpenMode.ForRead, false))
                {
                    foreach (ObjectId objLayerId in pLayerTbl)
                    {
                        using (LayerTableRecord pLayerDef = (LayerTableRecord)tran.GetObject(objLayerId, OpenMode.ForWrite, false, true))
                        {
                            // Freeze layers if it's not in the layers list to keep
                            if (layers.Contains(pLayerDef.Name))
                            {
                                pLayerDef.IsFrozen = false;
                            }
                            else
                            {
                                pLayerDef.IsFrozen = true;
                            }
                        }
                    }
                }
                tran.Commit();
            }

            database.SaveAs(dwgfilename, DwgVersion.AC1024);
        }
        /// <summary>
        /// Exports the DWG to a PNG given a path
        /// </summary>
        /// <param name="pathFile"></param>
        public void ExportPNG(string pathFile)
        {

            // The bitmap device module is loaded from the folder of the running assembly. This
            // method does not check for a null database.
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\WinBitmap_4.01_11.txv";
            using (GsModule gs = (GsModule)SystemObjects.DynamicLinker.LoadModule(fileName, false, true))
            {
                LayoutManager.Current.CurrentLayout = "Model";
                using (Teigha.GraphicsSystem.Device dev = gs.CreateBitmapDevice())
                {
                    using (Dictionary d = dev.Properties)
                    {
                        // Requests a 32-bit-per-pixel bitmap.
                        d.AtPut("BitPerPixel", new RxVariant(32));
                    }
                    using (ContextForDbDatabase ctx = new ContextForDbDatabase(database))
                    {
                        // Plot generation renders the drawing as it would plot, rather than as a
                        // screen view.
                        ctx.UseGsModel = true;
                        ctx.SetPlotGeneration(true);
                        // Use a black background to have the 
                        // Visual Appearance like in the AutoCAD default view.
                        ctx.PaletteBackground = Color.Black;
                            
                        using (LayoutHelperDevice helper = LayoutHelperDevice.SetupActiveLayoutViews(dev, ctx))
                        {
                            // DrawingWidthX/DrawingHeightY come from CalculateScalingFactors;
                            // before a DWG load they are zero and the rectangle is empty.
                            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, (int)DrawingWidthX, (int)DrawingHeightY);
                            // Use a black
                            // background for the output bitmap.
                            helper.BackgroundColor = Color.Black;
                            // Calculate the extents of the current drawing
                            BoundBlock3d blk = new BoundBlock3d();
                            AbstractViewPE vectPE = new AbstractViewPE(helper.ActiveView);
                            // The view is zoomed to the plot extents so the whole drawing fills
                            // the bitmap.
                            vectPE.GetPlotExtents(blk);
                            vectPE.ZoomExtents(blk);
                            helper.SetLogicalPalette(Teigha.GraphicsSystem.Device.DarkPalette);
                            // OnSize must come before Update so the render uses the bitmap
                            // rectangle.
                            helper.OnSize(rect);
                            helper.Update();
                            // Save bitmap to file
                            Teigha.Export_Import.Export_Import.ExportBitmap(helper, pathFile);
                            return;
                        }
                    }
                }
            }
        }

        public void ExportSVG(string pathFile)
        {
            if (database == null)
            {
                return;
            }

            // The SVG export module is loaded from the assembly folder; a null result shows a
            // message and stops the export.
            using (GsModule gs = (GsModule)SystemObjects.DynamicLinker.LoadModule(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TD_SvgExport_4.01_11.tx", false, true))
            {
                if (gs == null)
                {
                    System.Windows.MessageBox.Show("Unable to locate required SVG Support files.");
                    return;
                }
                using (Teigha.GraphicsSystem.Device dev = gs.CreateDevice())
                {
                    // CreateAlways truncates or creates the target file, and DenyWrite blocks
                    // other writers while the stream is open.
                    using (FileStreamBuf sb = new FileStreamBuf(pathFile, false, FileShareMode.DenyWrite, FileCreationDisposition.CreateAlways))
                    {
                        using (Dictionary d = dev.Properties)
                        {
                            d.AtPut("Output", sb);
                            d.AtPut("LineWeightScale", new RxVariant(2.0));
                            d.AtPut("Precision", new RxVariant(6));
                            d.AtPut("ImageBase", new RxVariant(Path.GetDirectoryName(pathFile)));
                            d.AtPut("GenericFontFamily", new RxVariant("sans-serif"));
                            d.AtPut("UseHLR", new RxVariant(true));
                            d.AtPut("EnableGouraudShading", new RxVariant(true));
                        }
                        dev.SetLogicalPalette(Teigha.GraphicsSystem.Device.DarkPalette);
                        ContextForDbDatabase ctx = new ContextForDbDatabase(database);
                        ctx.SetPlotGeneration(true);
                        LayoutHelperDevice lHelper = LayoutHelperDevice.SetupActiveLayoutViews(dev, ctx);
                        lHelper.BackgroundColor = Color.Black;
                        // Unlike ExportPNG, the viewport is sized from the extents in drawing
                        // units, DrawingWidth/DrawingHeight, not from the bitmap size.
                        lHelper.OnSize(new System.Drawing.Rectangle(0, 0, (int)DrawingWidth, (int)DrawingHeight));
                        Teigha.Geometry.BoundBlock3d blk = new Teigha.Geometry.BoundBlock3d();
                        using (AbstractViewPE vectPE = new AbstractViewPE(lHelper.ActiveView))
                        {
                            // Zoom is applied only when view extents are available; otherwise the
                            // default view is exported.
                            if (vectPE.GetViewExtents(blk))
                            {
                                vectPE.ZoomExtents(blk);
                            }
                        }
                        lHelper.Update();
                        if (lHelper != null)
                        {
                            // The helper and context are disposed by hand after Update, helper
                            // first, before the stream and device usings close.
                            lHelper.Dispose();
                        }
                        if (ctx != null)
                        {
                            ctx.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculate the ideal drawing width and height dimensions given a ratio
        /// </summary>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public Size AdjustDrawingDimensions(double ratio)
        {
            // Landscape ratios start from 26660 wide and other ratios from 20000 on the long side,
            // all under the same pixel-area cap.
            return AdjustDimensions(ratio, new Size(PreferredBitmapWidth, PreferredBitmapHeight), MaxBitmapWidthTimesHeight);
        }

        /// <summary>
        /// Final calcuation of the new dimensions
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="dimensions"></param>
        /// <param name="maxWidthTimesHeight"></param>
        /// <returns></returns>
        private Size AdjustDimensions(double ratio, Size dimensions, double maxWidthTimesHeight)
        {
            // coefficient is always at most 1 and gives the short side from the long side. For
            // ratio ≤ 1 the long side is built as Width and swapped at the end.
            double coefficient = ratio > 1 ? 1 / ratio : ratio;
            Size size = new Size();

            // Example for ratio 0.5: long side 20000, short side 10000, area 2e8, which is under
            // the cap, so the result after the swap is 10000×20000.
            size.Width = ratio > 1 ? dimensions.Width : dimensions.Height;
            size.Height = Math.Truncate(coefficient * size.Width);

            Size sizeTemp = size;
            double StepWidth = 1000;

            // Shrinks the long side by 1000, then 100, 10 and 1 until the area fits the cap.
            // sizeTemp holds the last size that was still over the cap. For steps above 1 the size
            // is restored to it, so the next finer step refines from just above the cap. The final
            // step of 1 keeps the first size that fits. Example for ratio 1.2: 26660×22216 is over
            // the cap, 25660×21383 is still over, and 24660×20550 fits. The size is then restored
            // to 25660 for the step of 100.
            for (; StepWidth >= 1; StepWidth /= 10)
            {
                while (size.Width * size.Height > maxWidthTimesHeight)
                {
                    sizeTemp = size;
                    size.Width -= StepWidth;
                    size.Height = Math.Truncate(coefficient * size.Width);
                }

                if (StepWidth > 1)
                {
                    size = sizeTemp;
                }
            }

            // A ratio of 0 gives a short side of 0, so a zero-width drawing yields a 0×20000 size.
            if (ratio <= 1)
            {
                size = new Size(size.Height, size.Width);
            }

            return size;
        }

        public void CalculateScalingFactors()
        {
            if (database == null)
            {
                return;
            }

            // This is needed or else extmax and extmin aren't initialized
            database.UpdateExt(true);

            DrawingWidth = database.Extmax.X - database.Extmin.X;
            DrawingHeight = database.Extmax.Y - database.Extmin.Y;

            // Zero height gives an infinite ratio and zero width with zero height gives NaN;
            // neither case is guarded.
            OriginalAspectRatio = DrawingWidth / DrawingHeight;

            Size ImageBitmapSize = AdjustDrawingDimensions(OriginalAspectRatio);
            // ReferenceWidth and ReferenceHeight are set to the same values as DrawingWidthX and
            // DrawingHeightY. The factors below are therefore drawing units per pixel of the
            // bitmap that ExportPNG produces.
            ReferenceWidth = DrawingWidthX = ImageBitmapSize.Width;
            ReferenceHeight = DrawingHeightY = ImageBitmapSize.Height;

            ScalingFactorX = DrawingWidth / ReferenceWidth;
            ScalingFactorY = DrawingHeight / ReferenceHeight;

            TextScalingFactor = ScalingFactorX > ScalingFactorY ? ScalingFactorX : ScalingFactorY;
        }

        /// <summary>
        /// These keep the preferred bitmap size until CalculateScalingFactors overwrites them.
        /// </summary>
        private double ReferenceWidth = PreferredBitmapWidth;
        private double ReferenceHeight = PreferredBitmapHeight;
        private ObjectId GenerateTextStyle(Teigha.DatabaseServices.Database pDb, string styleName, double textSize, double xScale, double priorSize, double obliquing, string fileName, bool isShapeFile, string ttFaceName, bool bold, bool italic, int charset, int pitchAndFamily)
        {
            ObjectId id = ObjectId.Null;
            // Creates a new text style record and adds it to the text style table.
            using (TextStyleTable tbl = (TextStyleTable)(pDb.TextStyleTableId.GetObject(OpenMode.ForWrite)))
            {
                using (TextStyleTableRecord style = new TextStyleTableRecord())
                {
                    style.Name = styleName;
                    style.IsShapeFile = isShapeFile == true ? true : false;
                    try
                    {
                        // If the style name already exists, Add throws; the exception is swallowed
                        // and Null is returned. The properties below are still set on the record
                        // that was not added, which is then disposed.
                        id = tbl.Add(style);
                    }
                    catch { }
                    // These are set after Add, on the record now owned by the table, so the
                    // changes apply to the stored style.
                    style.TextSize = textSize;
                    style.XScale = xScale;
                    style.PriorSize = priorSize;
                    style.ObliquingAngle = obliquing;
                    style.FileName = fileName;

                    if (isShapeFile)
                    {
                        // For shape files PriorSize is forced to 22.45, overriding the priorSize
                        // argument.
                        style.PriorSize = 22.45;
                    }
                    // A TrueType font descriptor is set only when a face name is given; the caller
                    // passes "Verdana" with bold on.
                    if (!string.IsNullOrEmpty(ttFaceName))
                    {
                        style.Font = new FontDescriptor(ttFaceName, bold, italic, charset, pitchAndFamily);
                    }
                }
            }
            return id;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // The database is disposed before the services object, the reverse of the order in
            // which they were created.
            if (database != null)
            {
                database.Dispose();
            }
            if (tdSrv != null)
            {
                tdSrv.Dispose();
            }
        }
    }
}
