namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Use this attribute on your custom settings for automatic get/set call generation in the
    /// editor. This will generate proper undo/redo commands and also mark the behavior as dirty.
    /// </summary>
#if UNITY_2018_3_OR_NEWER
    [UnityEngine.Scripting.Preserve]
#endif
    public sealed class GetSetAttribute : PropertyAttribute
    {
        /// <summary>
        /// The name of the property in the settings it applies to.
        /// </summary>
        public readonly string name;

        /// <summary>
        /// Set to <c>true</c> if changes to this property require a complete refresh of the
        /// behavior. This only applies to runtime changes.
        /// </summary>
        public bool dirty;

        /// <summary>
        /// Use this attribute on your custom settings for automatic get/set call generation in the
        /// editor.
        /// </summary>
        /// <param name="name">The name of the property in the settings it applies to</param>
        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Use this attribute to set the UI min value for a given property. Works with numerical
    /// values.
    /// </summary>
#if UNITY_2018_3_OR_NEWER
    [UnityEngine.Scripting.Preserve]
#endif
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// The minimum value of the property.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// Use this attribute to set the UI min value for a given property. Works with numerical
        /// values.
        /// </summary>
        /// <param name="min">The minimum value of the property</param>
        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    /// <summary>
    /// Use this attribute to flag a Vector4 property as a Color Wheel. Only use in custom
    /// post-fx settings.
    /// </summary>
#if UNITY_2018_3_OR_NEWER
    [UnityEngine.Scripting.Preserve]
#endif
    public sealed class TrackballAttribute : PropertyAttribute
    {
        /// <summary>
        ///  The Color Wheel mode.
        /// </summary>
        public readonly string method;

        /// <summary>
        /// Use this attribute to flag a Vector4 property as a Color Wheel. Only use in custom
        /// post-fx settings.
        /// </summary>
        /// <param name="method"></param>
        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }

    /// <summary>
    /// Use this attribute to group trackballs together.
    /// </summary>
#if UNITY_2018_3_OR_NEWER
    [UnityEngine.Scripting.Preserve]
#endif
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
        public TrackballGroupAttribute()
        {
        }
    }
}
