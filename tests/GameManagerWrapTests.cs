/*
 * Runs Lua scripts through the GameManager wrap, checking results inside Lua with assert or from
 * C# through what Debug.Log wrote. Each test goes through Run, which clears the shared instance
 * and writes the script to the data folder after a Start call and a local gm. It then registers
 * the wrap on a new LuaState and captures console output. A failing Lua assert comes back as the
 * exception DoFile throws.
 */
using System;
using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

// The tests share GameManager.inst, the data folder and the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameManagerWrapTests
{
	// Runs a script through the wrap as the start does, on a new instance, and returns what it logged.
	static string Run(string script)
	{
		// Start only creates an instance when none exists, so clearing it here keeps one test's
		// instance out of the next.
		GameManager.inst = null;
		string path = Path.Combine(Application.persistentDataPath, "test.lua");
		File.WriteAllText(path, "GameManager.Start() local gm = GameManager.inst " + script);
		LuaState lua = new LuaState();
		LuaFramework_GameManagerWrap.Register(lua);
		StringWriter output = new StringWriter();
		// Debug.Log writes to Console, so swapping the writer captures the log, and because the
		// swap is process-wide, parallel runs are turned off.
		Console.SetOut(output);
		lua.DoFile(path);
		return output.ToString();
	}

	[Fact]
	public void StartMakesTheInstanceThatScriptsSet()
	{
		// The script clears inst and restores gm through the setter before calling Start, so Start
		// finds it set and keeps it, and the C# lines check that a second Start keeps it too.
		Run("assert(gm) GameManager.inst = nil assert(GameManager.inst == nil) GameManager.inst = gm GameManager.Start()");
		GameManager first = GameManager.inst;
		GameManager.Start();
		Assert.Same(first, GameManager.inst);
	}

	[Fact]
	public void VersionCheckAndLoadTime()
	{
		Assert.Matches("load time \\d+ ms", Run(@"gm:CheckVersion(2, 0, 0) assert(gm.BigVersionUpdated)
			gm:CheckVersion(1, 9, 0) assert(not gm.BigVersionUpdated)
			assert(math.type(GameManager.BeginLoadTime()) == 'integer') GameManager.EndLoadTime()"));
	}

	[Fact]
	public void AutoLoginKeepsTheSavedAccount()
	{
		string path = Path.Combine(Application.persistentDataPath, "account");
		// Deleting first makes the first call create the account, and the second must read the
		// same one, giving two identical lines.
		File.Delete(path);
		string output = Run("GameManager.AutoLogin() GameManager.AutoLogin()");
		string line = "login " + File.ReadAllText(path) + Environment.NewLine;
		Assert.Equal(line + line, output);
	}

	[Fact]
	public void ReloadAssetBundlesCountsWhatIsLoaded()
	{
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "a"), "a");
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "b"), "b");
		// With no rebuild, both bundles are held, giving 2. After SetBRebuild(true) the cache is
		// cleared, so loading a alone gives 1. A missing file makes ReadAllBytes fail, and pcall
		// must see that as an error.
		Run(@"local count local function loaded(n) count = n end
			gm:ReloadAssetBundles({'a', 'b'}, loaded) assert(count == 2)
			gm:SetBRebuild(true) gm:ReloadAssetBundles({'a'}, loaded) assert(count == 1)
			assert(not pcall(gm.ReloadAssetBundles, gm, {'missing'}, loaded))");
	}

	[Fact]
	public void DownloadGameModuleSavesTheFile()
	{
		string source = Path.GetTempFileName();
		File.WriteAllText(source, "module");
		// WebClient reads a file URI the same way as an http one, so the test stays offline.
		string url = new Uri(source).AbsoluteUri;
		Run("GameManager.DownloadGameModule('module', '" + url + "', function(path) assert(io.open(path):read('a') == 'module') end)");
	}

	[Fact]
	public void WrongCallsAreLuaErrorsThatPcallCatches()
	{
		// Errors are searched as plain text. Calling BeginLoadTime with a colon passes the class
		// table, so it gets 1 argument, and in CheckVersion 'x' is argument 2 because gm is the
		// first.
		Run(@"local function fails(message, f, ...) local ok, error = pcall(f, ...) assert(error:find(message, 1, true), error) end
			fails('0 expected, got 1', GameManager.Start, 1)
			fails('bad argument #2 (number expected, got string)', gm.CheckVersion, gm, 'x', 2, 3)
			fails('0 expected, got 1', function() GameManager:BeginLoadTime() end)
			fails('BigVersionUpdated is read-only', function() gm.BigVersionUpdated = true end)");
	}
}
