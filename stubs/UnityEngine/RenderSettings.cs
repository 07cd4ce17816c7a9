// Stand-in for the engine's render settings: the scene's skybox material.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}
