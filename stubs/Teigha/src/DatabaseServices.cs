// Plain stand-in for Teigha.DatabaseServices (the DWG engine's drawing database, which can't be had): tables of
// layers, linetypes and text styles, the model space with its text entities, transactions that apply at once.
// Files: SaveAs writes a text listing of the drawing ("TEIGHA-STANDIN" first line); ReadDwgFile reads such a listing
// back and starts any other existing file as an empty drawing with layer "0".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite, ForNotify }
    public enum FileOpenMode { OpenForReadAndReadShare, OpenForReadAndWriteNoShare, OpenForReadAndAllShare, OpenTryForReadShare }
    public enum DwgVersion { AC1015, AC1018, AC1021, AC1024, AC1027 }
    public enum FileShareMode { DenyNo, DenyRead, DenyWrite, DenyReadWrite }
    public enum FileCreationDisposition { CreateNew = 1, CreateAlways, OpenExisting, OpenAlways, TruncateExisting }

    public struct ObjectId : IEquatable<ObjectId>
    {
        internal readonly DBObject Target;
        internal ObjectId(DBObject target) { Target = target; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => Target == null;
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false, false);
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (Target == null) throw new InvalidOperationException("Null object id");
            return Target;
        }
        public bool Equals(ObjectId other) => ReferenceEquals(Target, other.Target);
        public override bool Equals(object obj) => obj is ObjectId o && Equals(o);
        public override int GetHashCode() => Target == null ? 0 : Target.GetHashCode();
    }

    public class DBObject : RxObject
    {
        public ObjectId Id => new ObjectId(this);
        public Database Database { get; internal set; }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public abstract class SymbolTable<TRecord> : DBObject, IEnumerable where TRecord : SymbolTableRecord
    {
        internal readonly List<TRecord> Records = new List<TRecord>();

        public ObjectId Add(TRecord record)
        {
            if (string.IsNullOrEmpty(record.Name) || Has(record.Name))
                throw new ArgumentException("Duplicate or empty record name: " + record.Name);
            record.Database = Database;
            Records.Add(record);
            return record.Id;
        }

        public bool Has(string name) => Records.Any(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));

        public ObjectId this[string name]
        {
            get
            {
                var record = Records.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
                if (record == null) throw new KeyNotFoundException(name);
                return record.Id;
            }
        }

        public IEnumerator GetEnumerator() => Records.Select(r => r.Id).ToList().GetEnumerator();
    }

    public class LayerTableRecord : SymbolTableRecord
    {
        public bool IsFrozen { get; set; }
        public Transparency Transparency { get; set; }
        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);
        public ObjectId LinetypeObjectId { get; set; }
    }

    public class LinetypeTableRecord : SymbolTableRecord { }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public bool IsShapeFile { get; set; }
        public double TextSize { get; set; }
        public double XScale { get; set; } = 1.0;
        public double PriorSize { get; set; }
        public double ObliquingAngle { get; set; }
        public string FileName { get; set; }
        public FontDescriptor Font { get; set; }
    }

    public class LayerTable : SymbolTable<LayerTableRecord> { }
    public class LinetypeTable : SymbolTable<LinetypeTableRecord> { }
    public class TextStyleTable : SymbolTable<TextStyleTableRecord> { }

    public class Entity : DBObject
    {
        public Color Color { get; set; }
        public ObjectId LayerId { get; private set; }
        public void SetLayerId(ObjectId layerId, bool doSubents) { LayerId = layerId; }
        public void SetDatabaseDefaults(Database db)
        {
            Database = db;
            LayerId = db.LayerTable["0"];
            Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        }
    }

    public class DBText : Entity
    {
        public Point3d Position { get; set; }
        public double Height { get; set; }
        public string TextString { get; set; } = "";
        public ObjectId TextStyleId { get; set; }
    }

    public class BlockTableRecord : SymbolTableRecord
    {
        public List<Entity> Entities { get; } = new List<Entity>();
        public ObjectId AppendEntity(Entity entity)
        {
            entity.Database = Database;
            Entities.Add(entity);
            return entity.Id;
        }
    }

    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => id.GetObject(mode);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) => id.GetObject(mode);
        /// <summary>Changes apply to the objects at once; committing keeps them.</summary>
        public void Commit() { }
        public void Dispose() { }
    }

    public class TransactionManager : IDisposable
    {
        public Transaction StartTransaction() => new Transaction();
        public void Dispose() { }
    }

    public class TypedValue
    {
        public int TypeCode { get; }
        public object Value { get; }
        public TypedValue(int typeCode, object value) { TypeCode = typeCode; Value = value; }
    }

    public class ResultBuffer : RxObject
    {
        public TypedValue[] Values { get; }
        public ResultBuffer(params TypedValue[] values) { Values = values; }
    }

    public static class Utilities
    {
        public static readonly Dictionary<string, ResultBuffer> SystemVariables = new Dictionary<string, ResultBuffer>();
        public static void SetSystemVariables(string name, ResultBuffer value) { SystemVariables[name] = value; }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
    }

    public class LayoutManager
    {
        public static LayoutManager Current { get; } = new LayoutManager();
        public string CurrentLayout { get; set; } = "Model";
    }

    public class FileStreamBuf : RxObject
    {
        public string FileName { get; }
        public FileStreamBuf(string fileName, bool forRead, FileShareMode shareMode, FileCreationDisposition disposition)
        {
            FileName = fileName;
            if (!forRead && disposition == FileCreationDisposition.CreateAlways) File.WriteAllText(fileName, "");
        }
    }

    public class Database : DBObject
    {
        private const string Header = "TEIGHA-STANDIN";
        internal LayerTable LayerTable = new LayerTable();
        internal LinetypeTable LinetypeTable = new LinetypeTable();
        internal TextStyleTable TextStyleTable = new TextStyleTable();
        internal BlockTableRecord ModelSpace = new BlockTableRecord { Name = "*Model_Space" };

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            LayerTable.Database = LinetypeTable.Database = TextStyleTable.Database = ModelSpace.Database = this;
            if (buildDefaultDrawing) BuildDefaults();
        }

        private void BuildDefaults()
        {
            foreach (var lt in new[] { "ByBlock", "ByLayer", "Continuous" })
                if (!LinetypeTable.Has(lt)) LinetypeTable.Add(new LinetypeTableRecord { Name = lt });
            if (!LayerTable.Has("0")) LayerTable.Add(new LayerTableRecord { Name = "0", LinetypeObjectId = LinetypeTable["Continuous"] });
            if (!TextStyleTable.Has("Standard")) TextStyleTable.Add(new TextStyleTableRecord { Name = "Standard" });
        }

        public ObjectId LayerTableId => LayerTable.Id;
        public ObjectId LinetypeTableId => LinetypeTable.Id;
        public ObjectId TextStyleTableId => TextStyleTable.Id;
        public ObjectId CurrentSpaceId => ModelSpace.Id;
        public TransactionManager TransactionManager { get; } = new TransactionManager();
        public Point3d Extmin { get; set; }
        public Point3d Extmax { get; set; }

        /// <summary>Grows the extents over the model space's text positions.</summary>
        public void UpdateExt(bool bestFit)
        {
            foreach (var text in ModelSpace.Entities.OfType<DBText>())
            {
                var p = text.Position;
                Extmin = new Point3d(Math.Min(Extmin.X, p.X), Math.Min(Extmin.Y, p.Y), 0);
                Extmax = new Point3d(Math.Max(Extmax.X, p.X + text.Height * text.TextString.Length), Math.Max(Extmax.Y, p.Y + text.Height), 0);
            }
        }

        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password)
        {
            var lines = File.ReadAllLines(fileName);
            BuildDefaults();
            if (lines.Length == 0 || lines[0] != Header) return;
            var c = CultureInfo.InvariantCulture;
            foreach (var parts in lines.Skip(1).Select(l => l.Split('\t')))
            {
                switch (parts[0])
                {
                    case "EXTENTS":
                        Extmin = new Point3d(double.Parse(parts[1], c), double.Parse(parts[2], c), 0);
                        Extmax = new Point3d(double.Parse(parts[3], c), double.Parse(parts[4], c), 0);
                        break;
                    case "LAYER":
                        if (!LayerTable.Has(parts[1])) LayerTable.Add(new LayerTableRecord { Name = parts[1], LinetypeObjectId = LinetypeTable["Continuous"] });
                        var layer = (LayerTableRecord)LayerTable[parts[1]].GetObject(OpenMode.ForWrite);
                        layer.IsFrozen = parts[2] == "1";
                        layer.Color = Color.FromColorIndex(ColorMethod.ByAci, short.Parse(parts[3], c));
                        break;
                    case "TEXT":
                        var text = new DBText { Position = new Point3d(double.Parse(parts[2], c), double.Parse(parts[3], c), 0), Height = double.Parse(parts[4], c), TextString = parts[5] };
                        ModelSpace.AppendEntity(text);
                        text.SetDatabaseDefaults(this);
                        text.SetLayerId(LayerTable[parts[1]], true);
                        break;
                }
            }
        }

        public void DxfIn(string fileName, string logFileName) => ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, false, "");

        public void SaveAs(string fileName, DwgVersion version)
        {
            var c = CultureInfo.InvariantCulture;
            var lines = new List<string> { Header, string.Join("\t", "EXTENTS", Extmin.X.ToString(c), Extmin.Y.ToString(c), Extmax.X.ToString(c), Extmax.Y.ToString(c)) };
            lines.AddRange(LayerTable.Records.Select(l => string.Join("\t", "LAYER", l.Name, l.IsFrozen ? "1" : "0", l.Color.ColorIndex.ToString(c))));
            lines.AddRange(ModelSpace.Entities.OfType<DBText>().Select(t => string.Join("\t", "TEXT",
                t.LayerId.IsNull ? "0" : ((LayerTableRecord)t.LayerId.GetObject(OpenMode.ForRead)).Name,
                t.Position.X.ToString(c), t.Position.Y.ToString(c), t.Height.ToString(c), t.TextString)));
            File.WriteAllLines(fileName, lines);
        }

        public void CloseInput(bool closeFile) { }
    }
}
