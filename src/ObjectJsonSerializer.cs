/*
 * Captures a transform hierarchy into a tree of serializable MyGameObject nodes and later writes
 * the captured values back onto a live hierarchy. Serialize walks depth-first from this object's
 * transform, creating one node per transform and, through SerializeComponents, one data object per
 * recognised component type. Deserialize binds the root to this transform, pairs stored children
 * with live children by index, and restores Button, Text and Image values, adding those components
 * where missing. The other captured kinds carry no values and are not restored. The tree lives in
 * serializedObject, which Unity stores with this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectJsonSerializer : MonoBehaviour
{
    /// <summary>
    /// Root of the captured tree; Deserialize does nothing while it is null. Unity limits how
    /// deeply it serializes a class that holds a list of itself, so very deep hierarchies may be
    /// cut short when saved.
    /// </summary>
    public MyGameObject serializedObject;

#region Serialize
    [System.Serializable]
    public class MyGameObject
    {
        /// <summary>
        /// Excluded from serialization, so it is unset after a reload; Deserialize and
        /// DeserializeTarget assign it from the live hierarchy before any node is read.
        /// </summary>
        [System.NonSerialized] public Transform source;
        public string name;
        /// <summary>
        /// Filled in the order the transform enumerates its children, which DeserializeTarget
        /// relies on when matching by index.
        /// </summary>
        public List<MyGameObject> children;

        /// <summary>
        /// One slot per supported component type. An unset slot means that type was not seen, and
        /// if a GameObject has two components of one type, the later one overwrites the earlier.
        /// </summary>
        public ButtonMyComponent cButtonMyComponent;
        public TextMyComponent cTextMyComponent;
        public ImageMyComponent cImageMyComponent;
        public TransformMyComponent cTransform;
        public AquariumControllerMyComponent cAquariumController;
        public BoxColliderMyComponent cBoxCollider;
        public LightMyComponent cLight;
        public MeshRendererMyComponent cMeshRenderer;
        public MeshFilterMyComponent cMeshFilter;
        public MeshColliderMyComponent cMeshCollider;
        public LODGroupMyComponent cLODGroup;
        public SphereColliderMyComponent cSphereCollider;
        public CapsuleColliderMyComponent cCapsuleCollider;
        /// <summary>
        /// Copies only the name and starts an empty child list; the component slots are filled
        /// afterwards by SerializeComponents.
        /// </summary>
        public MyGameObject(Transform source)
        {
            this.source = source;
            this.name = source.name;
            this.children = new List<MyGameObject>();
        }
    }

    [System.Serializable]
    public class MyComponent
    {
        /// <summary>
        /// The base constructor runs before each subclass constructor, so every capture made in
        /// code sets this to true; DeserializeComponents requires it along with a non-null slot.
        /// </summary>
        public bool created;
        public MyComponent()
        {
            created = true;
        }
    }

    [System.Serializable]
    public class _MyComponent : MyComponent
    {
        public _MyComponent(Component source)
        {

        }
    }

    [System.Serializable]
    public class ButtonMyComponent : MyComponent
    {
        public Selectable.Transition transition;
        public ColorBlock colors;
        public SpriteState spriteState;
        public AnimationTriggers animationTriggers;
        /// <summary>
        /// Holds a reference to another graphic, so the link is kept but not that graphic's own
        /// settings.
        /// </summary>
        public Graphic targetGraphic;

        public ButtonMyComponent(Button source)
        {
            transition = source.transition;
            colors = source.colors;
            spriteState = source.spriteState;
            animationTriggers = source.animationTriggers;
            targetGraphic = source.targetGraphic;
        }
    }

    [System.Serializable]
    public class TextMyComponent : MyComponent
    {
        public string text;
        public Font font;
        public int fontSize;
        public Color color;
        public TextMyComponent(Text source)
        {
            text = source.text;
            font = source.font;
            fontSize = source.fontSize;
            color = source.color;
        }
    }

    [System.Serializable]
    public class ImageMyComponent : MyComponent
    {
        public Sprite sprite;
        public Color color;
        public ImageMyComponent(Image source)
        {
            sprite = source.sprite;
            color = source.color;
        }
    }
    [System.Serializable]
    public class TransformMyComponent : MyComponent
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;
        public TransformMyComponent(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }
    }

    [System.Serializable]
    public class AquariumControllerMyComponent : MyComponent
    {
        public AquariumControllerMyComponent(AquariumController source)
        {            
        }
    }

    /// <summary>
    /// Like the other classes with empty constructors here, this holds nothing but the created flag
    /// and records only that the component was present.
    /// </summary>
    [System.Serializable]
    public class BoxColliderMyComponent : MyComponent
    {
        public BoxColliderMyComponent(BoxCollider source)
        {
        }
    }
    [System.Serializable]
    public class LightMyComponent : MyComponent
    {
        public LightMyComponent(Light source)
        {
        }
    }

    [System.Serializable]
    public class MeshRendererMyComponent : MyComponent
    {
        public MeshRendererMyComponent(MeshRenderer source)
        {

        }
    }
    [System.Serializable]
    public class MeshFilterMyComponent : MyComponent
    {
        public MeshFilterMyComponent(MeshFilter source)
        {

        }
    }

    [System.Serializable]
    public class LODGroupMyComponent : MyComponent
    {
        public LODGroupMyComponent(LODGroup source)
        {

        }
    }

    [System.Serializable]
    public class MeshColliderMyComponent : MyComponent
    {
        public MeshColliderMyComponent(MeshCollider source)
        {

        }
    }
    [System.Serializable]
    public class SphereColliderMyComponent : MyComponent
    {
        public SphereColliderMyComponent(SphereCollider source)
        {

        }
    }
    [System.Serializable]
    public class CapsuleColliderMyComponent : MyComponent
    {
        public CapsuleColliderMyComponent(CapsuleCollider source)
        {

        }
    }

    [BitStrap.Button]
    public void Serialize() {

        // Replaces any earlier tree entirely, rooted at this component's own transform.
        serializedObject = new MyGameObject(transform);
        SerializeTarget(serializedObject);
    }

    /// <summary>
    /// Records a node's components before descending, then adds one node per child and recurses
    /// into it, so children[i] corresponds to GetChild(i) at capture time.
    /// </summary>
    public void SerializeTarget(MyGameObject target)
	{
        SerializeComponents(target);
        foreach (Transform child in target.source)
        {
            MyGameObject g = new MyGameObject(child);
            target.children.Add(g);
            SerializeTarget(g);
        }
    }

    private void SerializeComponents(MyGameObject target)
    {
        // The array includes the Transform itself, and a RectTransform takes the Transform branch
        // because it derives from Transform.
        Component[] components = target.source.GetComponents<Component>();
        foreach (var component in components)
        {
            // Each test relies on UnityEngine.Object's conversion to bool, which is false when the
            // cast yields null; the first matching branch wins.
            if (component as Transform)
            {
                target.cTransform = new TransformMyComponent(component as Transform);
            }
            else if (component as Button)
            {
                target.cButtonMyComponent = new ButtonMyComponent(component as Button);
            }
            else if (component as Text)
            {
                target.cTextMyComponent = new TextMyComponent(component as Text);
            }
            else if (component as Image)
            {
                target.cImageMyComponent = new ImageMyComponent(component as Image);
            }
            else if (component as AquariumController)
            {
                target.cAquariumController = new AquariumControllerMyComponent(component as AquariumController);
            }
            else if (component as BoxCollider)
            {
                target.cBoxCollider = new BoxColliderMyComponent(component as BoxCollider);
            }
            else if (component as Light)
            {
                target.cLight = new LightMyComponent(component as Light);
            }
            else if (component as MeshRenderer)
            {
                target.cMeshRenderer = new MeshRendererMyComponent(component as MeshRenderer);
            }
            else if (component as MeshFilter)
            {
                target.cMeshFilter = new MeshFilterMyComponent(component as MeshFilter);
            }
            else if (component as MeshCollider)
            {
                target.cMeshCollider = new MeshColliderMyComponent(component as MeshCollider);
            }
            else if (component as LODGroup)
            {
                target.cLODGroup = new LODGroupMyComponent(component as LODGroup);
            }
            else if (component as SphereCollider)
            {
                target.cSphereCollider = new SphereColliderMyComponent(component as SphereCollider);
            }
            else if (component as CapsuleCollider)
            {
                target.cCapsuleCollider = new CapsuleColliderMyComponent(component as CapsuleCollider);
            }
            else if (component as Animator)
                continue;
            else if (component as RefreshIceFishing)
			{
                // Like Animator above and ChangeLayerAtPosition below, this type is skipped
                // without capture or error.
                continue;
			}
            else if (component as ChangeLayerAtPosition)
			{
                continue;
			}
            else
            {
                // Any other component type is logged with the component as context, and the loop
                // carries on with the rest.
                Debug.LogError("Component not defined: "+component, component);
            }
        }
    }
	#endregion
	#region Deserialize
	[BitStrap.Button]
    public void Deserialize() {
        if (serializedObject != null)
        {
            // The root is bound to whatever object holds this component, so the tree can be
            // written onto a different hierarchy than the one captured.
            serializedObject.source = transform;
            DeserializeTarget(serializedObject);
        }	
    }

    public void DeserializeTarget(MyGameObject target)
    {
        DeserializeComponents(target);
        // Stored children are paired with the live children at the same index, since they were
        // captured in hierarchy order and source is not kept across reloads.
        for (int i = 0; i < target.children.Count && i < target.source.childCount; i++)
        {
            MyGameObject g = target.children[i];
            g.source = target.source.GetChild(i);
            DeserializeTarget(g);
        }
    }
    public void DeserializeComponents(MyGameObject target)
    {
        // Only Button, Text and Image are restored. Each one reuses an existing component of that
        // type or adds one, then copies the stored values in; Transform and the other captured
        // kinds are not applied here.
        if (target.cButtonMyComponent != null && target.cButtonMyComponent.created)
        {
            Button button = target.source.gameObject.GetComponent<Button>();
            if(button == null)
			{
                button = target.source.gameObject.AddComponent<Button>();
            }                
            DeserializeButton(target.cButtonMyComponent, button);
        }

        if (target.cTextMyComponent != null && target.cTextMyComponent.created)
        {
            Text text = target.source.gameObject.GetComponent<Text>();
            if (text == null)
            {
                text = target.source.gameObject.AddComponent<Text>();
            }
            DeserializeText(target.cTextMyComponent, text);
        }

        if (target.cImageMyComponent != null && target.cImageMyComponent.created)
        {
            Image image = target.source.gameObject.GetComponent<Image>();
            if (image == null)
            {
                image = target.source.gameObject.AddComponent<Image>();
            }
            DeserializeImage(target.cImageMyComponent, image);
        }
    }



	#endregion
	#region Component Method
    /// <summary>
    /// Each helper copies back exactly the fields that its data class's constructor captured, in
    /// the same order.
    /// </summary>
    public static void DeserializeButton(ButtonMyComponent buttonData, Button button)
    {
        button.transition = buttonData.transition;
        button.colors = buttonData.colors;
        button.spriteState = buttonData.spriteState;
        button.animationTriggers = buttonData.animationTriggers;
        button.targetGraphic = buttonData.targetGraphic;                      
    }
    public static void DeserializeText(TextMyComponent textData, Text text)
    {
        text.text = textData.text;
        text.font = textData.font;
        text.fontSize = textData.fontSize;
        text.color = textData.color;
    }

    public static void DeserializeImage(ImageMyComponent imageData, Image image)
    {
        image.sprite = imageData.sprite;
        image.color = imageData.color;
    }
	#endregion
}
