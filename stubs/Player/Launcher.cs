// The start (a stand-in of the engine's scene loading): it sets up the engine stand-in and creates
// the root object of the first scene with the framework's entry component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Ixberex;
using UnityEngine;

namespace Player
{
    public static class Launcher
    {
        /// <summary>
        /// The Player's settings from player.json beside the program, with the data folder and the
        /// resource folders to use.
        /// </summary>
        public static EngineSettings LoadSettings(string dataDir, params string[] resourceRoots)
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "player.json"));
            JsonElement root = JsonDocument.Parse(json).RootElement;
            EngineSettings settings = new EngineSettings();
            settings.identifier = root.GetProperty("identifier").GetString();
            settings.version = root.GetProperty("version").GetString();
            settings.productName = root.GetProperty("productName").GetString();
            settings.versionCode = root.GetProperty("versionCode").GetInt32();
            settings.androidId = root.GetProperty("androidId").GetString();
            settings.persistentDataPath = Path.GetFullPath(dataDir);
            settings.resourceRoots = new List<string>(resourceRoots);
            settings.resourceRoots.Add(FindAssetsResources());
            Directory.CreateDirectory(settings.persistentDataPath);
            return settings;
        }

        /// <summary>
        /// Assets/Resources of the checkout, found upwards from the program's folder.
        /// </summary>
        public static string FindAssetsResources()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "Assets", "Resources");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
            throw new DirectoryNotFoundException("Assets/Resources not found above " + AppContext.BaseDirectory);
        }

        /// <summary>
        /// What the engine does when it loads the first scene: the root object with its entry
        /// component.
        /// </summary>
        public static void Boot(EngineSettings settings)
        {
            Engine.Setup(settings);
            GameObject root = new GameObject("GameRoot");
            root.AddComponent<AppEntry>();
        }
    }
}
