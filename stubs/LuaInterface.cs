// Stand-in for the ToLua runtime, which is not served: only the members that this project calls, over
// KeraLua's real Lua 5.4. A wrap's error is raised in Lua, as raising it inside a C# catch kills the process.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;
using NativeLuaFunction = KeraLua.LuaFunction;

namespace LuaInterface
{
	public delegate int LuaCSFunction(IntPtr L);

	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	public class LuaState
	{
		// Raises the message after an error marker that a function, getter or setter returns, and
		// indexes the vars of the class and of its objects.
		const string EndClassChunk = @"local name, cls, get, set, marker = ...
local function wrap(f)
	return function(...)
		local result, message = f(...)
		if rawequal(result, marker) then error(message, 2) end
		return result
	end
end
for _, t in ipairs({cls, get, set}) do
	for k, f in pairs(t) do t[k] = wrap(f) end
end
function cls.__index(o, k)
	if get[k] then return get[k](o) end
	return rawget(cls, k)
end
function cls.__newindex(o, k, v)
	if set[k] then return set[k](o, v)
	elseif get[k] then error(k .. ' is read-only', 2)
	else rawset(o, k, v) end
end
_G[name] = setmetatable(cls, {__index = cls.__index, __newindex = cls.__newindex})";
		static readonly List<NativeLuaFunction> functions = new List<NativeLuaFunction>();
		readonly Lua lua = new Lua();

		// Leaves the name, the class table (its objects' metatable), getters and setters on the stack.
		public void BeginClass(Type type, Type baseType)
		{
			lua.PushString(type.Name);
			lua.NewTable();
			lua.PushCopy(-1);
			lua.SetField((int)LuaRegistry.Index, type.FullName);
			lua.NewTable();
			lua.NewTable();
		}

		public void RegFunction(string name, LuaCSFunction func)
		{
			Push(func);
			lua.SetField(-4, name);
		}

		public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
		{
			Push(get);
			lua.SetField(-3, name);
			if (set == null) return;
			Push(set);
			lua.SetField(-2, name);
		}

		public void EndClass()
		{
			lua.LoadString(EndClassChunk, "EndClass");
			lua.Insert(-5);
			lua.PushCopy((int)LuaRegistry.Index);
			ThrowIfFailed(lua, lua.PCall(5, 0, 0) != LuaStatus.OK);
		}

		public void DoFile(string fileName)
		{
			ThrowIfFailed(lua, lua.DoFile(fileName));
		}

		void Push(LuaCSFunction func)
		{
			NativeLuaFunction function = new NativeLuaFunction(func);
			functions.Add(function);
			lua.PushCFunction(function);
		}

		internal static void ThrowIfFailed(Lua lua, bool failed)
		{
			if (!failed) return;
			string message = lua.ToString(-1);
			lua.Pop(1);
			throw new Exception(message);
		}
	}

	public class LuaFunction
	{
		internal Lua lua;
		internal int reference;

		public void Call(params object[] args)
		{
			lua.RawGetInteger(LuaRegistry.Index, reference);
			foreach (object arg in args)
			{
				if (arg == null) lua.PushNil();
				else if (arg is string) lua.PushString((string)arg);
				else if (arg is int) lua.PushInteger((int)arg);
				else ToLua.PushObject(lua.Handle, arg);
			}
			LuaState.ThrowIfFailed(lua, lua.PCall(args.Length, 0, 0) != LuaStatus.OK);
		}
	}

	public static class ToLua
	{
		// Each userdata holds the index of its object here.
		static readonly List<object> objects = new List<object>();

		public static void CheckArgsCount(IntPtr L, int count)
		{
			int top = Lua.FromIntPtr(L).GetTop();
			if (top != count) throw new ArgumentException(string.Format("wrong number of arguments: {0} expected, got {1}", count, top));
		}

