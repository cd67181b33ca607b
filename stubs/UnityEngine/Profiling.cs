// Stand-in for the Unity engine: profiler markers (plain: nothing is measured).
namespace Unity.Profiling
{
    public struct ProfilerMarker
    {
        private readonly string name;

        public ProfilerMarker(string name) { this.name = name; }
    }
}
