// Stand-in for the runtime level editor's save/load: level objects and meta data round-trip through the stand-in's own byte format (no terrain).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LE_LevelEditor.Core
{
    public static class LE_SaveLoad
    {
        private const string LEVEL_HEADER = "LE-STANDIN-LEVEL-1";
        private const string META_HEADER = "LE-STANDIN-META-1";

        public class LevelMetaData
        {
            public Dictionary<string, string> MetaData { get; private set; }

            public LevelMetaData(Dictionary<string, string> metaData)
            {
                MetaData = metaData;
            }
        }

        public static LevelMetaData LoadLevelMetaFromByteArray(byte[] p_byteArray)
        {
            return LoadLevelMetaFromByteArray(p_byteArray, true);
        }

        // The level icon is not kept (nothing is rendered), so p_isLoadIcon changes nothing.
        public static LevelMetaData LoadLevelMetaFromByteArray(byte[] p_byteArray, bool p_isLoadIcon)
        {
            Dictionary<string, string> metaData = new Dictionary<string, string>();
            using (BinaryReader reader = new BinaryReader(new MemoryStream(p_byteArray)))
            {
                ReadHeader(reader, META_HEADER);
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = reader.ReadString();
                    metaData[key] = reader.ReadString();
                }
            }
            return new LevelMetaData(metaData);
        }

        internal static byte[] SaveLevelMetaToByteArray(Dictionary<string, string> metaData)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(META_HEADER);
                writer.Write(metaData.Count);
                foreach (KeyValuePair<string, string> pair in metaData)
                {
                    writer.Write(pair.Key ?? string.Empty);
                    writer.Write(pair.Value ?? string.Empty);
                }
            }
            return stream.ToArray();
        }

        // Every placed level object (also inactive ones). An object at the same place as an earlier
        // one of the same kind is a duplicate and is left out when p_removeDuplicates is set.
        internal static byte[] SaveCurrentLevelDataToByteArray(bool p_removeDuplicates, out int o_removedDuplicatesCount)
        {
            List<LE_Object> saved = new List<LE_Object>();
            o_removedDuplicatesCount = 0;
            foreach (LE_Object obj in UnityEngine.Object.FindObjectsOfType<LE_Object>(true))
            {
                if (string.IsNullOrEmpty(obj.m_resourcePath))
                {
                    continue;
                }
                if (p_removeDuplicates && saved.Exists(other => IsDuplicate(other, obj)))
                {
                    o_removedDuplicatesCount++;
                    continue;
                }
                saved.Add(obj);
            }
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(LEVEL_HEADER);
                writer.Write(saved.Count);
                foreach (LE_Object obj in saved)
                {
                    Transform t = obj.transform;
                    writer.Write(obj.m_resourcePath);
                    writer.Write(obj.name);
                    writer.Write(obj.gameObject.activeSelf);
                    Write(writer, t.position.x, t.position.y, t.position.z);
                    Write(writer, t.rotation.x, t.rotation.y, t.rotation.z, t.rotation.w);
                    Write(writer, t.localScale.x, t.localScale.y, t.localScale.z);
                    Vector4 p = obj.CustomProperties;
                    Write(writer, p.x, p.y, p.z, p.w);
                }
            }
            return stream.ToArray();
        }

        // Creates the saved objects from their registered prefabs; an object whose prefab is unknown
        // is reported as FAILED. The stand-in format holds no terrain, so TerrainObject stays null.
        public static LE_SaveLoadData LoadLevelDataFromByteArray(byte[] p_byteArray, int p_terrainLayer, Texture2D[] p_terrainTextures, Texture2D[] p_terrainNormals, Vector2[] p_terrainTextureSizes, Vector2[] p_terrainTextureOffsets)
        {
            List<LE_SaveLoadData.ObjectData> objects = new List<LE_SaveLoadData.ObjectData>();
            using (BinaryReader reader = new BinaryReader(new MemoryStream(p_byteArray)))
            {
                ReadHeader(reader, LEVEL_HEADER);
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string path = reader.ReadString();
                    string name = reader.ReadString();
                    bool active = reader.ReadBoolean();
                    Vector3 position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    Quaternion rotation = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    Vector3 scale = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    Vector4 properties = new Vector4(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    LE_Object instance = LE_Object.Spawn(path, name, position, rotation, scale);
                    if (instance == null)
                    {
                        Debug.LogError("LE_SaveLoad: no prefab registered for '" + path + "'");
                        objects.Add(new LE_SaveLoadData.ObjectData(LE_SaveLoadData.ObjectData.EResult.FAILED, path, null));
                        continue;
                    }
                    instance.CustomProperties = properties;
                    instance.gameObject.SetActive(active);
                    objects.Add(new LE_SaveLoadData.ObjectData(LE_SaveLoadData.ObjectData.EResult.INSTANCE, path, instance));
                }
            }
            return new LE_SaveLoadData(null, objects.ToArray());
        }

        /// <summary>
        /// The terrain arguments are ignored and TerrainDataPreview is always null in this stub,
        /// since its format holds no terrain, unlike the level editor, which returns a terrain
        /// preview for levels saved with terrain.
        /// </summary>
        public static LE_SaveLoadDataPeek PeekLevelDataFromByteArray(byte[] p_byteArray, Texture2D[] p_terrainTextures, Texture2D[] p_terrainNormals, Vector2[] p_terrainTextureSizes, Vector2[] p_terrainTextureOffsets)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(p_byteArray)))
            {
                ReadHeader(reader, LEVEL_HEADER);
                return new LE_SaveLoadDataPeek(null, reader.ReadInt32());
            }
        }

        // Loaded objects keep their LE_Object (the game reads CustomProperties); there is no editing
        // gizmo or selection to switch off headless.
        public static void DisableLevelEditing(LE_SaveLoadData p_loadedLevel)
        {
        }

        private static bool IsDuplicate(LE_Object a, LE_Object b)
        {
            return a.m_resourcePath == b.m_resourcePath
                && (a.transform.position - b.transform.position).sqrMagnitude < 1e-6f
                && Quaternion.Angle(a.transform.rotation, b.transform.rotation) < 0.01f
                && (a.transform.localScale - b.transform.localScale).sqrMagnitude < 1e-6f;
        }

        private static void ReadHeader(BinaryReader reader, string expected)
        {
            string header = reader.ReadString();
            if (header != expected)
            {
                throw new InvalidDataException("LE_SaveLoad: not a level editor byte array (" + expected + " expected)");
            }
        }

        private static void Write(BinaryWriter writer, params float[] values)
        {
            foreach (float value in values)
            {
                writer.Write(value);
            }
        }
    }

    public class LE_SaveLoadData
    {
        public GameObject TerrainObject { get; private set; }
        public ObjectData[] LevelObjects { get; private set; }

        public LE_SaveLoadData(GameObject terrainObject, ObjectData[] levelObjects)
        {
            TerrainObject = terrainObject;
            LevelObjects = levelObjects;
        }

        public class ObjectData
        {
            public enum EResult
            {
                INSTANCE,
                FAILED
            }

            public EResult Result { get; private set; }
            public string ResourcePath { get; private set; }
            public LE_Object Instance { get; private set; }

            public ObjectData(EResult result, string resourcePath, LE_Object instance)
            {
                Result = result;
                ResourcePath = resourcePath;
                Instance = instance;
            }
        }
    }

    public class LE_SaveLoadDataPeek
    {
        public TerrainData TerrainDataPreview { get; private set; }
        public int LevelObjectsCount { get; private set; }

        public LE_SaveLoadDataPeek(TerrainData terrainDataPreview, int levelObjectsCount)
        {
            TerrainDataPreview = terrainDataPreview;
            LevelObjectsCount = levelObjectsCount;
        }
    }

    public class LE_TerrainTextureConfig : ScriptableObject
    {
        public Texture2D[] TERRAIN_TEXTURES = new Texture2D[0];
        public Texture2D[] TERRAIN_NORMALS = new Texture2D[0];
        public Vector2[] TERRAIN_TEXTURE_SIZES = new Vector2[0];
        public Vector2[] TERRAIN_TEXTURE_OFFSETS = new Vector2[0];
    }

    public class LE_ConfigTerrain : MonoBehaviour
    {
        public LE_TerrainTextureConfig TerrainTextureConfig;
    }
}
