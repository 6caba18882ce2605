// Stand-in for the ToLua runtime (LuaInterface.LuaState): a Lua state on MoonSharp. Registered modules and
// classes are nested tables (a module and a class of one name share a table); C# objects reach Lua as userdata
// whose members are the functions and variables registered for their class and its registered base classes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;
using MoonSharp.Interpreter.Loaders;
using MoonSharp.Interpreter.Platforms;

namespace LuaInterface
{
    public class LuaState : IUserDataDescriptor
    {
        class ClassInfo
        {
            public Table table;
            public Dictionary<string, LuaCSFunction> getters = new Dictionary<string, LuaCSFunction>();
            public Dictionary<string, LuaCSFunction> setters = new Dictionary<string, LuaCSFunction>();
        }

        internal Script script;
        readonly Stack<Table> tables = new Stack<Table>();
        readonly Dictionary<Type, ClassInfo> classes = new Dictionary<Type, ClassInfo>();
        readonly List<string> searchPaths = new List<string>();
        readonly ConditionalWeakTable<object, DynValue> userdata = new ConditionalWeakTable<object, DynValue>();
        ClassInfo openClass;

        static LuaState()
        {
            // MoonSharp takes the engine stand-in's UnityEngine types for the engine itself, and would then look
            // for scripts in Resources and limit the platform; here it runs on plain .NET.
            typeof(PlatformAutoDetector).GetMethod("AutoDetectPlatformFlags", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            typeof(PlatformAutoDetector).GetProperty("IsRunningOnUnity").SetValue(null, false);
        }

        public LuaState()
        {
            script = new Script(CoreModules.Preset_Complete);
            script.Options.ScriptLoader = new FileSystemScriptLoader { ModulePaths = new string[0], IgnoreLuaPathGlobal = true };
            // Lua's print goes to the engine log.
            script.Options.DebugPrint = s => UnityEngine.Debug.Log(s);
        }

        public void BeginModule(string name)
        {
            tables.Push(name == null ? script.Globals : SubTable(tables.Peek(), name));
        }

        public void EndModule()
        {
            tables.Pop();
        }

        /// <summary>
        /// In this stub the baseType argument is not used, whereas ToLua uses it to chain the new
        /// class's metatable to the metatable of its base.
        /// </summary>
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            // Members are looked up along the .NET base chain, which holds every registered base.
            openClass = new ClassInfo { table = SubTable(tables.Peek(), name ?? t.Name) };
            classes[t] = openClass;
            tables.Push(openClass.table);
        }

        public void EndClass()
        {
            tables.Pop();
            openClass = null;
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            tables.Peek().Set(name, DynValue.NewCallback((ctx, args) => Invoke(name, func, args.GetArray()), name));
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null) openClass.getters[name] = get;
            if (set != null) openClass.setters[name] = set;
        }

        public void AddSearchPath(string fullPath)
        {
            searchPaths.Add(fullPath);
            ((ScriptLoaderBase)script.Options.ScriptLoader).ModulePaths = searchPaths.Select(p => Path.Combine(p, "?.lua")).ToArray();
        }

        /// <summary>
        /// The body is empty in this stub, whereas ToLua's Start does real setup work, such as
        /// opening its base Lua libraries.
        /// </summary>
        public void Start()
        {
            // MoonSharp opens the standard libraries when the state is created.
        }

        public object[] DoString(string chunk, string chunkName = "LuaState.cs")
        {
            return Run(() => script.DoString(chunk, null, chunkName));
        }

        public object[] DoFile(string fileName)
        {
            string name = fileName.EndsWith(".lua") ? fileName : fileName + ".lua";
            string path = searchPaths.Select(p => Path.Combine(p, name)).FirstOrDefault(File.Exists);
            if (path == null) throw new LuaException("cannot open " + fileName);
            return DoString(File.ReadAllText(path), fileName);
        }

        public LuaFunction GetFunction(string name, bool logMiss = true)
        {
            DynValue v = DynValue.NewTable(script.Globals);
            foreach (string part in name.Split('.')) v = v.Type == DataType.Table ? v.Table.Get(part) : DynValue.Nil;
            if (v.Type == DataType.Function || v.Type == DataType.ClrFunction) return new LuaFunction(this, v);
            if (logMiss) UnityEngine.Debug.LogWarning("Lua function " + name + " not exists");
            return null;
        }

        /// <summary>
        /// In this stub Dispose only drops the script reference, whereas ToLua's Dispose closes the
        /// native Lua state and releases the references it holds.
        /// </summary>
        public void Dispose()
        {
            script = null;
        }

        static Table SubTable(Table parent, string name)
        {
            DynValue v = parent.RawGet(name);
            if (v != null && v.Type == DataType.Table) return v.Table;
            Table t = new Table(parent.OwnerScript);
            parent.Set(name, DynValue.NewTable(t));
            return t;
        }

        // A Lua error escaping into C# surfaces as LuaException.
        internal object[] Run(Func<DynValue> call)
        {
            try
            {
                DynValue v = call();
                return v.Type == DataType.Tuple ? v.Tuple.Select(ToObject).ToArray() : v.Type == DataType.Void ? new object[0] : new[] { ToObject(v) };
            }
            catch (InterpreterException e)
            {
                throw new LuaException(e.DecoratedMessage ?? e.Message, e);
            }
        }

