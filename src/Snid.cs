/*
 * Caches integer IDs for named shader properties, so rendering code can set shader values without
 * hashing a string on each call. One shared instance is built lazily by inst, and building it runs
 * every field initializer, so all the Shader.PropertyToID lookups happen together on first access.
 * Each field holds the int that Unity's ID-taking shader and material setters accept in place of
 * the name.
 */
using UnityEngine;
//temporary name shader apis, wait for unity official addressing the naming issue
public class Snid
{
    /// <summary>
    /// Private and assigned only inside inst, so once set it keeps pointing at the same object.
    /// </summary>
    private static Snid _instance = null;

    /// <summary>
    /// The first read builds the instance and later reads return the cached one.
    /// </summary>
    public static Snid inst
    {
        get
        {
            if (_instance == null)
            {
                // Construction runs every readonly field initializer below, one PropertyToID call
                // per field, so the whole cost lands on whichever call first touches inst.
                _instance = new Snid();
            }
            return _instance;
        }
    }

    //DistortionScreenFX.cs
    public readonly int DistortionWaveParams = Shader.PropertyToID("DistortionWaveParams");

    //MotionBlurScreenFX.cs
    public readonly int ViewProjPrev = Shader.PropertyToID("ViewProjPrev");
    /// <summary>
    /// The string argument decides the ID, not the field name, and it must match the shader
    /// property name exactly, including case and any leading underscore.
    /// </summary>
    public readonly int ViewProjCurr = Shader.PropertyToID("ViewProjCurr");
    public readonly int VelocityScalePackConst = Shader.PropertyToID("VelocityScalePackConst");

    //PostfilterScreenFX.cs
    public readonly int LuminanceConst = Shader.PropertyToID("_LuminanceConst");

    //RadialBlurScreenFX.cs
    public readonly int RadialBlurCenter = Shader.PropertyToID("radialBlurCenter");
    /// <summary>
    /// Field and string names can differ in case, as RadialBlurCenter maps to "radialBlurCenter":
    /// renaming a field is harmless, but editing a string changes which property is targeted.
    /// </summary>
    public readonly int RadialBlurMaskIntensityConst = Shader.PropertyToID("radialBlurMaskIntensityConst");
    public readonly int RadialBlurDistance = Shader.PropertyToID("radialBlurDistance");
    public readonly int VelocityUnpackConst = Shader.PropertyToID("VelocityUnpackConst");

    //BloomScreenFX.cs
    public readonly int Threshold = Shader.PropertyToID("threshold");

    //BloomDsGpu/VignetteAndChromaticAbberationScreenFX.cs
    public readonly int PrevBrightPass = Shader.PropertyToID("prevBrightPass");
    /// <summary>
    /// PropertyToID gives the same ID for a name throughout one run but not across runs, so these
    /// values suit runtime calls only and should not be saved.
    /// </summary>
    public readonly int BloomIntensity = Shader.PropertyToID("bloomIntensity");
    public readonly int GammaCompressionPower = Shader.PropertyToID("gammaCompressionPower");
    public readonly int GammaCompressionFactor = Shader.PropertyToID("gammaCompressionFactor");
    public readonly int ColorizeConst = Shader.PropertyToID("colorizeConst");
    public readonly int MotionBlurAlpha = Shader.PropertyToID("motionBlurAlpha");
    public readonly int VelocityGeometryScale = Shader.PropertyToID("VelocityGeometryScale");
    public readonly int VignetteIntensityConst = Shader.PropertyToID("vignetteIntensityConst");
    public readonly int VignetteColor = Shader.PropertyToID("vignetteColor");
    /// <summary>
    /// "_LensTex" and "LensTex" are different names and would get different IDs.
    /// </summary>
    public readonly int LensTex = Shader.PropertyToID("_LensTex");

    //Bloom.cs
    public readonly int ClipSpaceToTexcoord = Shader.PropertyToID("ClipSpaceToTexcoord");
    /// <summary>
    /// Equal strings give equal IDs, so MainTex matches what Shader.PropertyToID("_MainTex")
    /// returns anywhere else in the program.
    /// </summary>
    public readonly int MainTex = Shader.PropertyToID("_MainTex");
    public readonly int FilterTex = Shader.PropertyToID("_FilterTex");

