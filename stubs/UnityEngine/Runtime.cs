// Stand-in for Unity (UnityEngine): Debug (to standard output), Time and Application.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    public static class Time
    {
        // The step of the frame that Engine.RunFrame runs.
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        // Under the user's local application data, named after the running program's own assembly;
        // the host may point it elsewhere.
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DefaultCompany", Assembly.GetEntryAssembly().GetName().Name);

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }
    }
}
