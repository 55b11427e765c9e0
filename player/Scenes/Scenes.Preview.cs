using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "EquipmentPreview": the equipment test scene (EquipmentPreviewManager). Three stands of gear
/// and one of DLC lures, each with its camera pose and a turning model (iTween), a light, a
/// reflection probe, three skyboxes and the key help. Keys: C/V skybox, G help on/off, Z/X light,
/// R tweens, Space the DLC stands, Left/Right the stand, Esc back to "MainMenu".
/// </summary>
public static partial class Scenes
{
    public const string EquipmentPreview = "EquipmentPreview";

    static void BuildEquipmentPreview()
    {
        GameObject root = Root("EquipmentPreviewManager");
        EquipmentPreviewManager manager = root.AddComponent<EquipmentPreviewManager>();
        manager.camera = Child<Camera>(root, "PreviewCamera");
        manager.mainLight = Child<Light>(root, "MainLight");
        Child<ReflectionProbe>(root, "ReflectionProbe");
        foreach (string sky in new[] { "SkyDay", "SkyEvening", "SkyNight" })
        {
            Material skybox = new Material(Shader.Find("Skybox/6 Sided"));
            skybox.name = sky;
            manager.skyboxes.Add(skybox);
        }

        GameObject gui = Child(root, "PreviewGUI");
        gui.AddComponent<Canvas>();
        Label(gui, "PreviewHelp", "C/V sky, G help, Z/X light, R turn, Space DLC, Left/Right stand, Esc menu");
        manager.equipmentGui = gui;

        GameObject stands = Child(root, "Stands");
        string[] gear = { "Rods", "Reels", "Floats" };
        for (int i = 0; i < gear.Length; i++)
        {
            manager.previews.Add(PreviewStand(stands, gear[i], new Vector3(4f * i, 0f, 0f)));
        }
        manager.previewsDLC.Add(PreviewStand(stands, "DLCLures", new Vector3(0f, 0f, 6f)));
    }

    static EquipmentPreview PreviewStand(GameObject parent, string name, Vector3 position)
    {
        EquipmentPreview stand = Child<EquipmentPreview>(parent, "Preview" + name);
        stand.transform.localPosition = position;
        stand.cameraPosition = Child(stand.gameObject, "Preview" + name + "Camera").transform;
        stand.cameraPosition.localPosition = new Vector3(0f, 1f, -2f);
        GameObject model = Child(stand.gameObject, "Preview" + name + "Model");
        iTween.RotateBy(model, iTween.Hash("y", 1f, "time", 10f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
        GameObject sign = Child(stand.gameObject, "Preview" + name + "Sign");
        sign.AddComponent<Canvas>();
        Label(sign, "Preview" + name + "Name", "EQUIPMENT_PREVIEW/" + name.ToUpperInvariant());
        return stand;
    }
}
