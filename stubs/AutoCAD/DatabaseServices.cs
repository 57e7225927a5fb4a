// Stand-in for AutoCAD's Autodesk.AutoCAD.DatabaseServices: a plain in-memory drawing, loaded from a JSON drawing file,
// with nested transactions that undo what they changed unless committed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Geometry;
using Newtonsoft.Json.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public enum DxfCode { Start = 0 }

    public enum AttachmentPoint { BottomCenter }

    public struct ObjectId : IEquatable<ObjectId>
    {
        internal ObjectId(long handle) { Handle = handle; }
        internal long Handle { get; }
        public bool Equals(ObjectId other) => Handle == other.Handle;
        public override bool Equals(object obj) => obj is ObjectId other && Equals(other);
        public override int GetHashCode() => Handle.GetHashCode();
        public override string ToString() => "(" + Handle.ToString("X") + ")";
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
    }

    public class ObjectIdCollection : IEnumerable<ObjectId>
    {
        private readonly List<ObjectId> ids = new List<ObjectId>();
        public int Count => ids.Count;
        public int Add(ObjectId id) { ids.Add(id); return ids.Count - 1; }
        public IEnumerator<ObjectId> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        internal short TypeCode { get; }
        internal object Value { get; }
    }

    public class DBObject : IDisposable
    {
        internal Database Db { get; set; }
        public ObjectId ObjectId { get; internal set; }
        public ObjectId OwnerId { get; internal set; }

        public void Dispose() { }

        internal virtual DBObject Snapshot() => (DBObject)MemberwiseClone();

        /// <summary>Puts back every field that a snapshot of this object holds.</summary>
        internal void RestoreFrom(DBObject saved)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(this, field.GetValue(saved));
        }
    }

    public abstract class Entity : DBObject
    {
        public string Layer { get; internal set; } = "0";
        internal abstract string DxfName { get; }
        /// <summary>The points that a polygon selection tests.</summary>
        internal abstract IEnumerable<Point3d> SelectionPoints { get; }
    }

    public class BlockReference : Entity
    {
        internal BlockReference() { AttributeCollection = new AttributeCollection(this, new ObjectId[0]); }
        public Point3d Position { get; internal set; }
        public ObjectId BlockTableRecord { get; internal set; }
        public AttributeCollection AttributeCollection { get; private set; }
        internal override string DxfName => "INSERT";
        internal override IEnumerable<Point3d> SelectionPoints => new[] { Position };

        internal override DBObject Snapshot()
        {
            BlockReference copy = (BlockReference)base.Snapshot();
            copy.AttributeCollection = new AttributeCollection(this, AttributeCollection);
            return copy;
        }
    }

    public class AttributeCollection : IEnumerable<ObjectId>
    {
        private readonly BlockReference owner;
        private readonly List<ObjectId> ids;

        internal AttributeCollection(BlockReference owner, IEnumerable<ObjectId> ids) { this.owner = owner; this.ids = ids.ToList(); }

        /// <summary>Adds the attribute to the drawing, owned by the block reference.</summary>
        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            // AutoCAD refuses this with eNotOpenForWrite unless the reference is open for write;
            // this stub has no such check and tracks the owner itself.
            owner.Db.TransactionManager.Top?.Track(owner);
            ObjectId id = owner.Db.Add(attribute, owner.ObjectId);
            ids.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public class AttributeReference : Entity
    {
        public string Tag { get; set; }
        public string TextString { get; set; }
        public Point3d Position { get; set; }
        public double Height { get; set; }
        public AttachmentPoint Justify { get; set; }
        public bool Invisible { get; set; }
        internal override string DxfName => "ATTRIB";
        internal override IEnumerable<Point3d> SelectionPoints => new[] { Position };
    }

    /// <summary>A lightweight polyline of straight segments at elevation 0.</summary>
    public class Polyline : Entity
    {
        internal List<Point2d> Vertices { get; set; } = new List<Point2d>();
        public int NumberOfVertices => Vertices.Count;
        public Point3d GetPoint3dAt(int index) => new Point3d(Vertices[index].X, Vertices[index].Y, 0);
        public Extents3d GeometricExtents => Extents3d.Bounding(SelectionPoints.ToList());
        internal override string DxfName => "LWPOLYLINE";
        internal override IEnumerable<Point3d> SelectionPoints => Enumerable.Range(0, NumberOfVertices).Select(GetPoint3dAt);
    }

    public class BlockTable : DBObject
    {
        /// <summary>The record of that name; a name the drawing lacks throws eKeyNotFound.</summary>
        public ObjectId this[string key]
        {
            get
            {
                BlockTableRecord record = Db.Objects.Values.OfType<BlockTableRecord>().FirstOrDefault(r => string.Equals(r.Name, key, StringComparison.OrdinalIgnoreCase));
                if (record == null)
                    throw new Runtime.Exception("eKeyNotFound");
                return record.ObjectId;
            }
        }
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";
        internal const string PaperSpace = "*Paper_Space";

        public string Name { get; internal set; }

        internal bool IsLayout => Name == ModelSpace || Name == PaperSpace;

        /// <summary>Every block reference that inserts this block, wherever it stands.</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            // Both arguments are ignored and only direct references exist here; in AutoCAD,
            // directOnly false also returns references to blocks that nest this one.
            foreach (BlockReference reference in Db.Objects.Values.OfType<BlockReference>().Where(r => r.BlockTableRecord == ObjectId))
                ids.Add(reference.ObjectId);
            return ids;
        }
    }

    public class ViewTableRecord : DBObject
    {
        public double ViewTwist { get; set; }
        public Vector3d ViewDirection { get; set; } = new Vector3d(0, 0, 1);
        public Point3d Target { get; set; }
        public double Width { get; set; } = 100;
        public double Height { get; set; } = 100;
        public Point2d CenterPoint { get; set; }
    }

    public class Database
    {
        private long nextHandle = 1;

        internal SortedDictionary<long, DBObject> Objects { get; } = new SortedDictionary<long, DBObject>();
        public string OriginalFileName { get; private set; }
        public ObjectId BlockTableId { get; private set; }
        public TransactionManager TransactionManager { get; }

        private Database() { TransactionManager = new TransactionManager(this); }

        internal BlockTableRecord Layout(string name) => Objects.Values.OfType<BlockTableRecord>().First(r => r.Name == name);

        internal DBObject Find(ObjectId id)
        {
            if (!Objects.TryGetValue(id.Handle, out DBObject found))
                throw new Runtime.Exception("eUnknownHandle " + id);
            return found;
        }

        internal ObjectId Add(DBObject item, ObjectId owner, long handle = 0)
        {
            handle = handle == 0 ? nextHandle++ : handle;
            if (Objects.ContainsKey(handle))
                throw new Runtime.Exception("eDuplicateKey " + handle.ToString("X"));
            item.Db = this;
            item.ObjectId = new ObjectId(handle);
            item.OwnerId = owner;
            Objects.Add(handle, item);
            return item.ObjectId;
        }

        /// <summary>
        /// Reads a drawing: {"blocks": [names], "entities": [{"handle": hex, "type": "INSERT" or "LWPOLYLINE",
        /// "space": "model" or "paper", "layer", "block", "position": [x, y, z], "attributes": {tag: text},
        /// "vertices": [[x, y], ...]}]}.
        /// </summary>
        internal static Database Load(string fileName)
        {
            Database db = new Database { OriginalFileName = Path.GetFullPath(fileName) };
            JObject drawing = JObject.Parse(File.ReadAllText(fileName));
            JArray entities = (JArray)drawing["entities"] ?? new JArray();
            long Handle(JToken e) => long.Parse((string)e["handle"], NumberStyles.HexNumber);
            db.nextHandle = entities.Select(Handle).DefaultIfEmpty(0).Max() + 1;

            db.BlockTableId = db.Add(new BlockTable(), default(ObjectId));
            db.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace }, db.BlockTableId);
            db.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace }, db.BlockTableId);
            ObjectId Block(string name)
            {
                BlockTableRecord found = db.Objects.Values.OfType<BlockTableRecord>().FirstOrDefault(r => r.Name == name);
                return found != null ? found.ObjectId : db.Add(new BlockTableRecord { Name = name }, db.BlockTableId);
            }
            foreach (string name in drawing["blocks"] ?? new JArray())
                Block(name);

            foreach (JObject e in entities)
            {
                string type = (string)e["type"];
                Entity entity;
                if (type == "INSERT")
                {
                    double[] p = e["position"]?.ToObject<double[]>() ?? new double[3];
                    entity = new BlockReference { BlockTableRecord = Block((string)e["block"]), Position = new Point3d(p[0], p[1], p.Length > 2 ? p[2] : 0) };
                }
                else if (type == "LWPOLYLINE")
                    entity = new Polyline { Vertices = e["vertices"].ToObject<double[][]>().Select(v => new Point2d(v[0], v[1])).ToList() };
                else
                    throw new Runtime.Exception("Unknown entity type " + type);
                entity.Layer = (string)e["layer"] ?? "0";
                string space = (string)e["space"] == "paper" ? BlockTableRecord.PaperSpace : BlockTableRecord.ModelSpace;
                db.Add(entity, db.Layout(space).ObjectId, Handle(e));
                foreach (JProperty attribute in ((JObject)e["attributes"])?.Properties() ?? Enumerable.Empty<JProperty>())
                    ((BlockReference)entity).AttributeCollection.AppendAttribute(new AttributeReference { Tag = attribute.Name, TextString = (string)attribute.Value, Invisible = true });
            }
            return db;
        }
    }

    public class TransactionManager
    {
        internal TransactionManager(Database database) { Database = database; }
        internal Database Database { get; }
        /// <summary>The innermost open transaction.</summary>
        internal Transaction Top { get; set; }

        public Transaction StartTransaction() => Top = new Transaction(this, Top);
    }

    /// <summary>
    /// Objects change in place. Disposing a transaction that was not committed undoes its changes; committing a nested
    /// one hands its changes to the enclosing transaction, which still decides.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly TransactionManager manager;
        private readonly Transaction parent;
        private readonly List<Action> undo = new List<Action>();
        private readonly HashSet<DBObject> tracked = new HashSet<DBObject>();
        private bool closed;

        internal Transaction(TransactionManager manager, Transaction parent) { this.manager = manager; this.parent = parent; }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false);

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            DBObject found = manager.Database.Find(id);
            // An object opened ForRead is not guarded here, so changes to it are neither refused,
            // as AutoCAD refuses them with eNotOpenForWrite, nor undone when the transaction is
            // aborted.
            if (mode == OpenMode.ForWrite)
                Track(found);
            return found;
        }

        internal void Track(DBObject item)
        {
            if (tracked.Add(item))
            {
                DBObject saved = item.Snapshot();
                undo.Add(() => item.RestoreFrom(saved));
            }
        }

        /// <summary>Hands a new object to the transaction, so disposing it uncommitted takes the object out again.</summary>
        public void AddNewlyCreatedDBObject(DBObject item, bool add)
        {
            if (add)
                undo.Add(() => manager.Database.Objects.Remove(item.ObjectId.Handle));
        }

        public void Commit()
        {
            parent?.undo.AddRange(undo);
            undo.Clear();
            Close();
        }

        public void Dispose()
        {
            for (int i = undo.Count - 1; i >= 0; i--)
                undo[i]();
            undo.Clear();
            Close();
        }

        private void Close()
        {
            if (!closed)
            {
                closed = true;
                manager.Top = parent;
            }
        }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase => ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Database;
    }

    public static class SymbolUtilityServices
    {
        public static ObjectId GetBlockModelSpaceId(Database db) => db.Layout(BlockTableRecord.ModelSpace).ObjectId;
    }
}
