/// <summary>
/// Exposes LuaFramework.GameManager to Lua through ToLua. Register declares a Lua class with
/// System.Object as its base and binds each Lua-visible name to a static callback. Each callback
/// reads its arguments from the Lua stack L, calls the matching GameManager member and returns how
/// many values it pushed back. Instance methods expect the GameManager object at stack slot 1,
/// while static ones start their own arguments at slot 1. Most callbacks catch C# exceptions and
/// turn them into Lua errors with toluaL_exception.
/// </summary>
public class LuaFramework_GameManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// The RegFunction and RegVar calls made between BeginClass and EndClass are what populate
		// the GameManager class for Lua.
		L.BeginClass(typeof(LuaFramework.GameManager), typeof(System.Object));
		L.RegFunction("CheckVersion", CheckVersion);
		L.RegFunction("BeginLoadTime", BeginLoadTime);
		L.RegFunction("EndLoadTime", EndLoadTime);
		L.RegFunction("Start", Start);
		L.RegFunction("AutoLogin", AutoLogin);
		L.RegFunction("SetBRebuild", SetBRebuild);
		L.RegFunction("ReloadAssetBundles", ReloadAssetBundles);
		L.RegFunction("DownloadGameModule", DownloadGameModule);
		L.RegFunction("__tostring", Lua_ToString);
		// inst has both a getter and a setter, so Lua can read and assign it. BigVersionUpdated
		// passes null as its setter, so Lua can only read it.
		L.RegVar("inst", get_inst, set_inst);
		L.RegVar("BigVersionUpdated", get_BigVersionUpdated, null);
		L.EndClass();
	}

	/// <summary>
	/// This attribute marks the static method as a native Lua callback, which ahead-of-time
	/// compiled builds need in order to call it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CheckVersion(System.IntPtr L)
	{
		try
		{
			// Exactly four values are required: the GameManager at slot 1, then three numbers.
			// luaL_checknumber yields a double, and the int cast truncates toward zero, so 2.9
			// becomes 2.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.GameManager obj = (LuaFramework.GameManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.GameManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			obj.CheckVersion(arg0, arg1, arg2);
			// Returning 0 tells Lua that the call produced no results.
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int BeginLoadTime(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = LuaFramework.GameManager.BeginLoadTime();
			// BeginLoadTime's int result is pushed as a Lua integer, and returning 1 tells Lua
			// that one result is on the stack.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int EndLoadTime(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.GameManager.EndLoadTime();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Start(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.GameManager.Start();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AutoLogin(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.GameManager.AutoLogin();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetBRebuild(System.IntPtr L)
	{
		try
		{
			// Slot 1 is the target GameManager and slot 2 is read as the boolean passed to
			// SetBRebuild.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.GameManager obj = (LuaFramework.GameManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.GameManager));
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.SetBRebuild(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReloadAssetBundles(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			LuaFramework.GameManager obj = (LuaFramework.GameManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.GameManager));
			// Slot 2 becomes a C# string array, and slot 3 becomes a LuaFunction handle that
			// ReloadAssetBundles receives.
			string[] arg0 = LuaInterface.ToLua.CheckStringArray(L, 2);
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			obj.ReloadAssetBundles(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int DownloadGameModule(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			// DownloadGameModule is static, so there is no object argument. Its two strings sit at
			// slots 1 and 2, and the Lua function sits at slot 3.
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			LuaInterface.LuaFunction arg2 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			LuaFramework.GameManager.DownloadGameModule(arg0, arg1, arg2);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L)
	{
		// When slot 1 maps to no C# object, nil is pushed instead of a string. Either way, exactly
		// one value is returned.
		object obj = LuaInterface.ToLua.ToObject(L, 1);

		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_inst(System.IntPtr L)
	{
		// The getter pushes the static GameManager.inst field and does not read any stack
		// arguments.
		LuaInterface.ToLua.PushObject(L, LuaFramework.GameManager.inst);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_BigVersionUpdated(System.IntPtr L)
	{
		// o is declared outside the try block so that the catch can tell whether the receiver was
		// nil.
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LuaFramework.GameManager obj = (LuaFramework.GameManager)o;
			bool ret = obj.BigVersionUpdated;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			// When Lua reads BigVersionUpdated on nil, o stays null. The cast still succeeds, but
			// the property access then throws, and this custom message is reported instead of the
			// exception's own message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BigVersionUpdated on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_inst(System.IntPtr L)
	{
		try
		{
			// The assigned value is read from slot 2, and CheckObject checks that it is a
			// GameManager before the static field is replaced.
			LuaFramework.GameManager arg0 = (LuaFramework.GameManager)LuaInterface.ToLua.CheckObject(L, 2, typeof(LuaFramework.GameManager));
			LuaFramework.GameManager.inst = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
