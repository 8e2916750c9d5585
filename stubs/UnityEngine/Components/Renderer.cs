// Stand-in for Unity's engine types Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, Material, Shader, RenderSettings and Light: they hold what is set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [System.NonSerialized] Renderer rOwner;        // 材质已复制成本渲染器自己的 (克隆体不复制此项, 会再复制材质)

        // 预制体数据不在: 没有材质的渲染器用一个默认材质
        void CheckDefault()
        {
            // A renderer with no materials gets a new default material here, whereas Unity leaves
            // sharedMaterial null.
            if (sharedMaterials.Length == 0) sharedMaterials = new Material[] { new Material(Shader.Find("Diffuse")) { name = "Default-Material" } };
        }

        public Material sharedMaterial
        {
            get { CheckDefault(); return sharedMaterials[0]; }
            set
            {
                Material[] arr = sharedMaterials.Length == 0 ? new Material[1] : (Material[])sharedMaterials.Clone();
                arr[0] = value;
                sharedMaterials = arr;
            }
        }

        // 第一次取 material(s) 时复制出本渲染器自己的材质 (同 Unity)
        public Material[] materials
        {
            get
            {
                CheckDefault();
                if (rOwner != this)
                {
                    Material[] arr = new Material[sharedMaterials.Length];
                    for (int i = 0; i < arr.Length; i++)
                        if (sharedMaterials[i] != null) arr[i] = new Material(sharedMaterials[i]) { name = sharedMaterials[i].name + " (Instance)" };
                    sharedMaterials = arr;
                    rOwner = this;
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value; rOwner = this; }
        }

        public Material material
        {
            get { return materials[0]; }
            set { sharedMaterial = value; rOwner = this; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] arrPos = new Vector3[0];

        public int positionCount { get { return arrPos.Length; } set { System.Array.Resize(ref arrPos, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { arrPos[index] = position; }
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> dicShader = new Dictionary<string, Shader>();

        // 着色器资源不在: 每个名字对应一个着色器
        public static Shader Find(string name)
        {
            // Any name gives a shader, cached by name, whereas Unity's Shader.Find returns null
            // when no shader has that name.
            Shader s;
            if (!dicShader.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                dicShader[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public int renderQueue = -1;
        Dictionary<string, float> dicFloat = new Dictionary<string, float>();
        Dictionary<string, Color> dicColor = new Dictionary<string, Color>();
        Dictionary<string, Vector2> dicOffset = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> dicScale = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = ""; }
        Material() : this((Shader)null) { }   // prefab 里引用的材质 (场景没写出来)
        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            name = source.name;
            dicFloat = new Dictionary<string, float>(source.dicFloat);
            dicColor = new Dictionary<string, Color>(source.dicColor);
            dicOffset = new Dictionary<string, Vector2>(source.dicOffset);
            dicScale = new Dictionary<string, Vector2>(source.dicScale);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetFloat(string propertyName, float value) { dicFloat[propertyName] = value; }
        public void SetColor(string propertyName, Color value) { dicColor[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; return dicColor.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { dicOffset[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { dicScale[propertyName] = scale; }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}
