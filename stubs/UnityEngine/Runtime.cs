// Stand-in for the Unity engine (Unity cannot be had here): screen, time, log, coroutine waits,
// the data folder and Resources, with what the game's scripts and the example call. The host
// sets the screen, the time of a frame and the data folder.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public static class Screen {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Time {
        public static float deltaTime;
    }

    public static class Application {
        public static string persistentDataPath = AppContext.BaseDirectory;
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Error.WriteLine(message);
        }
    }

    public class WaitForSeconds {
        public WaitForSeconds(float seconds) {
        }
    }

    /// <summary>
    /// Loads the PNG files below Resources in the build output as sprites, named after the file,
    /// 100 pixels to a world unit as Unity imports them.
    /// </summary>
    public static class Resources {
        private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path, Type systemTypeInstance) {
            string file = Path.Combine(root, path + ".png");
            return File.Exists(file) ? LoadSprite(file) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object {
            string folder = Path.Combine(root, path);
            if (!Directory.Exists(folder)) {
                return new T[0];
            }
            return Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadSprite(f) as T).ToArray();
        }

        private static Sprite LoadSprite(string file) {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file)) {
                stream.ReadExactly(header);
            }
            // The PNG header holds the width and the height, big-endian, at bytes 16 and 20.
            int width = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16));
            int height = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20));
            return new Sprite(Path.GetFileNameWithoutExtension(file), width / 100f, height / 100f);
        }
    }
}