		public static object CheckObject(IntPtr L, int stackPos, Type type)
		{
			object obj = ToObject(L, stackPos);
			if (Lua.FromIntPtr(L).Type(stackPos) == LuaType.Nil || type.IsInstanceOfType(obj)) return obj;
			throw ArgumentError(L, stackPos, type.Name);
		}

		public static string CheckString(IntPtr L, int stackPos)
		{
			return CheckType(L, stackPos, LuaType.String).ToString(stackPos);
		}

		public static string[] CheckStringArray(IntPtr L, int stackPos)
		{
			Lua lua = CheckType(L, stackPos, LuaType.Table);
			string[] array = new string[lua.RawLen(stackPos)];
			for (int i = 0; i < array.Length; i++)
			{
				if (lua.RawGetInteger(stackPos, i + 1) != LuaType.String) throw ArgumentError(L, stackPos, "string[]");
				array[i] = lua.ToString(-1);
				lua.Pop(1);
			}
			return array;
		}

		public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
		{
			Lua lua = CheckType(L, stackPos, LuaType.Function);
			lua.PushCopy(stackPos);
			return new LuaFunction { lua = lua.MainThread, reference = lua.Ref(LuaRegistry.Index) };
		}

		public static object ToObject(IntPtr L, int stackPos)
		{
			Lua lua = Lua.FromIntPtr(L);
			return lua.Type(stackPos) == LuaType.UserData ? objects[Marshal.ReadInt32(lua.ToUserData(stackPos))] : null;
		}

		public static void PushObject(IntPtr L, object o)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (o == null)
			{
				lua.PushNil();
				return;
			}
			if (!objects.Contains(o)) objects.Add(o);
			Marshal.WriteInt32(lua.NewUserData(sizeof(int)), objects.IndexOf(o));
			lua.GetField(LuaRegistry.Index, o.GetType().FullName);
			lua.SetMetaTable(-2);
		}

		internal static Lua CheckType(IntPtr L, int stackPos, LuaType type)
		{
			Lua lua = Lua.FromIntPtr(L);
			if (lua.Type(stackPos) != type) throw ArgumentError(L, stackPos, lua.TypeName(type));
			return lua;
		}

		internal static ArgumentException ArgumentError(IntPtr L, int stackPos, string expected)
		{
			Lua lua = Lua.FromIntPtr(L);
			return new ArgumentException(string.Format("bad argument #{0} ({1} expected, got {2})", stackPos, expected, lua.TypeName(lua.Type(stackPos))));
		}
	}

	public static class LuaDLL
	{
		public static double luaL_checknumber(IntPtr L, int stackPos)
		{
			// The C API's luaL_checknumber raises a Lua error here, but this stub throws an
			// ArgumentException whose message has no function name.
			double? number = Lua.FromIntPtr(L).ToNumberX(stackPos);
			if (number == null) throw ToLua.ArgumentError(L, stackPos, "number");
			return number.Value;
		}

		public static bool luaL_checkboolean(IntPtr L, int stackPos)
		{
			return ToLua.CheckType(L, stackPos, LuaType.Boolean).ToBoolean(stackPos);
		}

		public static void lua_pushinteger(IntPtr L, long n)
		{
			Lua.FromIntPtr(L).PushInteger(n);
		}

		public static void lua_pushstring(IntPtr L, string str)
		{
			Lua.FromIntPtr(L).PushString(str);
		}

		public static void lua_pushnil(IntPtr L)
		{
			Lua.FromIntPtr(L).PushNil();
		}

		public static void lua_pushboolean(IntPtr L, bool value)
		{
			Lua.FromIntPtr(L).PushBoolean(value);
		}

		// Returns the error marker, the registry table, which scripts don't see, and the message.
		public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
		{
			// ToLua raises the Lua error at this point, but this stub returns the marker and the
			// message as two results, and the EndClass wrapper turns them into the error.
			Lua lua = Lua.FromIntPtr(L);
			lua.PushCopy((int)LuaRegistry.Index);
			lua.PushString(msg ?? e.Message);
			return 2;
		}
	}
}
