/*
 * Merges every SkinnedMeshRenderer under a transform into one skinned mesh on that transform, with
 * one packed texture atlas and one material. It first resets the local transform of the object and
 * of each ancestor, so that matrices are taken in an untransformed frame. It then gathers bone
 * weights with shifted bone indices, bones, meshes and textures, and disables each source
 * renderer. After combining, it moves each vertex's UVs into its source's atlas rectangle and sets
 * bones, weights and bind poses. Finally it restores the saved transforms, in the order they were
 * saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinnedMeshCombiner : MonoBehaviour
{
  protected void Start()
  {
    SkinnedMeshCombiner.CombineMeshes(this.transform);
  }

  public static void CombineMeshes(Transform _transform)
  {
    List<Vector3> vector3List1 = new List<Vector3>();
    List<Vector3> vector3List2 = new List<Vector3>();
    List<Quaternion> quaternionList = new List<Quaternion>();
    // Values are saved from _transform upward, so list index i matches the i-th ancestor when they
    // are restored below.
    for (Transform transform = _transform; transform != null; transform = transform.parent)
    {
      vector3List1.Add(transform.localPosition);
      quaternionList.Add(transform.localRotation);
      vector3List2.Add(transform.localScale);
      transform.localPosition = Vector3.zero;
      transform.localScale = Vector3.one;
      transform.localRotation = Quaternion.identity;
    }
    SkinnedMeshRenderer[] componentsInChildren = _transform.GetComponentsInChildren<SkinnedMeshRenderer>();
    List<Transform> transformList = new List<Transform>();
    List<BoneWeight> boneWeightList = new List<BoneWeight>();
    List<CombineInstance> combineInstanceList = new List<CombineInstance>();
    List<Texture2D> texture2DList = new List<Texture2D>();
    int length = 0;
    foreach (SkinnedMeshRenderer meshRenderer in componentsInChildren)
      length += meshRenderer.sharedMesh.subMeshCount;
    int[] numArray = new int[length];
    int num1 = 0;
    for (int index = 0; index < componentsInChildren.Length; ++index)
    {
      SkinnedMeshRenderer meshRenderer = componentsInChildren[index];
      foreach (BoneWeight boneWeight in meshRenderer.sharedMesh.boneWeights)
      {
        BoneWeight boneWeight1 = boneWeight;
        // Bone indices shift by the bone count of earlier renderers, e.g. if the first has 20
        // bones, the second's bone 3 becomes 23.
        boneWeight1.boneIndex0 += num1;
        boneWeight1.boneIndex1 += num1;
        boneWeight1.boneIndex2 += num1;
        boneWeight1.boneIndex3 += num1;
        boneWeightList.Add(boneWeight1);
      }
      num1 += meshRenderer.bones.Length;
      foreach (Transform bone in meshRenderer.bones)
        transformList.Add(bone);
      // A renderer without a main texture gets a 1x1 white texture, so each renderer still has its
      // own atlas rectangle at its own index.
      if ((UnityEngine.Object) meshRenderer.material.mainTexture != (UnityEngine.Object) null)
      {
        texture2DList.Add(meshRenderer.renderer.material.mainTexture as Texture2D);
      }
      else
      {
        Texture2D blankTexture = new Texture2D(1, 1);
        blankTexture.SetPixel(0, 0, Color.white);
        blankTexture.Apply();
        texture2DList.Add(blankTexture);
      }
      CombineInstance instance = new CombineInstance();
      instance.mesh = meshRenderer.sharedMesh;
      // Vertex counts per renderer are used later to tell which atlas rectangle each combined
      // vertex belongs to.
      numArray[index] = instance.mesh.vertexCount;
      instance.transform = meshRenderer.transform.localToWorldMatrix;
      combineInstanceList.Add(instance);
      meshRenderer.gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
    }
    List<Matrix4x4> matrix4x4List = new List<Matrix4x4>();
    for (int index = 0; index < transformList.Count; ++index)
      matrix4x4List.Add(transformList[index].worldToLocalMatrix * _transform.worldToLocalMatrix);
    SkinnedMeshRenderer skinnedMeshRenderer = _transform.gameObject.AddComponent<SkinnedMeshRenderer>();
    skinnedMeshRenderer.sharedMesh = new Mesh();
    // Merging submeshes and applying each renderer's localToWorldMatrix gives one submesh with the
    // vertices of each source in order.
    skinnedMeshRenderer.sharedMesh.CombineMeshes(combineInstanceList.ToArray(), true, true);
    Texture2D texture = new Texture2D(128, 128);
    Rect[] rectArray = texture.PackTextures(texture2DList.ToArray(), 0);
    Vector2[] vector2Array1 = skinnedMeshRenderer.sharedMesh.uv;
    Vector2[] vector2Array2 = new Vector2[vector2Array1.Length];
    int index1 = 0;
    int num2 = 0;
    // index1 is the current source and num2 its first vertex: with counts 100 and 50, vertices
    // 0–99 use rect 0, then num2 becomes 100 and vertices 100–149 use rect 1.
    for (int index2 = 0; index2 < vector2Array2.Length; ++index2)
    {
      // Lerp maps a 0–1 UV into the rectangle, e.g. x = 0.5 within xMin 0.25 and xMax 0.75 becomes
      // 0.5.
      vector2Array2[index2].x = Mathf.Lerp(rectArray[index1].xMin, rectArray[index1].xMax, vector2Array1[index2].x);
      vector2Array2[index2].y = Mathf.Lerp(rectArray[index1].yMin, rectArray[index1].yMax, vector2Array1[index2].y);
      if (index2 + 1 >= numArray[index1] + num2)
      {
        num2 += numArray[index1];
        ++index1;
      }
    }
    Material material = new Material(Shader.Find("Transparent/Cutout/VertexLit"));
    material.mainTexture = (Texture) texture;
    // Point filtering keeps texels sharp and stops sampling from bleeding between packed textures,
    // since PackTextures was given zero padding.
    material.mainTexture.filterMode = FilterMode.Point;
    skinnedMeshRenderer.sharedMesh.uv = vector2Array2;
    skinnedMeshRenderer.sharedMaterial = material;
    skinnedMeshRenderer.bones = transformList.ToArray();
    skinnedMeshRenderer.sharedMesh.boneWeights = boneWeightList.ToArray();
    skinnedMeshRenderer.sharedMesh.bindposes = matrix4x4List.ToArray();
    skinnedMeshRenderer.sharedMesh.RecalculateBounds();
    Transform transform1 = _transform;
    int index3 = 0;
    // Restores each saved local transform, walking up from _transform in the same order used when
    // saving.
    for (; transform1 != null; transform1 = transform1.parent)
    {
      transform1.localPosition = vector3List1[index3];
      transform1.localScale = vector3List2[index3];
      transform1.localRotation = quaternionList[index3];
      ++index3;
    }
  }
}
