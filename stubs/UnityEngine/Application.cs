// A plain stand-in for the Unity engine: the application, the log, random numbers and the resources
// shipped beside the program.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// A folder of the user's, named after the program, unless a host points it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), Assembly.GetEntryAssembly().GetName().Name);
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
            }
        }

        /// <summary>
        /// Raised by Quit: the host ends its run there.
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// A whole number from min up to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// One sprite for each PNG file in Resources/path beside the program, named after the file
        /// without its extension, in name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path), "*.png")
                .Select(Path.GetFileNameWithoutExtension)
                .OrderBy(name => name, StringComparer.Ordinal)
                .Select(name => (T)(Object)new Sprite { name = name })
                .ToArray();
        }
    }
}
