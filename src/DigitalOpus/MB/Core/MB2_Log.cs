/*
 * Declares the option enums for lightmap handling, texture packing, validation, object filtering,
 * output and renderer type, plus a log-level enum and a callback delegate that takes a message and
 * a progress value.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping,
        ignore_UV2,
        copy_UV2_unchanged,
        generate_new_UV2_layout
    }

    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures,
        MeshBakerTexturePacker
    }

    public enum MB2_ValidationLevel
    {
        none,
        quick,
        robust
    }

    public enum MB_ObjsToCombineTypes
    {
        prefabOnly,
        sceneObjOnly,
        dontCare
    }

    public enum MB_OutputOptions
    {
        bakeIntoPrefab,
        bakeMeshsInPlace,
        bakeTextureAtlasesOnly,
        bakeIntoSceneObject
    }

    public enum MB_RenderType
    {
        meshRenderer,
        skinnedMeshRenderer
    }

    public enum MB2_OutputOptions
    {
        /// <summary>
        /// Explicit values make bakeIntoSceneObject zero, so it is the default of an unassigned
        /// field of this type.
        /// </summary>
        bakeMeshAssetsInPlace = 1,
        bakeIntoPrefab = 2,
        bakeIntoSceneObject = 0
    }

    public enum MB2_LogLevel
    {
        /// <summary>
        /// Values rise from none (0) to trace (5) in order of verbosity.
        /// </summary>
        none,
        error,
        warn,
        info,
        debug,
        trace
    }

    public delegate void ProgressUpdateDelegate(string msg, float progress);
}
