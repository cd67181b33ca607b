// Stand-in for the Unity engine: the post-processing stack v2 (plain: volumes, profiles and effect settings keep
// their values; nothing is drawn). Once a frame the main camera, standing for the camera that carries Unity's
// post-processing layer, runs the renderer that each enabled effect of the active volumes names in its [PostProcess]
// attribute (the built-in effects have none here, so only the game's own run); their blits are recorded.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;

        public ParameterOverride() : this(default(T), false) { }
        public ParameterOverride(T value) : this(value, false) { }
        public ParameterOverride(T value, bool overrideState)
        {
            this.value = value;
            this.overrideState = overrideState;
        }
    }

    public sealed class BoolParameter : UnityEngine.Rendering.PostProcessing.ParameterOverride<bool>
    {
    }

    public sealed class FloatParameter : UnityEngine.Rendering.PostProcessing.ParameterOverride<float>
    {
        public FloatParameter() { }
    }

    public sealed class IntParameter : UnityEngine.Rendering.PostProcessing.ParameterOverride<int>
    {
        public IntParameter() { }
    }

    public sealed class ColorParameter : UnityEngine.Rendering.PostProcessing.ParameterOverride<UnityEngine.Color>
    {
        public ColorParameter() { }
    }

    public class PostProcessEffectSettings : UnityEngine.ScriptableObject
    {
        public bool active = true;
        public UnityEngine.Rendering.PostProcessing.BoolParameter enabled = new BoolParameter { overrideState = true, value = false };
        [NonSerialized] internal object renderer;   // made at its first render (PostProcessStack), then kept
    }

    public sealed class Bloom : UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings
    {
    }

    public sealed class AmbientOcclusion : UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings
    {
    }

    public sealed class ChromaticAberration : UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings
    {
    }

    public sealed class Vignette : UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings
    {
    }

    public sealed class ColorGrading : UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings
    {
        public UnityEngine.Rendering.PostProcessing.FloatParameter contrast = new FloatParameter { value = 0f };
        public UnityEngine.Rendering.PostProcessing.FloatParameter hueShift = new FloatParameter { value = 0f };
        public UnityEngine.Rendering.PostProcessing.FloatParameter postExposure = new FloatParameter { value = 0f };
        public UnityEngine.Rendering.PostProcessing.FloatParameter temperature = new FloatParameter { value = 0f };
        public UnityEngine.Rendering.PostProcessing.FloatParameter tint = new FloatParameter { value = 0f };
    }

    public sealed class DepthOfField : UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings
    {
        public UnityEngine.Rendering.PostProcessing.FloatParameter aperture = new FloatParameter { value = 5.6f };
        public UnityEngine.Rendering.PostProcessing.FloatParameter focalLength = new FloatParameter { value = 50f };
        public UnityEngine.Rendering.PostProcessing.FloatParameter focusDistance = new FloatParameter { value = 10f };
    }

    public enum PostProcessEvent
    {
        BeforeTransparent = 0,
        BeforeStack = 1,
        AfterStack = 2,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PostProcessAttribute : System.Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;
        public readonly bool allowInSceneView;

        public PostProcessAttribute(System.Type renderer, UnityEngine.Rendering.PostProcessing.PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
        }
    }

    public sealed class PostProcessProfile : UnityEngine.ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings s in settings)
            {
                if (s != null && s.GetType() == typeof(T))
                {
                    outSetting = (T)s;
                    return true;
                }
            }
            outSetting = null;
            return false;
        }

        // Adds an effect of that type, enabled, as the editor does.
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            T s = new T();
            s.name = typeof(T).Name;
            s.enabled.value = true;
            settings.Add(s);
            return s;
        }
    }

    public sealed class PostProcessVolume : UnityEngine.MonoBehaviour
    {
        private PostProcessProfile _profile;

        public float weight = 1f;

        // As in Unity, a volume without a profile gets an empty one when its profile is read.
        public UnityEngine.Rendering.PostProcessing.PostProcessProfile profile
        {
            get
            {
                if (_profile == null) _profile = new PostProcessProfile();
                return _profile;
            }
            set { _profile = value; }
        }
    }

    // Base of the game's own effect renderers; PostProcessStack makes one for each effect settings object and calls
    // Render once a frame.
    public abstract class PostProcessEffectRenderer<T> where T : PostProcessEffectSettings
    {
        public T settings;

        public abstract void Render(PostProcessRenderContext context);
    }

    public sealed class PostProcessRenderContext
    {
        public Camera camera;
        public CommandBuffer command = new CommandBuffer();
        public RenderTexture source;
        public RenderTexture destination;
        public PropertySheetFactory propertySheets = new PropertySheetFactory();
    }

    public sealed class PropertySheet
    {
        internal PropertySheet(Material material)
        {
            this.material = material;
            properties = new MaterialPropertyBlock();
        }

        public MaterialPropertyBlock properties { get; private set; }
        public Material material { get; private set; }
    }

    public sealed class PropertySheetFactory
    {
        private readonly Dictionary<Shader, PropertySheet> sheets = new Dictionary<Shader, PropertySheet>();

        // One sheet per shader, as in Unity.
        public PropertySheet Get(Shader shader)
        {
            PropertySheet sheet;
            if (shader != null && sheets.TryGetValue(shader, out sheet)) return sheet;
            sheet = new PropertySheet(new Material(shader));
            if (shader != null) sheets[shader] = sheet;
            return sheet;
        }
    }

    // The part of Unity's post-processing layer that runs effect renderers, for the camera being rendered (Engine.
    // RenderCameras), before its image effects. Each camera keeps its context (its property sheets; its command
    // buffer is cleared each frame). Each renderer gets the previous one's destination as its source.
    internal static class PostProcessStack
    {
        static readonly ConditionalWeakTable<Camera, PostProcessRenderContext> s_Contexts = new ConditionalWeakTable<Camera, PostProcessRenderContext>();

        internal static PostProcessRenderContext ContextOf(Camera camera)
        {
            return s_Contexts.GetValue(camera, c => new PostProcessRenderContext());
        }

        // Returns the frame that the camera's image effects get.
        internal static RenderTexture Render(Camera camera, RenderTexture source)
        {
            PostProcessRenderContext context = ContextOf(camera);
            context.camera = camera;
            context.command.Clear();
            foreach (PostProcessVolume volume in Object.FindObjectsOfType<PostProcessVolume>())
            {
                if (!volume.enabled || volume.weight <= 0f) continue;
                foreach (PostProcessEffectSettings settings in volume.profile.settings.ToArray())
                {
                    if (settings == null || !settings.active || !settings.enabled.value) continue;
                    PostProcessAttribute effect = (PostProcessAttribute)Attribute.GetCustomAttribute(settings.GetType(), typeof(PostProcessAttribute));
                    if (effect == null) continue;
                    if (settings.renderer == null)
                    {
                        settings.renderer = Activator.CreateInstance(effect.renderer);
                        effect.renderer.GetField("settings").SetValue(settings.renderer, settings);
                    }
                    context.source = source;
                    context.destination = RenderTexture.GetTemporary(source.width, source.height, 0);
                    try { effect.renderer.GetMethod("Render").Invoke(settings.renderer, BindingFlags.DoNotWrapExceptions, null, new object[] { context }, null); }
                    catch (Exception e) { Engine.LogException(e, null, effect.renderer.Name + ".Render"); }
                    source = context.destination;
                }
            }
            return source;
        }
    }

    public static class RuntimeUtilities
    {
        // Records the blit on the command buffer; no pixels move.
        public static void BlitFullscreenTriangle(this CommandBuffer cmd, RenderTexture source, RenderTexture destination, PropertySheet propertySheet, int pass)
        {
            cmd.Record("BlitFullscreenTriangle", propertySheet != null ? propertySheet.material : null, pass);
        }
    }
}

namespace UnityEngine.Rendering
{
    // A list of rendering commands; plain: it only records what was asked.
    public class CommandBuffer
    {
        internal readonly List<string> commands = new List<string>();

        public string name { get; set; } = "";

        internal void Record(string command, Material material, int pass)
        {
            commands.Add(command + (material != null && material.shader != null ? " " + material.shader.name : "") + " pass " + pass);
        }

        public void Clear() { commands.Clear(); }
    }
}
