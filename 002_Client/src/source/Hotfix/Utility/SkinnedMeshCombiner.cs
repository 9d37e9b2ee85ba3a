/*
 * Builds one skinned mesh from every SkinnedMeshRenderer under a root, disables the source
 * renderers, and puts the result on the root's own renderer. Each source sub-mesh becomes a
 * separate sub-mesh. Materials, bones and bind poses are appended in renderer order, so the bone
 * indices of a renderer can be shifted by the number of bones gathered before it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen
{
    /// <summary>
    /// 把子物体的 SkinnedMeshRenderer 合并到根物体上的一个 SkinnedMeshRenderer
    /// </summary>
    public class SkinnedMeshCombiner
    {
        /// <summary>
        /// 合并网格，原来的渲染器被禁用；没有可合并的网格时返回 null
        /// </summary>
        /// <param name="root">根物体</param>
        public SkinnedMeshRenderer GetCombinedMeshSkinnedMeshRenderer(GameObject root)
        {
            if (root == null)
            {
                return null;
            }

            // GetComponentsInChildren includes the root. A renderer already on the root is
            // therefore merged and disabled, then reused as the target and enabled again.
            var renderers = root.GetComponentsInChildren<SkinnedMeshRenderer>();
            var combines = new List<CombineInstance>();
            var materials = new List<Material>();
            var bones = new List<Transform>();
            var bindposes = new List<Matrix4x4>();
            var boneWeights = new List<BoneWeight>();
            Transform rootBone = null;

            foreach (var renderer in renderers)
            {
                var mesh = renderer.sharedMesh;
                if (mesh == null)
                {
                    continue;
                }

                for (int i = 0; i < mesh.subMeshCount; i++)
                {
                    combines.Add(new CombineInstance { mesh = mesh, subMeshIndex = i });
                    // 每个合并实例带上整个网格的顶点，骨骼索引移到这个网格的骨骼在合并后的位置
                    foreach (var weight in mesh.boneWeights)
                    {
                        var moved = weight;
                        // At this point bones.Count holds only the bones of earlier renderers,
                        // because this renderer's bones are added after the loop. With 10 bones
                        // gathered, index 3 becomes 13.
                        moved.boneIndex0 += bones.Count;
                        moved.boneIndex1 += bones.Count;
                        moved.boneIndex2 += bones.Count;
                        moved.boneIndex3 += bones.Count;
                        boneWeights.Add(moved);
                    }
                }

                materials.AddRange(renderer.sharedMaterials);
                bones.AddRange(renderer.bones);
                bindposes.AddRange(mesh.bindposes);
                // The first non-null root bone found is kept.
                rootBone = rootBone != null ? rootBone : renderer.rootBone;
                renderer.enabled = false;
            }

            // Returns null when nothing was collected to combine.
            if (combines.Count == 0)
            {
                return null;
            }

            var combined = new Mesh();
            combined.name = root.name + "_Combined";
            // With mergeSubMeshes false, each combine instance stays its own sub-mesh to pair with
            // the materials list. With useMatrices false, transforms are ignored and vertices stay
            // in each mesh's own space.
            combined.CombineMeshes(combines.ToArray(), false, false);
            combined.bindposes = bindposes.ToArray();
            combined.boneWeights = boneWeights.ToArray();

            var target = root.GetComponent<SkinnedMeshRenderer>();
            if (target == null)
            {
                target = root.AddComponent<SkinnedMeshRenderer>();
            }

            target.sharedMesh = combined;
            target.sharedMaterials = materials.ToArray();
            target.bones = bones.ToArray();
            target.rootBone = rootBone;
            target.enabled = true;
            return target;
        }
    }
}
