// Stand-in for the video server behind the client SDK (Dranetia.Serenity): one truth for every process of a run. What
// clients write to the seeded systems is kept in one state file beside the seed, written on each change and read again
// when another process has changed it.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Threading;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public partial class SerenityStore
    {
        /// <summary>Each seed's state file (and its watch) for the life of the process.</summary>
        private static readonly Dictionary<string, StateFile> StateFiles = new Dictionary<string, StateFile>(StringComparer.Ordinal);

        [NonSerialized]
        private StateFile _state;

        /// <summary>The state file of a seed: beside it, "NAME.state.json" for the seed "NAME.json".</summary>
        internal static string StatePathOf(string seedPath) => Path.ChangeExtension(Path.GetFullPath(seedPath), ".state.json");

        /// <summary>
        /// The seed's systems are filled: from now on the run's state file is written on each change and read again on
        /// each request, and every second what another process wrote is read (a change here is written by the change itself).
        /// The state as seeded is written at once if there is none yet: a save then knows the fields it changed.
        /// </summary>
        private static void OpenState(string seedPath, IEnumerable<SerenityStore> stores)
        {
            var file = new StateFile(Path.GetFullPath(seedPath), stores.ToList());
            lock (StateFiles)
            {
                StateFiles[file.Path] = file;
            }

            file.Read(true);
            foreach (var store in file.Stores)
            {
                store._state = file;
            }

            file.Write(false);
            file.Watch();
        }

        /// <summary>Takes in what another process of the run wrote since this one last looked.</summary>
        internal void SyncState() => _state?.Read(false);

        /// <summary>
        /// A change made here: made on the latest state of the run and written before another process writes. The item
        /// given (a resource being saved) keeps the fields changed here across the read of what another process wrote.
        /// </summary>
        internal T Change<T>(Func<T> change, object item = null) => _state == null ? change() : _state.Change(change, this, item);

        /// <summary>
        /// The state file of one seed, for all its systems: { "stamp": the writer's mark, "systems": { address: graph } }.
        /// A process writes it whole, one process at a time, and reads it again only when the file has changed since it
        /// last wrote or read it.
        /// </summary>
        private sealed class StateFile
        {
            private readonly object _sync = new object();
            private string _written;
            private string _stamp;
            private DateTime _seenTime;
            private long _seenLength = -1;
            private Timer _watch;
            private FileStream _lockFile;

            public StateFile(string seedPath, List<SerenityStore> stores)
            {
                SeedPath = seedPath;
                Path = StatePathOf(seedPath);
                Stores = stores;
            }

            public string SeedPath { get; }

            public string Path { get; }

            public List<SerenityStore> Stores { get; }

            /// <summary>Every second: what another process wrote is read (what changed here is written by the change, not by the watch).</summary>
            public void Watch()
            {
                _watch = new Timer(_ =>
                {
                    try
                    {
                        Read(false);
                    }
                    catch (Exception e)
                    {
                        // A subscriber's failure on this timer's thread would end the process.
                        Trace.TraceWarning("The run's state file {0} was not watched: {1}", Path, e);
                    }
                }, null, 1000, 1000);
            }

            /// <summary>
            /// Holds the lock file while what another process wrote is read (in place; the item keeps the fields this
            /// process changed since it last wrote or read the file), the change is made and written. What the read
            /// brought reaches subscribers once the lock is let go.
            /// </summary>
            public T Change<T>(Func<T> change, SerenityStore store, object item)
            {
                var read = new List<KeyValuePair<SerenityStore, StoreEvent>>();
                try
                {
                    lock (_sync)
                    using (LockFile())
                    {
                        StateGraph kept = null;
                        JObject own = null, last = null;
                        if (item != null && Changed())
                        {
                            lock (store._lock)
                            {
                                last = LastSeen();
                                own = (kept = new StateGraph(store)).Own(item, last?[store.Address] as JObject);
                            }
                        }

                        Read(false, read, last);
                        if (own != null)
                        {
                            lock (store._lock)
                            {
                                kept.Refill(item, own);
                            }
                        }

                        var result = change();
                        Write();
                        return result;
                    }
                }
                finally
                {
                    // What the read brought is told once the lock is let go, even when the change was refused.
                    read.ForEach(e => e.Key.Deliver(e.Value));
                }
            }

            /// <summary>
            /// Writes the systems if they differ from the file as last written or read. A change made here (within
            /// <see cref="Change{T}"/>, which read the file first) is written at once; otherwise (the state a process
            /// starts with) what another process wrote is read first, and nothing is written over a file that changed meanwhile.
            /// </summary>
            public void Write(bool changedHere = true)
            {
                if (!changedHere)
                {
                    Read(false);
                }

                try
                {
                    lock (_sync)
                    using (LockFile())
                    {
                        if (!changedHere && Changed())
                        {
                            return;
                        }

                        var systems = new JObject();
                        foreach (var store in Stores)
                        {
                            lock (store._lock)
                            {
                                systems[store.Address] = new StateGraph(null).Write(store);
                            }
                        }

                        // A run whose seed is gone has ended: nothing is kept for it any more.
                        var text = systems.ToString(Formatting.None);
                        if (text == _written || !File.Exists(SeedPath))
                        {
                            return;
                        }

                        // Written whole beside the file and renamed over it, so no process reads half of it.
                        var stamp = Guid.NewGuid().ToString("N");
                        var written = Path + "." + stamp;
                        try
                        {
                            File.WriteAllText(written, new JObject { ["stamp"] = stamp, ["systems"] = systems }.ToString(Formatting.None));
                            if (File.Exists(Path))
                            {
                                File.Replace(written, Path, null);
                            }
                            else
                            {
                                File.Move(written, Path);
                            }
                        }
                        finally
                        {
                            File.Delete(written);
                        }

                        _written = text;
                        _stamp = stamp;
                        See();
                    }
                }
                catch (Exception e)
                {
                    // The state of a run is kept beside what the clients asked for: their call goes on.
                    Trace.TraceWarning("The run's state file {0} was not written: {1}", Path, e);
                }
            }

            /// <summary>
            /// Reads the file if another process wrote it since (at the start: if it exists) into the systems. The events
            /// it brought go to the list given (to be told later), else to subscribers now. The systems as last seen are
            /// parsed here unless the caller has them.
            /// </summary>
            public void Read(bool first, List<KeyValuePair<SerenityStore, StoreEvent>> later = null, JObject last = null)
            {
                var changed = later ?? new List<KeyValuePair<SerenityStore, StoreEvent>>();
                try
                {
                    lock (_sync)
                    {
                        if (!Changed())
                        {
                            return;
                        }

                        // The file as it stands before it is read: one replaced meanwhile is read again next time.
                        var seen = new FileInfo(Path);
                        var seenTime = seen.LastWriteTimeUtc;
                        var seenLength = seen.Length;
                        JObject file;
                        using (var stream = Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        using (var reader = new StreamReader(stream))
                        {
                            file = Load(reader);
                        }

                        _seenTime = seenTime;
                        _seenLength = seenLength;
                        if ((string)file["stamp"] == _stamp && !first)
                        {
                            return;
                        }

                        last = first ? null : last ?? LastSeen();
                        foreach (var store in Stores)
                        {
                            if (file["systems"]?[store.Address] is JObject graph)
                            {
                                lock (store._lock)
                                {
                                    var before = store._events.ToDictionary(e => e.ID, e => e.Ack_State);
                                    new StateGraph(store).Read(graph, last?[store.Address] as JObject);
                                    changed.AddRange(store._events.Where(e => !before.TryGetValue(e.ID, out var state) || state != e.Ack_State)
                                        .Select(e => new KeyValuePair<SerenityStore, StoreEvent>(store, e)));
                                }
                            }
                        }

                        _stamp = (string)file["stamp"];
                        _written = file["systems"]?.ToString(Formatting.None);
                    }
                }
                catch (Exception e)
                {
                    Trace.TraceWarning("The run's state file {0} was not read: {1}", Path, e);
                }

                // What another process recorded or changed reaches this process's subscribers as it reached its own.
                foreach (var item in first || later != null ? Enumerable.Empty<KeyValuePair<SerenityStore, StoreEvent>>() : changed)
                {
                    item.Key.Deliver(item.Value);
                }
            }

            /// <summary>
            /// The run's writers take turns: each holds the lock file beside the state file while it writes (made only
            /// if none is there, so it holds across processes; one left by a process that ended holding it is taken over
            /// once 10 s old, and a writer waits longer than that for it).
            /// Called under the sync lock: a lock file this process holds already (a write within a change) is held on.
            /// </summary>
            private IDisposable LockFile()
            {
                if (_lockFile?.CanWrite == true)
                {
                    return null;
                }

                var path = Path + ".lock";
                for (var attempt = 0; ; attempt++)
                {
                    try
                    {
                        return _lockFile = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                    }
                    catch (IOException) when (attempt < 1500)
                    {
                        var held = new FileInfo(path);
                        if (held.Exists && DateTime.UtcNow - held.LastWriteTimeUtc > TimeSpan.FromSeconds(10))
                        {
                            File.Delete(path);
                        }

                        Thread.Sleep(10);
                    }
                }
            }

            /// <summary>The systems as this process last wrote or read them (null before either).</summary>
            private JObject LastSeen() => _written == null ? null : Load(new StringReader(_written));

            /// <summary>JSON as the state is written: dates stay text.</summary>
            private static JObject Load(TextReader text) => JObject.Load(new JsonTextReader(text) { DateParseHandling = DateParseHandling.None });

            /// <summary>The file exists and is not as this process last wrote or read it.</summary>
            private bool Changed()
            {
                var info = new FileInfo(Path);
                return info.Exists && (info.LastWriteTimeUtc != _seenTime || info.Length != _seenLength);
            }

            private void See()
            {
                var info = new FileInfo(Path);
                _seenTime = info.LastWriteTimeUtc;
                _seenLength = info.Length;
            }

            /// <summary>Opens the file, waiting while another process of the run holds it.</summary>
            private FileStream Open(FileMode mode, FileAccess access, FileShare share)
            {
                for (var attempt = 0; ; attempt++)
                {
                    try
                    {
                        return new FileStream(Path, mode, access, share);
                    }
                    catch (IOException) when (attempt < 100 && File.Exists(Path))
                    {
                        Thread.Sleep(20);
                    }
                }
            }
        }

        /// <summary>
        /// A system's object graph as JSON: every instance field of each object, except what belongs to this process
        /// (locks, subscribers, handlers, threads, sessions, and fields marked NonSerialized). An object reached again is
        /// written as a reference to its key: a resource's key is its type and id, another object's the place it was
        /// first reached at. Reading fills the objects the system holds under the same keys, so what clients hold stays
        /// the system's; objects it lacks are made.
        /// </summary>
        private sealed class StateGraph
        {
            private static readonly object Keep = new object();
            private static readonly string[] ProcessNamespaces =
                { "System.Threading", "System.Net", "System.IO", "System.Reflection", "System.Diagnostics", "System.Windows.Media", "System.Windows.Threading", "System.Reactive", "GalaSoft" };

            private readonly SerenityStore _target;
            private readonly Dictionary<object, string> _keys = new Dictionary<object, string>(new IdentityComparer());
            private readonly Dictionary<string, object> _objects = new Dictionary<string, object>(StringComparer.Ordinal);
            private readonly Dictionary<string, object> _read = new Dictionary<string, object>(StringComparer.Ordinal);
            private readonly Dictionary<string, JObject> _last = new Dictionary<string, JObject>(StringComparer.Ordinal);

            /// <summary>A graph to write (no target), or to read into the target system.</summary>
            public StateGraph(SerenityStore target)
            {
                _target = target;
            }

            public JObject Write(SerenityStore store) => (JObject)Write(store, typeof(SerenityStore), "store", true);

            /// <summary>
            /// Keys the objects the system holds (as its own graph names them), then fills them from the file's graph: with
            /// the graph as this process last wrote or read it given, only the fields the file changed since (what this
            /// process changed meanwhile and another did not stays).
            /// </summary>
            public void Read(JObject graph, JObject last = null)
            {
                foreach (var seen in last?.Descendants().OfType<JObject>().Where(o => o["$key"] != null) ?? Enumerable.Empty<JObject>())
                {
                    _last[(string)seen["$key"]] = seen;
                }

                Write(_target);
                _read[StoreKey(_target)] = _target;
                Fill(_target, graph);
            }

            /// <summary>
            /// Keys the objects the system holds and answers the item's own JSON: the fields that differ from the item in
            /// the graph given (as this process last wrote or read it), each other resource it reaches as a reference to
            /// it, so that filling the item again changes no other resource and no field another process changed.
            /// </summary>
            public JObject Own(object item, JObject last)
            {
                var graph = Write(_target);
                var key = _keys.TryGetValue(item, out var known) ? known : null;
                var own = Find(graph, key);
                var was = Find(last, key);
                foreach (var same in own?.Properties().Where(p => JToken.DeepEquals(p.Value, was?[p.Name])).ToList() ?? new List<JProperty>())
                {
                    same.Remove();
                }

                return own;
            }

            /// <summary>Fills the item again from its own JSON, with the objects it held when that was written.</summary>
            public void Refill(object item, JObject own)
            {
                _read[StoreKey(_target)] = _target;
                Fill(item, own);
            }

            /// <summary>The object of the key within a graph, each other resource it reaches as a reference to it.</summary>
            private JObject Find(JObject graph, string key)
            {
                var found = key == null ? null : graph?.Descendants().OfType<JObject>().FirstOrDefault(o => (string)o["$key"] == key);
                foreach (var other in found?.Descendants().OfType<JObject>().Where(o => IsResourceKey((string)o["$key"])).ToList() ?? new List<JObject>())
                {
                    other.Replace(new JObject { ["$ref"] = other["$key"] });
                }

                return found;
            }

            private static string StoreKey(SerenityStore store) => "store:" + store.Address;

            private bool IsResourceKey(string key) =>
                key != null && _objects.TryGetValue(key, out var value) && IdOf(value) is string id && key == value.GetType().FullName + ":" + id;

            private JToken Write(object value, Type declared, string place, bool root = false)
            {
                if (value == null)
                {
                    return JValue.CreateNull();
                }

                var type = value.GetType();
                if (IsPlain(type))
                {
                    var plain = Plain(value);
                    return type == (Nullable.GetUnderlyingType(declared) ?? declared) || value is string || value is bool
                        ? plain
                        : new JObject { ["$type"] = type.AssemblyQualifiedName, ["$value"] = plain };
                }

                if (value is SerenityStore other && !root)
                {
                    return new JObject { ["$ref"] = StoreKey(other) };
                }

                if (_keys.TryGetValue(value, out var known))
                {
                    return new JObject { ["$ref"] = known };
                }

                var json = new JObject { ["$type"] = type.AssemblyQualifiedName };
                if (!type.IsValueType)
                {
                    var key = root ? StoreKey((SerenityStore)value) : IdOf(value) is string id ? type.FullName + ":" + id : place;
                    key = _objects.ContainsKey(key) ? place : key;
                    _keys[value] = key;
                    _objects[key] = value;
                    json["$key"] = key;
                }

                if (value is JToken token)
                {
                    json["$json"] = token.ToString(Formatting.None);
                }
                else if (value is IDictionary dictionary)
                {
                    var types = ItemTypes(type, typeof(IDictionary<,>)) ?? new[] { typeof(object), typeof(object) };
                    var entries = new JArray();
                    var held = new List<DictionaryEntry>();
                    for (var entry = dictionary.GetEnumerator(); entry.MoveNext();)
                    {
                        held.Add(entry.Entry);
                    }

                    foreach (var entry in held.Where(e => !IsOfProcess(e.Value)))
                    {
                        var at = place + "[" + entries.Count + "]";
                        entries.Add(new JArray(Write(entry.Key, types[0], at + "k"), Write(entry.Value, types[1], at + "v")));
                    }

                    json["$entries"] = entries;
                }
                else if (value is IEnumerable items && IsCollection(type))
                {
                    var itemType = type.IsArray ? type.GetElementType() : ItemTypes(type, typeof(ICollection<>))?[0] ?? typeof(object);
                    json["$items"] = new JArray(new ArrayList(items as ICollection ?? items.Cast<object>().ToList()).Cast<object>()
                        .Where(item => !IsOfProcess(item)).Select((item, i) => Write(item, itemType, place + "[" + i + "]")));
                }
                else
                {
                    foreach (var field in Fields(type))
                    {
                        var fieldValue = field.Value.GetValue(value);
                        if (!IsOfProcess(fieldValue))
                        {
                            json[field.Key] = Write(fieldValue, field.Value.FieldType, place + "." + field.Key);
                        }
                    }
                }

                return json;
            }

            private object Read(JToken token, Type declared, object current)
            {
                if (token == null || token.Type == JTokenType.Null)
                {
                    return null;
                }

                if (!(token is JObject json))
                {
                    return FromPlain(token, declared);
                }

                if (json["$ref"] is JToken reference)
                {
                    var key = (string)reference;
                    return key.StartsWith("store:", StringComparison.Ordinal) && Hosts.TryGetValue(key.Substring(6), out var store) ? store
                        : _read.TryGetValue(key, out var read) ? read
                        : _objects.TryGetValue(key, out var held) ? held : Keep;
                }

                var type = TypeOf((string)json["$type"]);
                if (type == null)
                {
                    return Keep;
                }

                if (json["$value"] is JToken plain)
                {
                    return FromPlain(plain, type);
                }

                if (json["$json"] is JToken text)
                {
                    return JToken.Parse((string)text);
                }

                var ownKey = (string)json["$key"];
                var instance = ownKey != null && _objects.TryGetValue(ownKey, out var same) && same.GetType() == type ? same : null;
                if (json["$items"] is JArray items)
                {
                    return ReadItems(type, items, instance, ownKey);
                }

                instance = instance ?? New(type);
                if (instance == null)
                {
                    return Keep;
                }

                if (ownKey != null)
                {
                    _read[ownKey] = instance;
                }

                if (json["$entries"] is JArray entries && instance is IDictionary dictionary)
                {
                    var types = ItemTypes(type, typeof(IDictionary<,>)) ?? new[] { typeof(object), typeof(object) };
                    var pairs = entries.OfType<JArray>().Select(e => (key: Read(e[0], types[0], null), value: Read(e[1], types[1], null)))
                        .Where(e => e.key != null && e.key != Keep && e.value != Keep).ToList();
                    dictionary.Clear();
                    foreach (var pair in pairs)
                    {
                        dictionary[pair.key] = pair.value;
                    }

                    return instance;
                }

                Fill(instance, json);
                return instance;
            }

            private void Fill(object instance, JObject json)
            {
                // Only an object this process holds keeps its own fields; one made here takes all of them.
                var before = json["$key"] is JToken key && _last.TryGetValue((string)key, out var seen)
                    && _objects.TryGetValue((string)key, out var held) && ReferenceEquals(held, instance) ? seen : null;
                foreach (var field in Fields(instance.GetType()))
                {
                    if (json.TryGetValue(field.Key, out var token) && !(before != null && JToken.DeepEquals(token, before[field.Key])))
                    {
                        var value = Read(token, field.Value.FieldType, field.Value.GetValue(instance));
                        if (value != Keep && (value == null || field.Value.FieldType.IsInstanceOfType(value)))
                        {
                            field.Value.SetValue(instance, value);
                        }
                    }
                }
            }

            /// <summary>A list or set: the one held (emptied and filled again), else a new one.</summary>
            private object ReadItems(Type type, JArray json, object instance, string key)
            {
                var itemType = type.IsArray ? type.GetElementType() : ItemTypes(type, typeof(ICollection<>))?[0] ?? typeof(object);
                var add = type.GetMethod("Add", new[] { itemType }) ?? (instance is IList ? typeof(IList).GetMethod("Add") : null);
                var clear = type.GetMethod("Clear", Type.EmptyTypes);
                var reuse = instance != null && add != null && clear != null && !(instance is IList list && (list.IsReadOnly || list.IsFixedSize));
                var made = type.IsArray ? null : reuse ? instance : New(type);
                if (key != null && made != null)
                {
                    _read[key] = made;
                }

                var items = json.Select(item => Read(item, itemType, null)).Where(item => item != Keep).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(itemType, items.Count);
                    items.Select((item, i) => (item, i)).ToList().ForEach(e => array.SetValue(e.item, e.i));
                    return array;
                }

                if (made == null || add == null)
                {
                    return Keep;
                }

                clear?.Invoke(made, null);
                items.ForEach(item => add.Invoke(made, new[] { item }));
                return made;
            }

            private static Type TypeOf(string name)
            {
                try
                {
                    return Type.GetType(name, false);
                }
                catch (Exception e) when (e is IOException || e is BadImageFormatException || e is TypeLoadException)
                {
                    return null;
                }
            }

            /// <summary>A new object of the type: by its parameterless constructor, else bare with fresh locks.</summary>
            private static object New(Type type)
            {
                if (type.IsValueType)
                {
                    return Activator.CreateInstance(type);
                }

                var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (constructor != null)
                {
                    return constructor.Invoke(null);
                }

                if (type.IsAbstract || type.IsInterface)
                {
                    return null;
                }

                var instance = FormatterServices.GetUninitializedObject(type);
                foreach (var field in Fields(type, true).Where(f => f.Value.FieldType == typeof(object)))
                {
                    field.Value.SetValue(instance, new object());
                }

                return instance;
            }

            private static Dictionary<string, FieldInfo> Fields(Type type, bool all = false)
            {
                var fields = new Dictionary<string, FieldInfo>(StringComparer.Ordinal);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (all || (!field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType)))
                        {
                            fields[fields.ContainsKey(field.Name) ? t.Name + "." + field.Name : field.Name] = field;
                        }
                    }
                }

                return fields;
            }

            /// <summary>What only this process holds: a lock, a handler, a thread, a session, a listener, a stream, an image.</summary>
            private static bool IsOfProcess(object value)
            {
                var type = value?.GetType();
                return type != null && (type == typeof(object) || value is Delegate || value is Transport.SerenityClient || value is StoreSystem
                                        || value is StoreEventNotifier || value is SerenityHttpServer
                                        || (!type.IsValueType && ProcessNamespaces.Any(n => (type.Namespace ?? string.Empty).StartsWith(n, StringComparison.Ordinal))));
            }

            private static bool IsPlain(Type type) =>
                type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(DateTimeOffset)
                || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(Version) || type == typeof(Uri) || type == typeof(byte[]);

            private static bool IsCollection(Type type) =>
                type.IsArray || typeof(IList).IsAssignableFrom(type) || ItemTypes(type, typeof(ICollection<>)) != null;

            private static JToken Plain(object value)
            {
                switch (value)
                {
                    case Enum e: return new JValue(e.ToString());
                    case DateTime d: return new JValue(d.ToString("o", CultureInfo.InvariantCulture));
                    case DateTimeOffset d: return new JValue(d.ToString("o", CultureInfo.InvariantCulture));
                    case TimeSpan t: return new JValue(t.ToString("c", CultureInfo.InvariantCulture));
                    case byte[] b: return new JValue(Convert.ToBase64String(b));
                    case Guid _:
                    case Version _:
                    case Uri _:
                        return new JValue(value.ToString());
                    default: return new JValue(value);
                }
            }

            private static object FromPlain(JToken token, Type type)
            {
                type = Nullable.GetUnderlyingType(type) ?? type;
                var text = token.Type == JTokenType.String ? (string)token : null;
                if (type.IsEnum)
                {
                    return Enum.Parse(type, text);
                }

                if (type == typeof(DateTime))
                {
                    return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }

                if (type == typeof(DateTimeOffset))
                {
                    return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }

                if (type == typeof(TimeSpan))
                {
                    return TimeSpan.ParseExact(text, "c", CultureInfo.InvariantCulture);
                }

                if (type == typeof(byte[]))
                {
                    return Convert.FromBase64String(text);
                }

                if (type == typeof(Guid))
                {
                    return Guid.Parse(text);
                }

                if (type == typeof(Version))
                {
                    return new Version(text);
                }

                if (type == typeof(Uri))
                {
                    return new Uri(text, UriKind.RelativeOrAbsolute);
                }

                return type == typeof(object) || !IsPlain(type) ? ((JValue)token).Value : token.ToObject(type);
            }

            private static Type[] ItemTypes(Type type, Type generic) =>
                (type.IsGenericType && type.GetGenericTypeDefinition() == generic ? type : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == generic))
                ?.GetGenericArguments();

            /// <summary>A resource's id ("ID" or "Id"), or null for an object that has none.</summary>
            private static string IdOf(object value)
            {
                try
                {
                    var property = value.GetType().GetProperty("ID", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                   ?? value.GetType().GetProperty("Id", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    return property?.PropertyType == typeof(string) && property.GetIndexParameters().Length == 0 ? property.GetValue(value) as string : null;
                }
                catch (Exception e) when (e is TargetInvocationException || e is AmbiguousMatchException)
                {
                    return null;
                }
            }

            private sealed class IdentityComparer : IEqualityComparer<object>
            {
                public new bool Equals(object x, object y) => ReferenceEquals(x, y);

                public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
