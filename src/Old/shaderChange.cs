/*
 * When GodBLL.quality is 0, swaps the shader of each direct child's MeshRenderer material for the
 * shader with the same name plus "_NoAlpha", and records the old name per object. OnDestroy swaps
 * those names back. Changes go through sharedMaterial, so every renderer that uses the same
 * material is affected.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 需要改shader的物体，需要有MeshRenderer脚本，因为Shader信息存在MeshRenderer.sharedMaterial中
 * 
 * 需要改shader的物体_挂本脚本；工作时只修改子物体的shader
 */
public class shaderChange : MonoBehaviour
{
    //key(物体)_value(原shader的名字)
    Dictionary<GameObject, string> _baseShaderName;

    void Start()
    {
        _baseShaderName = new Dictionary<GameObject, string>();

        // The dictionary is created first so that at other quality levels OnDestroy finds it empty
        // rather than null.
        if (GodBLL.quality != 0)
        {
            return;
        }

        //修改指定目录的shader
        foreach(Transform trans in transform)
        {
            ChangeMaterial(trans.gameObject);
        }

        Debug.LogError("Start shaderChange "+_baseShaderName.Count);
    }

    /// <summary>
    /// 获取指定物体的shader
    /// </summary>
    /// <param name="obj"></param>
    void getShaderName(GameObject obj)
    {
        if (null == obj)
        {
            return;
        }

        MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();

        if (null == meshRenderer)
        {
            return;
        }
    }
    /// <summary>
    /// 修改指定物体的shader
    /// </summary>
    /// <param name="obj"></param>
    void ChangeMaterial(GameObject obj)
    {
        if (null == obj)
        {
            return;
        }

        MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();

        if (null == meshRenderer)
        {
            return;
        }

        //新shader
        Shader newShader = Shader.Find(meshRenderer.sharedMaterial.shader.name + "_NoAlpha");

        // A child whose shader has no "_NoAlpha" variant keeps its shader and is not recorded, so
        // OnDestroy leaves it alone.
        if (null != newShader)
        {
            _baseShaderName.Add(obj, meshRenderer.sharedMaterial.shader.name);
            meshRenderer.sharedMaterial.shader = newShader;
        }
    }
    /// <summary>
    /// Restores a recorded shader by name; if Shader.Find returns null, the current shader stays.
    /// </summary>
    void ChangeMaterial(GameObject obj, string name)
    {
        if (null == obj)
        {
            return;
        }

        MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();

        if (null == meshRenderer)
        {
            return;
        }

        //新shader
        Shader newShader = Shader.Find(name);

        if (null != newShader)
        {
            meshRenderer.sharedMaterial.shader = newShader;
        }
    }
    void OnDestroy()
    {
        foreach (GameObject obj in _baseShaderName.Keys)
        {
            ChangeMaterial(obj, _baseShaderName[obj]);
        }
    }
}
