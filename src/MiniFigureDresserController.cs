/*
 * Assigns meshes and shared materials to the figure's MeshFilters, pairing index i of the mesh
 * array with index i of the material array. Each material array needs at least as many entries as
 * its mesh array.
 */
using UnityEngine;

public class MiniFigureDresserController : MonoBehaviour
{
   [SerializeField] MeshFilter[] hat;
   [SerializeField] MeshFilter face;
   [SerializeField] MeshFilter[] body;
   [SerializeField] MeshFilter[] legs;

   public void SetHat(Mesh[] meshes, Material[] materials)
   {
      // The hat needs at least one mesh and two filters. A one-mesh hat empties the second slot,
      // so a previous two-piece hat leaves no leftover mesh.
      hat[0].mesh = meshes[0];
      hat[0].renderer.sharedMaterial = materials[0];

      if (meshes.Length > 1)
      {
         hat[1].mesh = meshes[1];
	     hat[1].renderer.sharedMaterial = materials[1];
      } 
      else
      {
         hat[1].mesh = null;
         hat[1].renderer.sharedMaterial = null;
      }
   }
   
   public void SetFace(Mesh[] meshes, Material[] materials)
   {
      face.mesh = meshes[0];
      face.renderer.sharedMaterial = materials[0];
   }
   
   public void SetBody(Mesh[] meshes, Material[] materials)
   {
      // Only the first meshes.Length filters change; the rest keep their old mesh, and more meshes
      // than filters throws.
      for (int i = 0; i < meshes.Length; i++)
      {
         body[i].mesh = meshes[i];
	     body[i].renderer.sharedMaterial = materials[i];
      }
   }
  
   public void SetLegs(Mesh[] meshes, Material[] materials)
   {
      for (int i = 0; i < meshes.Length; i++)
      {
         legs[i].mesh = meshes[i];
	     legs[i].renderer.sharedMaterial = materials[i];
      }
   }
}
