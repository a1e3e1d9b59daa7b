/*
 * Holds one lazily made shared instance and the state Lua scripts drive: a version check, a load
 * timer in a static field, an account file in the data folder, asset bundle bytes cached by name
 * and a module download. BeginLoadTime has to run before EndLoadTime. SetBRebuild decides whether
 * the next reload empties the cache, and results go back through Lua callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
	public class GameManager
	{
		// This build's big version: a newer one on the server needs a new package.
		const int BigVersion = 1;
		public static GameManager inst;
		static int loadStartTime;
		bool bRebuild;
		readonly Dictionary<string, byte[]> assetBundles = new Dictionary<string, byte[]>();

		public bool BigVersionUpdated { get; private set; }

		public static void Start()
		{
			if (inst == null) inst = new GameManager();
		}

		public void CheckVersion(int big, int middle, int small)
		{
			// Only the big part is compared with BigVersion 1: 2.0.0 sets the flag and 1.9.0
			// clears it.
			BigVersionUpdated = big > BigVersion;
			Debug.Log("server version " + big + "." + middle + "." + small);
		}

		public static int BeginLoadTime()
		{
			loadStartTime = Environment.TickCount;
			return loadStartTime;
		}

		public static void EndLoadTime()
		{
			Debug.Log("load time " + (Environment.TickCount - loadStartTime) + " ms");
		}

		// The login server is not rebuilt: the account that it would receive is logged.
		public static void AutoLogin()
		{
			string path = Path.Combine(Application.persistentDataPath, "account");
			if (!File.Exists(path)) File.WriteAllText(path, "guest" + Guid.NewGuid().ToString("N"));
			Debug.Log("login " + File.ReadAllText(path));
		}

		public void SetBRebuild(bool rebuild)
		{
			bRebuild = rebuild;
		}

		public void ReloadAssetBundles(string[] names, LuaFunction callback)
		{
			// Without a rebuild, bundles pile up and a repeated name is overwritten, so the count
			// passed on is everything held, not only what was just read.
			if (bRebuild) assetBundles.Clear();
			foreach (string name in names)
			{
				assetBundles[name] = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, name));
			}
			callback.Call(assetBundles.Count);
		}

		public static void DownloadGameModule(string name, string url, LuaFunction callback)
		{
			string path = Path.Combine(Application.persistentDataPath, name);
#pragma warning disable SYSLIB0014 // WebClient reads http and file urls alike.
			using (WebClient client = new WebClient()) client.DownloadFile(url, path);
#pragma warning restore SYSLIB0014
			callback.Call(path);
		}
	}
}
