// Stand-in for UnityEngine.Application, RuntimePlatform, Time and Debug: a phone (Android) at a fixed 30 frames a second.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // Ends Engine.Run after the current command.
        public static void Quit()
        {
            Engine.s_Quit = true;
        }

        public static void OpenURL(string url)
        {
            Engine.Output.WriteLine("Open URL: " + url);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get { return Engine.s_Frame / 30f; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Output.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Engine.Output.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Engine.Output.WriteLine("Error: " + message);
        }

        // Draws nothing: there is no scene view.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