        // Calls a registered function on a new frame; whatever it throws reaches Lua as a Lua error.
        DynValue Invoke(string name, LuaCSFunction func, IList<DynValue> args)
        {
            LuaFrame frame = new LuaFrame(this, name, args);
            try
            {
                int n = func(frame.handle);
                List<DynValue> s = frame.stack;
                return n == 0 ? DynValue.Void : n == 1 ? s[s.Count - 1] : DynValue.NewTuple(s.GetRange(s.Count - n, n).ToArray());
            }
            catch (Exception e) when (!(e is InterpreterException))
            {
                throw new ScriptRuntimeException(e.Message);
            }
            finally
            {
                frame.Close();
            }
        }

        internal DynValue ToLuaValue(object o)
        {
            if (o == null) return DynValue.Nil;
            if (o is DynValue) return (DynValue)o;
            if (o is bool) return DynValue.NewBoolean((bool)o);
            if (o is string) return DynValue.NewString((string)o);
            if (o is LuaTable) return ((LuaTable)o).table;
            if (o is LuaFunction) return ((LuaFunction)o).function;
            Type t = o.GetType();
            TypeCode code = Type.GetTypeCode(t);
            if (!t.IsEnum && code >= TypeCode.SByte && code <= TypeCode.Decimal) return DynValue.NewNumber(Convert.ToDouble(o));
            return t.IsValueType ? UserData.Create(o, this) : userdata.GetValue(o, k => UserData.Create(k, this));
        }

        internal object ToObject(DynValue v)
        {
            switch (v.Type)
            {
                case DataType.Boolean: return v.Boolean;
                case DataType.Number: return v.Number;
                case DataType.String: return v.String;
                case DataType.Table: return new LuaTable(this, v);
                case DataType.Function:
                case DataType.ClrFunction: return new LuaFunction(this, v);
                case DataType.UserData: return v.UserData.Object;
                default: return null;
            }
        }

        // Lua numbers to the int/float/double the callee needs; any value but nil and false is true.
        internal static object ChangeType(object o, Type t)
        {
            if (t == typeof(bool)) return o != null && !false.Equals(o);
            if (o == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            return o is double && t != typeof(object) ? Convert.ChangeType(o, t) : o;
        }

        IEnumerable<ClassInfo> ClassesOf(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                ClassInfo c;
                if (classes.TryGetValue(t, out c)) yield return c;
            }
        }

        string IUserDataDescriptor.Name { get { return "object"; } }

        Type IUserDataDescriptor.Type { get { return typeof(object); } }

        DynValue IUserDataDescriptor.Index(Script s, object obj, DynValue key, bool isDirectIndexing)
        {
            if (key.Type != DataType.String) return null;
            foreach (ClassInfo c in ClassesOf(obj.GetType()))
            {
                LuaCSFunction get;
                if (c.getters.TryGetValue(key.String, out get)) return Invoke("get_" + key.String, get, new[] { ToLuaValue(obj) });
                DynValue v = c.table.RawGet(key.String);
                if (v != null) return v;
            }
            return null;
        }

        bool IUserDataDescriptor.SetIndex(Script s, object obj, DynValue key, DynValue value, bool isDirectIndexing)
        {
            if (key.Type != DataType.String) return false;
            foreach (ClassInfo c in ClassesOf(obj.GetType()))
            {
                LuaCSFunction set;
                if (!c.setters.TryGetValue(key.String, out set)) continue;
                Invoke("set_" + key.String, set, new[] { ToLuaValue(obj), value });
                return true;
            }
            return false;
        }

        string IUserDataDescriptor.AsString(object obj)
        {
            return obj.ToString();
        }

        DynValue IUserDataDescriptor.MetaIndex(Script s, object obj, string metaname)
        {
            return ClassesOf(obj.GetType()).Select(c => c.table.RawGet(metaname)).FirstOrDefault(v => v != null);
        }

        bool IUserDataDescriptor.IsTypeCompatible(Type type, object obj)
        {
            return type.IsInstanceOfType(obj);
        }
    }

    // The call in progress that a LuaCSFunction's IntPtr stands for: its arguments, then the values it pushes.
    internal class LuaFrame
    {
        static readonly ConcurrentDictionary<IntPtr, LuaFrame> live = new ConcurrentDictionary<IntPtr, LuaFrame>();
        static long lastHandle;

        public readonly IntPtr handle;
        public readonly LuaState state;
        public readonly string name;
        public readonly List<DynValue> stack;

        public LuaFrame(LuaState state, string name, IList<DynValue> args)
        {
            this.state = state;
            this.name = name;
            stack = new List<DynValue>(args);
            handle = new IntPtr(Interlocked.Increment(ref lastHandle));
            live[handle] = this;
        }

        public static LuaFrame Get(IntPtr L)
        {
            return live[L];
        }

        public DynValue Arg(int i)
        {
            if (i < 0) i = stack.Count + 1 + i;
            return i >= 1 && i <= stack.Count ? stack[i - 1] : DynValue.Nil;
        }

        public void Close()
        {
            LuaFrame f;
            live.TryRemove(handle, out f);
        }
    }
}