    //Outline.cs
    public readonly int ShadowOffset = Shader.PropertyToID("_ShadowOffset");
    public readonly int Mask = Shader.PropertyToID("_Mask");

    //PlanarReflectionDownsampleFX
    public readonly int AdditiveLayerColor = Shader.PropertyToID("additiveLayerColor");
    /// <summary>
    /// gPlanarReflectionTex targets "global_PlanarReflectionTex", so search by the string, not the
    /// field name, when tracing which shaders use it.
    /// </summary>
    public readonly int gPlanarReflectionTex = Shader.PropertyToID("global_PlanarReflectionTex");
    public readonly int gPlanarReflectionMatrix = Shader.PropertyToID("global_PlanarReflectionMatrix");
    public readonly int gPlanarReflectionTexUnblurred = Shader.PropertyToID("global_PlanarReflectionTexUnblurred");
    public readonly int gPlanarReflectionMatrixUnblurred = Shader.PropertyToID("global_PlanarReflectionMatrixUnblurred");
    public readonly int MarkerAmp = Shader.PropertyToID("_MarkerAmp");
    public readonly int VisibilityPassConst = Shader.PropertyToID("_VisibilityPassConst");

    //SpotOutline.cs
    public readonly int OutlineColor = Shader.PropertyToID("_OutlineColor");

    //OutlineBlit
    public readonly int BlurColor = Shader.PropertyToID("_BlurColor");
    public readonly int BlurFilter = Shader.PropertyToID("blurFilter");
    public readonly int BlurParams = Shader.PropertyToID("blurParams");
    public readonly int SdfFilter = Shader.PropertyToID("sdfFilter");

    //WaterReflectionLayer
    public readonly int TexcoordScaleOffset = Shader.PropertyToID("_TexcoordScaleOffset");
    public readonly int PrevLayerTexture = Shader.PropertyToID("_prevLayerTexture");
    public readonly int NextLayerTexture = Shader.PropertyToID("_nextLayerTexture");
    public readonly int AmbientOcclusion = Shader.PropertyToID("_ambientOcclusion");
    public readonly int ObjectToProjector = Shader.PropertyToID("_ObjectToProjector");
    public readonly int AlphaMin = Shader.PropertyToID("_alphaMin");
    public readonly int AlphaMax = Shader.PropertyToID("_alphaMax");
    public readonly int CurLayerTexture = Shader.PropertyToID("_curLayerTexture");
    public readonly int CurLayerTextureAlpha = Shader.PropertyToID("_curLayerTextureAlpha");
    public readonly int AAOffset = Shader.PropertyToID("_AAOffset");

    //O_ParticleFog
    public readonly int global_FogColor = Shader.PropertyToID("global_FogColor");
    /// <summary>
    /// An ID says nothing about scope: the setter chosen, such as Shader.SetGlobalColor or
    /// Material.SetColor, decides whether the value is global or set on one material.
    /// </summary>
    public readonly int global_FogParams = Shader.PropertyToID("global_FogParams");
    public readonly int vtxTransform = Shader.PropertyToID("vtxTransform");
    public readonly int ColorTex = Shader.PropertyToID("_ColorTex");
    /// <summary>
    /// l2v0 to l2v4 are five separate properties with one ID each, so a further one needs its own
    /// field.
    /// </summary>
    public readonly int l2v0 = Shader.PropertyToID("l2v0");
    public readonly int l2v1 = Shader.PropertyToID("l2v1");
    public readonly int l2v2 = Shader.PropertyToID("l2v2");
    public readonly int l2v3 = Shader.PropertyToID("l2v3");
    public readonly int l2v4 = Shader.PropertyToID("l2v4");

    //SpriteTintShader
    public readonly int ColorTint = Shader.PropertyToID("_ColorTint");
    /// <summary>
    /// Holds the int ID of "_Color", not a UnityEngine.Color value.
    /// </summary>
    public readonly int Color = Shader.PropertyToID("_Color");

    //LWGUI
    public readonly int Width = Shader.PropertyToID("_Width");
}
